/*
 * Drives the plugin through a scripted client with one xUnit fact per job. Each test feeds command
 * strings to Run, which returns the chat lines they produce. The test then checks those lines,
 * control text, button faces, files under Dir, the clipboard or the plugin's public queries. Most
 * tests begin with Run(World), and later checks rely on the Chain Coat 0x1001 and Leather Boots
 * 0x1002 it places in container 0x500. Order matters: select comes before click, and choose
 * chFormat sets the format used by later button clicks.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Decal.Adapter.Wrappers;
using Xunit;

/// <summary>
/// One test for each job of shared/JOBS.md.
/// </summary>
public class JobTests : PluginTest
{
	[Fact]
	public void StartAndStop()
	{
		// Seeds dcs.xml with one extra color and one model, which the later PaleMint lookups
		// depend on.
		File.WriteAllText(Dir + "dcs.xml", "<dcs><colortable><ac_color id='7001' rgb='C0FFEE' name='PaleMint'/></colortable>"
			+ "<modeltable><ac_model id='555' color='B' name='Robe'/></modeltable></dcs>");
		// Adding or removing a control on the view breaks this count.
		Assert.Equal(20, Client.Host.Controls.Count);
		// Before anything is selected, every color and hold button shows the same grey.
		foreach (string button in new[] { "btnColor1", "btnColor2", "btnColor3", "btnColor4", "btnHold1", "btnHold2", "btnHold3", "btnHold4" })
			Assert.Equal("#A9A9A9", Face(button));
		// Index 1 is the name-only format, as the Print test shows.
		Assert.Equal(1, ((ChoiceWrapper)Control("chFormat")).Selected);
		Assert.Equal("OpenSkyBlue", Plugin.GetColorName(1077));
		Assert.Equal("PaleMint", Plugin.GetColorName(7001));
		Run("@dcs export mine");
		// The export holds every known color, and the extra one is PaleMint from dcs.xml.
		Assert.Equal(518 + 1, System.Text.RegularExpressions.Regex.Matches(File.ReadAllText(Dir + "mine.xml"), "<ac_color ").Count);
		// Model 555 is mapped to color 'B' in dcs.xml, so only the second palette, 7001, shows up
		// in the color string.
		Run("create 0x1001 name=Robe model=555 category=4 palettes=1077,7001");
		Assert.Equal("PaleMint", Plugin.GetColorString(0x1001));

		// After unloading, "@dcs" passes through as ordinary speech and the new item 0x1002 is not
		// tracked. 0x1001 still answers 7001 even after its release.
		Client.Host.Unload();
		Assert.Equal(new[] { "You say, \"@dcs\"" }, Run("@dcs"));
		Run("create 0x1002 name=Coat category=2 palettes=1077", "release 0x1001");
		Assert.Equal(-1, Plugin.GetColor(0x1002, 0));
		Assert.Equal(7001, Plugin.GetColor(0x1001, 0));
	}

	[Fact]
	public void Greeting()
	{
		// Logging in twice produces only one greeting.
		Assert.Equal(new[] { "DCS: Thank you for using DCS, version: 2.0.0.3" }, Run("login 0x50000001", "login 0x50000001"));
	}

	[Fact]
	public void ItemTracking()
	{
		Run(World);
		Run("create 0x1003 name=Sword container=0x500 category=1 palettes=1077");
		// Chain Coat's first slot is 1077 (OpenSkyBlue). The Sword created in 0x500 still answers
		// -1 even though it has a palette.
		Assert.Equal("OpenSkyBlue/SmokeGrey", Plugin.GetColorString(0x1001));
		Assert.Equal("SmokeGrey/HoneyWheat", Plugin.GetColorString(0x1002));
		Assert.Equal(-1, Plugin.GetColor(0x1003, 0));
		// Release forgets only that item, and 0x1002 keeps its first color, 1150.
		Run("release 0x1001");
		Assert.Equal(-1, Plugin.GetColor(0x1001, 0));
		Assert.Equal(1150, Plugin.GetColor(0x1002, 0));
	}

	[Fact]
	public void Selection()
	{
		Run(World);
		// With cbText on, selecting an item also echoes a summary line to chat.
		Assert.Equal(new[] { "DCS: Leather Boots 0p 0bu Colors(SmokeGrey/HoneyWheat)" }, Run("check cbText on", "select 0x1002"));
		Assert.Equal("Leather Boots", Control("stItem").Text);
		// Unused slots get empty text and face #AAAAAA, unlike the #A9A9A9 shown before any
		// selection.
		Assert.Equal(new[] { "SmokeGrey", "HoneyWheat", "", "" }, new[] { "stColor1", "stColor2", "stColor3", "stColor4" }.Select(c => Control(c).Text));
		Assert.Equal(new[] { "#7D7B7B", "#BF8D00", "#AAAAAA", "#AAAAAA" }, new[] { "btnColor1", "btnColor2", "btnColor3", "btnColor4" }.Select(Face));
	}

	[Fact]
	public void ColourMatch()
	{
		Run(World);
		// Slot 2 of Chain Coat is SmokeGrey, which both items share, so both are listed. Slot 1 is
		// OpenSkyBlue, which only Chain Coat has, so the singular message follows.
		Assert.Equal(new[] { "DCS: Color Matches: ", "Chain Coat OpenSkyBlue/SmokeGrey", "Leather Boots SmokeGrey/HoneyWheat", "DCS: 2 color matches found" },
			Run("select 0x1001", "click btnColor2"));
		Assert.Equal("DCS: One color match found", Run("click btnColor1").Last());
	}

	[Fact]
	public void Hold()
	{
		Run(World);
		// Holding slot 1 keeps its face and clears its text even after another item is selected. A
		// second click releases it back to #555555 and "Hold".
		Run("select 0x1001", "click btnHold1");
		Assert.Equal("#0E6DA7", Face("btnHold1"));
		Assert.Equal("", Control("btnHold1").Text);
		Run("select 0x1002");
		Assert.Equal("#0E6DA7", Face("btnHold1"));
		Run("click btnHold1");
		Assert.Equal("#555555", Face("btnHold1"));
		Assert.Equal("Hold", Control("btnHold1").Text);
	}

	[Fact]
	public void Print()
	{
		Run(World);
		Run("select 0x1002");
		// Format 0 is plain text and format 1 is the name only. Format 2 uses [hl] swatches and
		// format 3 uses HTML spans, both built from the rgb values (1150 gives 7D7B7B).
		Assert.Equal(new[] { "DCS: Leather Boots Colors(SmokeGrey/HoneyWheat)" }, Run("choose chFormat 0", "click btnText"));
		Assert.Equal(new[] { "DCS: Leather Boots\n\n" }, Run("choose chFormat 1", "click btnText"));
		Assert.Equal(new[] { "DCS: [b]Leather Boots[/b]\n[hl=#7D7B7B]__[/hl][hl=#BF8D00]__[/hl]Colors(SmokeGrey/HoneyWheat) \n" },
			Run("choose chFormat 2", "click btnText"));
		Assert.Equal(new[] { "DCS: <b>Leather Boots</b><br>\n<span style=\"background: #7D7B7B\">__</span> <span style=\"background: #BF8D00\">__</span> Colors(SmokeGrey/HoneyWheat) <br><br>" },
			Run("choose chFormat 3", "click btnText"));
		// Selecting a container prints one unprefixed line per item inside it.
		Assert.Equal(new[] { "Chain Coat Colors(OpenSkyBlue/SmokeGrey)", "Leather Boots Colors(SmokeGrey/HoneyWheat)" },
			Run("choose chFormat 0", "select 0x500", "click btnText"));
	}

	[Fact]
	public void Copy()
	{
		Run(World);
		// Each copied item ends with \r\n. An empty container gives a message instead, and a
		// single item is copied without a trailing newline.
		Assert.Equal(new[] { "DCS: 2 item(s) copied" }, Run("choose chFormat 0", "select 0x500", "click btnInv"));
		Assert.Equal("Chain Coat Colors(OpenSkyBlue/SmokeGrey)\r\nLeather Boots Colors(SmokeGrey/HoneyWheat)\r\n", Clipboard.GetText());
		Assert.Equal(new[] { "DCS: No items found to copy" }, Run("create 0x600 name=Chest class=Container", "select 0x600", "click btnInv"));
		Assert.Equal(new[] { "DCS: Leather Boots copied" }, Run("select 0x1002", "click btnInv"));
		Assert.Equal("Leather Boots Colors(SmokeGrey/HoneyWheat)", Clipboard.GetText());
	}

	[Fact]
	public void Files()
	{
		Run(World);
		// Output goes to one file per day, named with a yyMMdd stamp. The extension follows the
		// format: .txt for 0, .vn for 2 and .html for 3.
		string day = Dir + "dcs_" + DateTime.Today.ToString("yyMMdd");
		Run("select 0x1002", "choose chFormat 0", "click btnFile", "click btnFile", "choose chFormat 2", "click btnFile", "choose chFormat 3", "click btnFile");
		// Each click appends an entry, so two clicks in format 0 give two blank-line-separated
		// entries.
		Assert.Equal("Leather Boots Colors(SmokeGrey/HoneyWheat)\n\nLeather Boots Colors(SmokeGrey/HoneyWheat)\n\n", File.ReadAllText(day + ".txt").Replace("\r", ""));
		Assert.Contains("[b]Leather Boots[/b]", File.ReadAllText(day + ".vn"));
		Assert.Contains("<b>Leather Boots</b>", File.ReadAllText(day + ".html"));
	}

	[Fact]
	public void IdentifyAll()
	{
		Run(World);
		// The first click queues the unidentified items, and the second finds nothing left to
		// identify.
		Assert.Equal(new[] { "DCS: 2 of 2 queued for identification, expected completetion time is: 01 seconds" }, Run("click btnScan"));
		Assert.Equal(new[] { "DCS: All 2 items identified" }, Run("click btnScan"));
		// With cbAll on, a newly created item gets identification data without a scan.
		Run("check cbAll on", "create 0x1003 name=Hat category=4 palettes=1077");
		Assert.True(Client.Host.Core.WorldFilter[0x1003].HasIdData);
	}

	[Fact]
	public void ChatCommands()
	{
		// A bare @dcs and "@dcs ?" both print the same eight-line help, and /dcs works too.
		Assert.Equal(8, Run("@dcs").Count);
		Assert.Equal("DCS: Valid Commands (2.0.0.3)", Run("/dcs help")[0]);
		Assert.Equal(8, Run("@dcs ?").Count);
		Assert.Equal(new[] { "DCS: Colors table saved" }, Run("@dcs save"));
		Assert.Contains("name=\"OpenSkyBlue\"", File.ReadAllText(Dir + "dcs.xml"));
		// With debug on, an unknown model is written to ModelTrap.csv and exported with one color
		// letter per palette.
		Run("@dcs debug on", "create 0x1001 name=Robe model=777 category=4 palettes=1077,1150");
		Assert.Equal(new[] { "DCS: Color table successfully exported to file: \"mine.xml\"" }, Run("@dcs export mine"));
		Assert.Contains("<ac_model id=\"777\" color=\"AB\" name=\"Robe\" />", File.ReadAllText(Dir + "mine.xml"));
		Assert.Equal("777,\"Robe\",#00000000,1077,1150", File.ReadAllText(Dir + "ModelTrap.csv").Trim());
		Assert.Equal(new[] { "DCS: Colors imported from file \"mine.xml\"" }, Run("@dcs import mine"));
		Assert.Equal(new[] { "DCS: Error loading colors from none.xml" }, Run("@dcs import none"));
		Assert.Contains("none.xml", File.ReadAllText(Dir + "errorLog.txt"));
		// With stats on, an unknown palette id such as 9999 is written to ColorTrap.csv.
		Run("@dcs debug off", "@dcs stats on", "create 0x1002 name=Cap category=4 coverage=0x400 palettes=9999:4:8");
		Assert.Equal("Cap,0,#00000400,0,9999,4,8", File.ReadAllText(Dir + "ColorTrap.csv").Trim());
		// An unknown command is reported in upper case, then echoed as typed.
		Assert.Equal(new[] { "DCS: ERROR -- Unknown Command: \"FROB\"", "frob" }, Run("@dcs frob"));
		Assert.Equal(new[] { "You say, \"hello\"" }, Run("hello"));
	}

	[Fact]
	public void Download()
	{
		string root = Path.Combine(Path.GetTempPath(), "colors-site-" + Guid.NewGuid());
		Directory.CreateDirectory(Path.Combine(root, "files"));
		File.WriteAllText(Path.Combine(root, "files", "colortable.xml"), "<dcs><colortable><ac_color id='7001' rgb='C0FFEE' name='PaleMint'/></colortable></dcs>");
		// Port 0 lets the site pick a free port, read back through site.Port. The default proxy
		// then sends the plugin's request to that local server.
		ColorsSite site = new ColorsSite(root, 0);
		site.Start();
		try
		{
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + site.Port);
			Assert.Equal(new[] { "DCS: New color table was successfully downloaded from colors.example" }, Run("@dcs download"));
			Assert.Equal("PaleMint", Plugin.GetColorName(7001));
			Assert.Contains("name=\"PaleMint\"", File.ReadAllText(Dir + "dcs.xml"));
		}
		finally { site.Stop(); }
		// Once the site has stopped, the same command fails and writes errorLog.txt.
		Assert.Equal(new[] { "DCS: Error downloading colors from www.colors.example" }, Run("@dcs download"));
		Assert.True(File.Exists(Dir + "errorLog.txt"));
	}

	[Fact]
	public void PublicQueries()
	{
		Run(World);
		Assert.Equal(1077, Plugin.GetColor(0x1001, 0));
		// Slot 3 is unused and answers 0, while an unknown item answers -1. Color 0 is named
		// "None", an unknown id gives "Unknown" and an unknown rgb defaults to AAAAAA.
		Assert.Equal(0, Plugin.GetColor(0x1001, 3));
		Assert.Equal(-1, Plugin.GetColor(0x4242, 0));
		Assert.Equal("None", Plugin.GetColorName(0));
		Assert.Equal("Unknown", Plugin.GetColorName(4242));
		Assert.Equal("7D7B7B", Plugin.GetColorRgb(1150));
		Assert.Equal("OpenSkyBlue/SmokeGrey", Plugin.GetColorString(0x1001));
		Assert.Equal("AAAAAA", Plugin.GetColorInfo(4242).GetDecalColor());
		Assert.Equal("Chain Coat Colors(OpenSkyBlue/SmokeGrey)", Plugin.GetInfoString(Client.Host.Core.WorldFilter[0x1001], 0));
	}
}
