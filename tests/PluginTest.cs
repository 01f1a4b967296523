using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Decal.Adapter.Wrappers;
using DCS;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the real plug-in through the game client and Decal stand-ins, in a plug-in
/// folder cleared of the files that the plug-in writes.
/// </summary>
public abstract class PluginTest
{
	protected static readonly string Dir = Path.GetDirectoryName(typeof(PluginCore).Assembly.Location) + Path.DirectorySeparatorChar;

	/// <summary>
	/// A pack holding a coat (OpenSkyBlue, SmokeGrey) and, after it in the sorted list, boots
	/// (SmokeGrey, HoneyWheat).
	/// </summary>
	protected static readonly string[] World = {
		"login 0x50000001",
		"create 0x500 name=Pack class=Pack container=0x50000001",
		"create 0x1001 name=\"Chain Coat\" container=0x500 model=0x2AB icon=1 category=2 coverage=0x1A00 palettes=1077,1077,1150",
		"create 0x1002 name=\"Leather Boots\" container=0x500 model=0x2AC icon=2 category=4 coverage=0x40 palettes=1150,1101",
	};

	private GameClient client;

	protected PluginTest()
	{
		foreach (string file in Directory.GetFiles(Dir).Where(f => Written.Contains(Path.GetFileName(f)) || Path.GetFileName(f).StartsWith("dcs_")))
			File.Delete(file);
	}

	private static readonly string[] Written = { "dcs.xml", "mine.xml", "MyFile.xml", "errorLog.txt", "ColorTrap.csv", "ModelTrap.csv" };

	protected GameClient Client { get { return client ?? (client = new GameClient(null, typeof(PluginCore).Assembly)); } }

	protected PluginCore Plugin { get { return (PluginCore)Client.Host.Plugin; } }

	/// <summary>
	/// Feeds the lines to the game client and gives the chat lines they brought.
	/// </summary>
	protected List<string> Run(params string[] lines)
	{
		int before = Client.Host.Chat.Count;
		foreach (string line in lines) Client.Line(line);
		return Client.Host.Chat.Skip(before).ToList();
	}

	protected ControlWrapper Control(string name) { return Client.Host.Control(name); }

	protected string Face(string button)
	{
		System.Drawing.Color c = ((PushButtonWrapper)Control(button)).FaceColor;
		return "#" + c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2");
	}
}
