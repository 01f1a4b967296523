// A stand-in of the game client, for running the plug-in here: it loads the plug-in through the
// Decal stand-in and turns lines of input into what the game would send it. The lines are:
//   login <id> | create <id> key=value ... | release <id> | select <id> | spell <id> <name>
//   click <control> | check <control> on|off | choose <control> <index> | view | quit
// and any other line is typed into the chat bar. Numbers are decimal or 0x hex, and a value with
// spaces goes in double quotes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Decal.Adapter;
using Decal.Adapter.Wrappers;
using Decal.Interop.Net;

public class GameClient
{
	public readonly DecalHost Host;

	public GameClient(TextWriter output, Assembly plugin)
	{
		Host = new DecalHost(output);
		Host.Load(plugin.GetTypes().First(t => t.IsSubclassOf(typeof(PluginBase))));
	}

	[STAThread]
	public static int Main(string[] args)
	{
		string plugin = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DCS.dll");
		GameClient client = new GameClient(Console.Out, Assembly.LoadFrom(plugin));
		string line;
		while ((line = Console.ReadLine()) != null && client.Line(line)) { }
		client.Host.Unload();
		return 0;
	}

	/// <summary>
	/// Hands one line to the plug-in, then lets the server answer its identification requests.
	/// Gives false for quit.
	/// </summary>
	public bool Line(string line)
	{
		List<string> words = Split(line);
		if (words.Count == 0) return true;
		try
		{
			switch (words[0])
			{
				case "quit": return false;
				case "login": Host.Login(Number(words[1])); break;
				case "create": Create(words); break;
				case "release": Host.Release(Number(words[1])); break;
				case "select": Host.Select(Number(words[1])); break;
				case "click": Host.Click(words[1]); break;
				case "check": Host.Check(words[1], words[2] == "on"); break;
				case "choose": Host.Choose(words[1], Number(words[2])); break;
				case "spell": global::Decal.Interop.SpellFilter.SpellsClass.Table[Number(words[1])] = string.Join(" ", words.Skip(2)); break;
				case "view": Host.PrintView(); break;
				default: Host.Type(line); break;
			}
		}
		catch (Exception ex) { Host.Print("host: bad line \"" + line + "\": " + ex.Message); }
		Host.AnswerIdRequests();
		return true;
	}

	private void Create(List<string> words)
	{
		int id = Number(words[1]);
		WorldObject o = new WorldObject(id);
		Message msg = new Message(0xF745).Set("object", id);
		Message model = msg.Struct("model");
		Message palettes = model.Struct("palettes");
		model.Struct("textures");
		Message game = msg.Struct("game").Set("name", "").Set("type", 0).Set("icon", 0).Set("category", 0);
		int paletteCount = 0;
		foreach (string word in words.Skip(2))
		{
			int eq = word.IndexOf('=');
			string key = word.Substring(0, eq), value = word.Substring(eq + 1);
			LongValueKey longKey;
			DoubleValueKey doubleKey;
			StringValueKey stringKey;
			switch (key)
			{
				case "name": o.Name = value; game.Set("name", value); break;
				case "container": o.Container = Number(value); break;
				case "class": o.ObjectClass = (ObjectClass)Enum.Parse(typeof(ObjectClass), value, true); break;
				case "model": game.Set("type", Number(value)); break;
				case "icon": game.Set("icon", Number(value)); break;
				case "category": game.Set("category", Number(value)); break;
				case "coverage": game.Set("coverage1", Number(value)); break;
				case "value": game.Set("value", Number(value)); o.Longs[LongValueKey.Value] = Number(value); break;
				case "burden": game.Set("burden", Number(value)); o.Longs[LongValueKey.Burden] = Number(value); break;
				case "palettes":
					foreach (string entry in value.Split(','))
					{
						string[] p = entry.Split(':');
						palettes.Entry().Set("palette", Number(p[0]))
							.Set("offset", p.Length > 1 ? Number(p[1]) : 0)
							.Set("length", p.Length > 2 ? Number(p[2]) : 0);
						paletteCount++;
					}
					break;
				case "spells":
					o.Spells.AddRange(value.Split(',').Select(Number));
					o.Longs[LongValueKey.SpellCount] = o.Spells.Count;
					break;
				default:
					if (Enum.TryParse(key, out longKey)) o.Longs[longKey] = Number(value);
					else if (Enum.TryParse(key, out doubleKey)) o.Doubles[doubleKey] = double.Parse(value, CultureInfo.InvariantCulture);
					else if (Enum.TryParse(key, out stringKey)) o.Strings[stringKey] = value;
					else throw new ArgumentException("unknown key " + key);
					break;
			}
		}
		model.Set("paletteCount", (byte)paletteCount).Set("textureCount", (byte)0);
		Host.Create(o, msg);
	}

	private static int Number(string s)
	{
		return s.StartsWith("0x") ? int.Parse(s.Substring(2), NumberStyles.HexNumber) : int.Parse(s);
	}

	/// <summary>
	/// Splits a line at spaces, keeping what stands in double quotes together, without the quotes.
	/// </summary>
	private static List<string> Split(string line)
	{
		List<string> words = new List<string>();
		StringBuilder word = null;
		bool quoted = false;
		foreach (char c in line)
		{
			if (c == ' ' && !quoted) { if (word != null) words.Add(word.ToString()); word = null; continue; }
			word = word ?? new StringBuilder();
			if (c == '"') quoted = !quoted;
			else word.Append(c);
		}
		if (word != null) words.Add(word.ToString());
		return words;
	}
}
