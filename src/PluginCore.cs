/*
 * Watches the server echo stream for object-description messages, stores the palette ids of each
 * accepted item in a sorted in-memory list, and names up to four colors per item through a palette
 * table and a per-model slot table. Startup fills the tables from the embedded XML and then from
 * dcs.xml when present, creates the list array and subscribes to echo, world and chat events;
 * Shutdown removes those subscriptions. World events keep the list in step by dropping released
 * items and printing identification results that the selection handler queued. The view's buttons
 * read the list to show swatches, find items sharing a color, request identifications and send
 * formatted item text to chat, the clipboard or a per-day file, with the format taken from
 * chFormat and the line ending from the shared sEOL field. Chat commands starting with @dcs or
 * /dcs save, export, import or download the tables and switch on the debug and stats capture
 * files.
 */
namespace DCS {
using Decal.Adapter;
using Decal.Adapter.Wrappers;
using Decal.Interop.Net;
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Windows.Forms;


		/// <summary>
		/// The plug-in class and its view. The wiring attributes let the Decal adapter bind each
		/// [ControlReference] field to the control of that name in the embedded view and hook up
		/// the [ControlEvent] and [BaseEvent] methods, so none of the handlers below is subscribed
		/// by hand.
		/// </summary>
		[WireUpBaseEvents]
		[ViewAttribute("DCS.ViewXML.mainView.xml")]
		[WireUpControlEvents]
		public class PluginCore : PluginBase
		{
	#region local constants and data
			/// <summary>
			/// Passed as the color argument of every WriteToChat line. Lines that call
			/// Host.Actions.AddChatText directly, such as capture output and error reports, pass
			/// their own literal colors instead.
			/// </summary>
			private int MessageColor = 5;
			/// <summary>
			/// Limit on the known-item list. Echo_CreateObject compacts the list with CheckKnown
			/// once the count goes above this value and rejects new items while it still does, so
			/// the list can hold at most MAX_ITEMS + 1 entries.
			/// </summary>
			private const int MAX_ITEMS = 10000;

			/// <summary>
			/// Built-in palette table that LoadColorDefaults parses at every Startup, before any
			/// file is read. LoadXmlColors reads only the id, rgb and name attributes of each
			/// ac_color under colortable. The id is the palette id as it arrives in object messages
			/// and becomes the ColorTable key, rgb is six hex digits used for swatches, and name is
			/// what GetColorString prints. There is no modeltable section here.
			/// </summary>
			protected static string m_sDefaultColors = "<?xml version='1.0' encoding='utf-8'?>"
				+"<dcs>"
				+"<colortable>"
				+"<ac_color id='1077' rgb='0E6DA7' name='OpenSkyBlue' hue='232651077' />"
				+"<ac_color id='1078' rgb='005B92' name='DaydreamBlue' hue='232721078' />"
				+"<ac_color id='1079' rgb='004975' name='MarineBlue' hue='232781079' />"
				+"<ac_color id='1080' rgb='003A5D' name='OceanBlue' hue='232821080' />"
				+"<ac_color id='1081' rgb='007BC5' name='ReefBlue' hue='232621081' />"
				+"<ac_color id='1082' rgb='0084D5' name='ClearDayBlue' hue='232591082' />"
				+"<ac_color id='1100' rgb='B58600' name='Goldenrod' hue='74651100' />"
				+"<ac_color id='1101' rgb='BF8D00' name='HoneyWheat' hue='74631101' />"
				+"<ac_color id='1102' rgb='B38915' name='DesertGold' hue='74621102' />"
				+"<ac_color id='1103' rgb='D29B00' name='DesertBrass' hue='74601103' />"
				+"<ac_color id='1104' rgb='DAA100' name='Merigold' hue='74581104' />"
				+"<ac_color id='1105' rgb='E3A700' name='MorningSun' hue='74561105' />"
				+"<ac_color id='1111' rgb='55A60E' name='TreeFrog' hue='121661111' />"
				+"<ac_color id='1112' rgb='43840B' name='TreeSnake' hue='122731112' />"
				+"<ac_color id='1113' rgb='366909' name='CanopyGreen' hue='121781113' />"
				+"<ac_color id='1114' rgb='2C5407' name='LizardGreen' hue='121831114' />"
				+"<ac_color id='1115' rgb='224406' name='DeepForest' hue='122861115' />"
				+"<ac_color id='1116' rgb='5AAF0F' name='SpringGreen' hue='121641116' />"
				+"<ac_color id='1117' rgb='60BE11' name='NewGrowth' hue='122601117' />"
				+"<ac_color id='1136' rgb='670EA7' name='Lilac' hue='304651136' />"
				+"<ac_color id='1137' rgb='550090' name='Passion' hue='305731137' />"
				+"<ac_color id='1138' rgb='420073' name='DeepViolet' hue='304781138' />"
				+"<ac_color id='1139' rgb='35005C' name='Midnight' hue='304831139' />"
				+"<ac_color id='1140' rgb='7400C5' name='Purple' hue='305621140' />"
				+"<ac_color id='1141' rgb='7C00D5' name='ShockPurple' hue='304591141' />"
				+"<ac_color id='1143' rgb='A9080A' name='HostileRed' hue='29661143' />"
				+"<ac_color id='1144' rgb='8D0004' name='Crimson' hue='28731144' />"
				+"<ac_color id='1145' rgb='710002' name='Blood' hue='28791145' />"
				+"<ac_color id='1146' rgb='5A0002' name='DeepWound' hue='28831146' />"
				+"<ac_color id='1147' rgb='BB0002' name='FestivalRed' hue='29641147' />"
				+"<ac_color id='1148' rgb='C50002' name='FreshKill' hue='29621148' />"
				+"<ac_color id='1149' rgb='CE0002' name='SolidRed' hue='29611149' />"
				+"<ac_color id='1150' rgb='7D7B7B' name='SmokeGrey' hue='521150' />"
				+"<ac_color id='1151' rgb='706F6F' name='FogGrey' hue='571151' />"
				+"<ac_color id='1152' rgb='656464' name='OvercastGrey' hue='611152' />"
				+"<ac_color id='1153' rgb='5B5A5A' name='OldIronGrey' hue='651153' />"
				+"<ac_color id='1154' rgb='525151' name='ColdSteelGrey' hue='691154' />"
				+"<ac_color id='1155' rgb='454444' name='AshGrey' hue='741155' />"
				+"<ac_color id='1156' rgb='3B3A3A' name='SootBlack' hue='781156' />"
				+"<ac_color id='1157' rgb='323131' name='Lampblack' hue='811157' />"
				+"<ac_color id='1158' rgb='2A2A2A' name='AbyssBlack' hue='841158' />"
				+"<ac_color id='1159' rgb='817F7F' name='Steel' hue='511159' />"
				+"<ac_color id='1160' rgb='858383' name='Pewter' hue='491160' />"
				+"<ac_color id='1161' rgb='888686' name='Silver' hue='481161' />"
				+"<ac_color id='1162' rgb='8C8A8A' name='Iron' hue='471162' />"
				+"<ac_color id='1453' rgb='998011' name='Chatruese' hue='78671453' />"
				+"<ac_color id='1454' rgb='5A491E' name='DarkSoil' hue='73771454' />"
				+"<ac_color id='1455' rgb='463A19' name='FertileEarth' hue='73821455' />"
				+"<ac_color id='1456' rgb='7B6734' name='Kahki' hue='73671456' />"
				+"<ac_color id='1457' rgb='897310' name='Olive' hue='79711457' />"
				+"<ac_color id='1458' rgb='74620D' name='MarshGreen' hue='79751458' />"
				+"<ac_color id='1459' rgb='69580C' name='SwampGreen' hue='79781459' />"
				+"<ac_color id='1460' rgb='6D5720' name='BogGreen' hue='72731460' />"
				+"<ac_color id='1461' rgb='7E3542' name='Peppermint' hue='19661461' />"
				+"<ac_color id='1462' rgb='5D1F53' name='RichOrchid' hue='339761462' />"
				+"<ac_color id='1463' rgb='4C2145' name='DarkOrchid' hue='339791463' />"
				+"<ac_color id='1464' rgb='723D6A' name='Orchid' hue='339671464' />"
				+"<ac_color id='1465' rgb='6D202E' name='KidneyRed' hue='19731465' />"
				+"<ac_color id='1466' rgb='581D28' name='BrothelRed' hue='18781466' />"
				+"<ac_color id='1467' rgb='471820' name='DeepBurgandy' hue='19821467' />"
				+"<ac_color id='1468' rgb='6D2061' name='Violet' hue='339731468' />"
				+"<ac_color id='1469' rgb='8A2510' name='OxideRed' hue='40711469' />"
				+"<ac_color id='1470' rgb='4C2656' name='DarkViolet' hue='317761470' />"
				+"<ac_color id='1471' rgb='402847' name='GreyViolet' hue='316791471' />"
				+"<ac_color id='1472' rgb='604169' name='Lavender' hue='316671472' />"
				+"<ac_color id='1473' rgb='7D220F' name='BrickRed' hue='40731473' />"
				+"<ac_color id='1474' rgb='661B0C' name='DarkCrimson' hue='40781474' />"
				+"<ac_color id='1475' rgb='54160A' name='GarnetRed' hue='39821475' />"
				+"<ac_color id='1476' rgb='5D206D' name='DeepPurple' hue='317731476' />"
				+"<ac_color id='1477' rgb='6D2045' name='DeapMagenta' hue='1731477' />"
				+"<ac_color id='1478' rgb='59253E' name='GreyMagenta' hue='1761478' />"
				+"<ac_color id='1479' rgb='482335' name='GreyOrchid' hue='360801479' />"
				+"<ac_color id='1480' rgb='7E4560' name='Rose' hue='1631480' />"
				+"<ac_color id='1481' rgb='25206D' name='DeapBlue' hue='273731481' />"
				+"<ac_color id='1482' rgb='2B2853' name='MidnightBlue' hue='274771482' />"
				+"<ac_color id='1483' rgb='2B2946' name='MoonlessBlue' hue='274791483' />"
				+"<ac_color id='1484' rgb='47456D' name='BlueSlate' hue='273661484' />"
				+"<ac_color id='1485' rgb='333333' name='OnyxBlack' hue='811485' />"
				+"<ac_color id='1486' rgb='5C5C5C' name='MattekarGrey' hue='651486' />"
				+"<ac_color id='1487' rgb='20696D' name='MidReefAqua' hue='213731487' />"
				+"<ac_color id='1488' rgb='245557' name='DeepReefAqua' hue='212771488' />"
				+"<ac_color id='1489' rgb='203E3F' name='AquaShadows' hue='211821489' />"
				+"<ac_color id='1490' rgb='366D70' name='Tourqouise' hue='213681490' />"
				+"<ac_color id='1491' rgb='404040' name='Charcoal' hue='761491' />"
				+"<ac_color id='1492' rgb='525252' name='SlateGrey' hue='691492' />"
				+"<ac_color id='1493' rgb='294023' name='MossGreen' hue='137811493' />"
				+"<ac_color id='1494' rgb='426F36' name='HarvestGreen' hue='137681494' />"
				+"<ac_color id='1495' rgb='4B8220' name='NewLeafGreen' hue='123691495' />"
				+"<ac_color id='1496' rgb='44761D' name='LeafGreen' hue='123721496' />"
				+"<ac_color id='1497' rgb='3C6819' name='PlantingGreen' hue='123751497' />"
				+"<ac_color id='1498' rgb='518D22' name='PromiseGreen' hue='123671498' />"
				+"<ac_color id='1499' rgb='305626' name='OldGrowth' hue='137761499' />"
				+"<ac_color id='1500' rgb='306D20' name='CattailGreen' hue='137731500' />"
				+"<ac_color id='1501' rgb='1E283A' name='VirindiBlue' hue='248831501' />"
				+"<ac_color id='1502' rgb='3B4E74' name='LugianBlue' hue='250671502' />"
				+"<ac_color id='1503' rgb='6D3220' name='DilloBrown' hue='44731503' />"
				+"<ac_color id='1504' rgb='583226' name='FlintRed' hue='44761504' />"
				+"<ac_color id='1505' rgb='452B24' name='BurntWood' hue='42801505' />"
				+"<ac_color id='1506' rgb='6F4336' name='ClayRed' hue='43681506' />"
				+"<ac_color id='1507' rgb='263758' name='Navy' hue='249761507' />"
				+"<ac_color id='1508' rgb='203A6D' name='CobaltBlue' hue='249731508' />"
				+"<ac_color id='1509' rgb='332442' name='WinterNight' hue='300811509' />"
				+"<ac_color id='1510' rgb='553E6C' name='PaleViolet' hue='300671510' />"
				+"<ac_color id='1511' rgb='6D4420' name='SharkBrown' hue='58731511' />"
				+"<ac_color id='1512' rgb='593C23' name='Walnut' hue='57761512' />"
				+"<ac_color id='1513' rgb='46301D' name='Coffee' hue='57811513' />"
				+"<ac_color id='1514' rgb='73553A' name='Tan' hue='58671514' />"
				+"<ac_color id='1515' rgb='3F2857' name='OlthoiPurple' hue='299761515' />"
				+"<ac_color id='1516' rgb='46206D' name='FrozenPurple' hue='299731516' />"
				+"<ac_color id='1518' rgb='20526D' name='AfternoonShade' hue='231731518' />"
				+"<ac_color id='1519' rgb='254556' name='AquaGrey' hue='230771519' />"
				+"<ac_color id='1520' rgb='223641' name='MossGrey' hue='231811520' />"
				+"<ac_color id='1521' rgb='2E5A72' name='Cloudyday' hue='231691521' />"
				+"<ac_color id='1522' rgb='396C60' name='Teal' hue='195681522' />"
				+"<ac_color id='1523' rgb='253A34' name='AncientForest' hue='192821523' />"
				+"<ac_color id='1524' rgb='2D4D45' name='AncientSpring' hue='195771524' />"
				+"<ac_color id='1525' rgb='206D5A' name='ClearSpring' hue='195731525' />"
				+"<ac_color id='1667' rgb='1C9964' name='SeamistGreen' hue='184651667' />"
				+"<ac_color id='1668' rgb='167A51' name='SeafoamGreen' hue='185731668' />"
				+"<ac_color id='1669' rgb='11613F' name='LagoonGreen' hue='184781669' />"
				+"<ac_color id='1670' rgb='0E4E33' name='JungleGreen' hue='184831670' />"
				+"<ac_color id='1671' rgb='0B3E28' name='RainForestGreen' hue='184861671' />"
				+"<ac_color id='1672' rgb='082E1E' name='ForestShadow' hue='184901672' />"
				+"<ac_color id='1673' rgb='1EA76E' name='SeasprayGreen' hue='185621673' />"
				+"<ac_color id='1674' rgb='20B274' name='MintGreen' hue='184601674' />"
				+"<ac_color id='1675' rgb='002F4A' name='VirindiBlue' hue='231861675' />"
				+"<ac_color id='1676' rgb='A6410E' name='Flame' hue='50661676' />"
				+"<ac_color id='1677' rgb='86350C' name='Pumkin' hue='50721677' />"
				+"<ac_color id='1678' rgb='6B2A09' name='Rust' hue='50781678' />"
				+"<ac_color id='1679' rgb='562207' name='Chocolate' hue='50821679' />"
				+"<ac_color id='1680' rgb='451B06' name='RichCoco' hue='49861680' />"
				+"<ac_color id='1681' rgb='B54710' name='Tangerine' hue='50621681' />"
				+"<ac_color id='1682' rgb='C34D11' name='AssaultOrange' hue='50591682' />"
				+"<ac_color id='1683' rgb='A27800' name='Brass' hue='74691683' />"
				+"<ac_color id='1684' rgb='8A6700' name='DullBrass' hue='74741684' />"
				+"<ac_color id='1685' rgb='755600' name='DullGold' hue='74781685' />"
				+"<ac_color id='1686' rgb='644900' name='Bronze' hue='73811686' />"
				+"<ac_color id='1687' rgb='5A4200' name='DullBronze' hue='74831687' />"
				+"<ac_color id='1688' rgb='1A3604' name='JadeGreen' hue='123891688' />"
				+"<ac_color id='1689' rgb='2A004A' name='Indigo' hue='304861689' />"
				+"<ac_color id='1690' rgb='480002' name='OldBlood' hue='28871690' />"
				+"<ac_color id='1691' rgb='262626' name='SlateBlack' hue='861691' />"
				+"<ac_color id='1692' rgb='202020' name='DarkGrey' hue='881692' />"
				+"<ac_color id='2381' rgb='B7B7B7' name='SnowWhite' hue='292381' />"
				+"<ac_color id='2382' rgb='979797' name='SilverGrey' hue='422382' />"
				+"<ac_color id='2439' rgb='9D331D' name='Vermilion' hue='40642439' />"
				+"<ac_color id='2440' rgb='972912' name='CoralRed' hue='40682440' />"
				+"<ac_color id='3658' rgb='A010BF' name='PortalPurple' hue='319603658' />"
				+"<ac_color id='3659' rgb='7E0C97' name='VividViolet' hue='319693659' />"
				+"<ac_color id='3660' rgb='720B88' name='BasePurple' hue='319723660' />"
				+"<ac_color id='3661' rgb='660A7A' name='FlatPurple' hue='319753661' />"
				+"<ac_color id='3662' rgb='5C096E' name='PurpleNights' hue='319773662' />"
				+"<ac_color id='3664' rgb='960FB3' name='DullMagenta' hue='319633664' />"
				+"<ac_color id='3665' rgb='8C0EA7' name='PrincessPurple' hue='319653665' />"
				+"<ac_color id='3779' rgb='27C4AA' name='EmmaAqua' hue='200553779' />"
				+"<ac_color id='3780' rgb='404040' name='ClintBlack' hue='763780' />"
				+"<ac_color id='3781' rgb='2787C7' name='WingBlue' hue='234543781' />"
				+"<ac_color id='3782' rgb='C87C29' name='Bamboo' hue='61543782' />"
				+"<ac_color id='3783' rgb='3B29C7' name='EllesinBlue' hue='276543783' />"
				+"<ac_color id='3784' rgb='25C726' name='FalconJade' hue='150553784' />"
				+"<ac_color id='3785' rgb='656565' name='GrumpyGrey' hue='613785' />"
				+"<ac_color id='3786' rgb='CA7226' name='UzizSun' hue='57543786' />"
				+"<ac_color id='3787' rgb='AF29C9' name='TulyPurple' hue='320543787' />"
				+"<ac_color id='3788' rgb='CC2E20' name='SadistsRed' hue='34553788' />"
				+"<ac_color id='3789' rgb='C728AE' name='Magenta' hue='339543789' />"
				+"<ac_color id='3790' rgb='C7276E' name='DuskRose' hue='3543790' />"
				+"<ac_color id='3791' rgb='C9A229' name='SuikanYellow' hue='75543791' />"
				+"<ac_color id='3792' rgb='37D7BD' name='Mist' hue='200483792' />"
				+"<ac_color id='3793' rgb='5AA0D5' name='RithwicSky' hue='235423793' />"
				+"<ac_color id='3794' rgb='44CF46' name='SproutGreen' hue='150473794' />"
				+"<ac_color id='3795' rgb='B241D3' name='Amethyst' hue='316473795' />"
				+"<ac_color id='3796' rgb='D4D4D4' name='MattekarWhite' hue='183796' />"
				+"<ac_color id='3797' rgb='D2A92A' name='ScaredYellow' hue='75523797' />"
				+"<ac_color id='3798' rgb='3FD9C0' name='MorningMist' hue='200463798' />"
				+"<ac_color id='3799' rgb='51DDC6' name='DewDrop' hue='200423799' />"
				+"<ac_color id='3800' rgb='41DAC1' name='MintyFresh' hue='200463800' />"
				+"<ac_color id='3801' rgb='29C9AF' name='FreshBreeze' hue='200543801' />"
				+"<ac_color id='3802' rgb='24B19A' name='AlunAqua' hue='200593802' />"
				+"<ac_color id='3803' rgb='1F9C88' name='SpringWater' hue='200643803' />"
				+"<ac_color id='3804' rgb='1A8170' name='WarCry' hue='200703804' />"
				+"<ac_color id='3805' rgb='156A5C' name='TehanuaTeal' hue='200763805' />"
				+"<ac_color id='3806' rgb='288DD0' name='FeranItemBlue' hue='233523806' />"
				+"<ac_color id='3807' rgb='2C93D7' name='AngelTears' hue='233503807' />"
				+"<ac_color id='3808' rgb='3497D9' name='SkyStreakBlue' hue='234483808' />"
				+"<ac_color id='3809' rgb='3C9BDB' name='AltecAqua5' hue='234463809' />"
				+"<ac_color id='3810' rgb='2277AF' name='Haze' hue='233603810' />"
				+"<ac_color id='3811' rgb='1E699A' name='EasthamShore' hue='233653811' />"
				+"<ac_color id='3812' rgb='1C6290' name='CragstoneFalls' hue='233673812' />"
				+"<ac_color id='3813' rgb='18567E' name='AzureIbis' hue='233713813' />"
				+"<ac_color id='3814' rgb='154B6F' name='SweetJudyBlue' hue='234753814' />"
				+"<ac_color id='3815' rgb='A829D0' name='WildPurple' hue='315523815' />"
				+"<ac_color id='3816' rgb='AE2DD6' name='QatabarCloud' hue='315503816' />"
				+"<ac_color id='3817' rgb='B135D8' name='LauranaLilac' hue='315483817' />"
				+"<ac_color id='3818' rgb='B43DDA' name='IssaPassion' hue='315463818' />"
				+"<ac_color id='3819' rgb='BB4FDD' name='LightningLavender' hue='315423819' />"
				+"<ac_color id='3820' rgb='7521A5' name='VarzilViolet' hue='308623820' />"
				+"<ac_color id='3821' rgb='601B88' name='Grape' hue='307693821' />"
				+"<ac_color id='3822' rgb='501670' name='Eclipse' hue='308743822' />"
				+"<ac_color id='3823' rgb='42125D' name='PatronPurple' hue='308793823' />"
				+"<ac_color id='3824' rgb='8D28C7' name='VlaidPurple' hue='308543824' />"
				+"<ac_color id='3825' rgb='3924D7' name='WhoseBlue' hue='277523825' />"
				+"<ac_color id='3826' rgb='3F2ADC' name='OctavianBlue' hue='277503826' />"
				+"<ac_color id='3827' rgb='3F2AE5' name='SteinerBlue' hue='276483827' />"
				+"<ac_color id='3828' rgb='513EE7' name='BluSkye' hue='276443828' />"
				+"<ac_color id='3829' rgb='3022A5' name='AeraBlue' hue='276623829' />"
				+"<ac_color id='3830' rgb='281C88' name='SuikanCreatureBlue' hue='276693830' />"
				+"<ac_color id='3831' rgb='231878' name='DarkBlissBlue' hue='276733831' />"
				+"<ac_color id='3832' rgb='1D1463' name='StormyBlue' hue='276773832' />"
				+"<ac_color id='3833' rgb='191157' name='MysteryBlue' hue='276803833' />"
				+"<ac_color id='3834' rgb='813100' name='TeeBeeTeak' hue='52753834' />"
				+"<ac_color id='3835' rgb='712B00' name='BeastlyBrown' hue='52793835' />"
				+"<ac_color id='3836' rgb='511F00' name='DeepRiverBrown' hue='52853836' />"
				+"<ac_color id='3837' rgb='923800' name='Cotta' hue='53723837' />"
				+"<ac_color id='3838' rgb='A63F00' name='Rudy' hue='52683838' />"
				+"<ac_color id='3839' rgb='BF4A00' name='HoltburgClay' hue='53633839' />"
				+"<ac_color id='3840' rgb='25E027' name='JubbyGreen' hue='150503840' />"
				+"<ac_color id='3841' rgb='1C9A1D' name='CielGreen' hue='150653841' />"
				+"<ac_color id='3842' rgb='177F18' name='Sclavuskin' hue='150713842' />"
				+"<ac_color id='3843' rgb='147015' name='GlendenwoodShade' hue='150753843' />"
				+"<ac_color id='3844' rgb='105610' name='ChaseGreen' hue='150813844' />"
				+"<ac_color id='3845' rgb='0D470D' name='MizzoGreen ' hue='150843845' />"
				+"<ac_color id='3846' rgb='0A3A0A' name='OdyseusGreen' hue='150873846' />"
				+"<ac_color id='3847' rgb='083008' name='JarfirakJade' hue='150903847' />"
				+"<ac_color id='3848' rgb='6F6F6F' name='WreccaGrey' hue='573848' />"
				+"<ac_color id='3849' rgb='7F7F7F' name='GuineviereGrey' hue='513849' />"
				+"<ac_color id='3850' rgb='909090' name='IronEyesGrey' hue='453850' />"
				+"<ac_color id='3851' rgb='9A9A9A' name='DorianGrey' hue='413851' />"
				+"<ac_color id='3853' rgb='595959' name='VhexRobeGrey' hue='663853' />"
				+"<ac_color id='3854' rgb='535353' name='MyxGrey' hue='683854' />"
				+"<ac_color id='3855' rgb='494949' name='WolfGrey' hue='723855' />"
				+"<ac_color id='3856' rgb='444444' name='PunisherGrey' hue='743856' />"
				+"<ac_color id='3857' rgb='383838' name='WardrumGrey' hue='793857' />"
				+"<ac_color id='3858' rgb='F76300' name='AyreonDawn' hue='54533858' />"
				+"<ac_color id='3859' rgb='EF6000' name='AutumnLeaves' hue='54543859' />"
				+"<ac_color id='3860' rgb='FA6400' name='BigWizOrange' hue='54523860' />"
				+"<ac_color id='3861' rgb='FF7213' name='OlafsunOrange' hue='54473861' />"
				+"<ac_color id='3862' rgb='EC5F00' name='RogOrange' hue='54553862' />"
				+"<ac_color id='3863' rgb='CF5300' name='ReosRust' hue='54603863' />"
				+"<ac_color id='3864' rgb='AB4400' name='ObisidianSun' hue='53673864' />"
				+"<ac_color id='3865' rgb='973C00' name='AltarioOrange' hue='53713865' />"
				+"<ac_color id='3866' rgb='853500' name='DhoBrown' hue='53753866' />"
				+"<ac_color id='3867' rgb='8725A3' name='TalaurenPurple' hue='316623867' />"
				+"<ac_color id='3868' rgb='992BB9' name='Dreamland' hue='316563868' />"
				+"<ac_color id='3869' rgb='B241D3' name='MarkMauve' hue='316473869' />"
				+"<ac_color id='3870' rgb='9A24B1' name='KalyssaPurple' hue='320593870' />"
				+"<ac_color id='3871' rgb='881F9C' name='JimiPurple' hue='320643871' />"
				+"<ac_color id='3872' rgb='701A81' name='FreezePurple' hue='320703872' />"
				+"<ac_color id='3873' rgb='621771' name='Plum' hue='320743873' />"
				+"<ac_color id='3874' rgb='51135D' name='Concorde' hue='320793874' />"
				+"<ac_color id='3875' rgb='EB1E0C' name='VeestVermillion' hue='34533875' />"
				+"<ac_color id='3876' rgb='F42D1C' name='FuryRed' hue='34483876' />"
				+"<ac_color id='3877' rgb='D9573E' name='Watermellon' hue='39463877' />"
				+"<ac_color id='3878' rgb='DF4435' name='RuhainRed' hue='35473878' />"
				+"<ac_color id='3879' rgb='D9573E' name='RonninRed' hue='39463879' />"
				+"<ac_color id='3880' rgb='B4281C' name='EagleRed' hue='34603880' />"
				+"<ac_color id='3881' rgb='942117' name='SorshasScarlet' hue='34673881' />"
				+"<ac_color id='3882' rgb='831D14' name='KissOfDereth' hue='34713882' />"
				+"<ac_color id='3883' rgb='731A12' name='MaeludarMaroon' hue='34753883' />"
				+"<ac_color id='3884' rgb='D8B23D' name='YuchonYellow' hue='75473884' />"
				+"<ac_color id='3885' rgb='DCB94F' name='SandDune' hue='75423885' />"
				+"<ac_color id='3886' rgb='D6AA41' name='Addictyellow' hue='72463886' />"
				+"<ac_color id='3887' rgb='D6CD41' name='BelleYellow' hue='86463887' />"
				+"<ac_color id='3888' rgb='B18F24' name='Haystack' hue='75593888' />"
				+"<ac_color id='3889' rgb='92761D' name='Pollen' hue='75673889' />"
				+"<ac_color id='3890' rgb='81681A' name='WyomeWillow' hue='75703890' />"
				+"<ac_color id='3891' rgb='6A5615' name='MudYellow' hue='75763891' />"
				+"<ac_color id='4044' rgb='430406' name='HennacinRed' hue='28874044' />"
				+"<ac_color id='4045' rgb='5B4508' name='BerimphurGold' hue='74814045' />"
				+"<ac_color id='4046' rgb='17390E' name='Verdalimgreen' hue='137874046' />"
				+"<ac_color id='4051' rgb='FB6C24' name='NukedOrange' hue='50454051' />"
				+"<ac_color id='4052' rgb='20341B' name='VerdalimGreen' hue='138854052' />"
				+"<ac_color id='4053' rgb='3F1007' name='HennacinRed' hue='39874053' />"
				+"<ac_color id='4054' rgb='60510A' name='BerimphurGold' hue='79804054' />"
				+"<ac_color id='4055' rgb='B06672' name='CriticalPink' hue='20474055' />"
				+"<ac_color id='4125' rgb='08457D' name='DraekicBlue' hue='238754125' />"
				+"<ac_color id='4126' rgb='2F4055' name='CoalStoneBlue' hue='243754126' />"
				+"<ac_color id='4127' rgb='553D2F' name='WheatHusk' hue='52754127' />"
				+"<ac_color id='4128' rgb='46552F' name='Zuchini' hue='113754128' />"
				+"<ac_color id='4129' rgb='4C2F55' name='MauveMadness' hue='315754129' />"
				+"<ac_color id='4130' rgb='552F37' name='RedWine' hue='17754130' />"
				+"<ac_color id='4131' rgb='297D08' name='HoltburgSpring' hue='133754131' />"
				+"<ac_color id='4132' rgb='424242' name='BreathGrey' hue='754132' />"
				+"<ac_color id='4133' rgb='C7B6B6' name='SighWhite' hue='30274133' />"
				+"<ac_color id='4134' rgb='57087D' name='BootsEars' hue='310754134' />"
				+"<ac_color id='4135' rgb='7D3208' name='MahoganyBark' hue='51754135' />"
				+"<ac_color id='4136' rgb='44087D' name='LucyriLavendar' hue='300754136' />"
				+"<ac_color id='4137' rgb='7D081F' name='MrFredRed' hue='18754137' />"
				+"<ac_color id='4138' rgb='B6B6B6' name='WhiteLinen' hue='304138' />"
				+"<ac_color id='4139' rgb='7D4E08' name='QalabarClay' hue='65754139' />"
				+"<ac_color id='4213' rgb='2A6C9A' name='LaypanBlue' hue='234624213' />"
				+"<ac_color id='4214' rgb='419E80' name='MinalimGreen' hue='190574214' />"
				+"<ac_color id='4215' rgb='ADADAD' name='ArgenoryWhite' hue='334215' />"
				+"<ac_color id='4216' rgb='0A92DF' name='LaypanBlue' hue='231554216' />"
				+"<ac_color id='4217' rgb='24CA83' name='MinalimGreen' hue='184544217' />"
				+"<ac_color id='4218' rgb='969999' name='ArgenoryWhite' hue='424218' />"
				+"<ac_color id='4384' rgb='004D7D' name='ColbanBlue' hue='233764384' />"
				+"<ac_color id='4385' rgb='2A2A2A' name='ThananimBlack' hue='844385' />"
				+"<ac_color id='4386' rgb='5B086D' name='RenalimPurple' hue='319784386' />"
				+"<ac_color id='4387' rgb='294D61' name='ColbanBlue' hue='231744387' />"
				+"<ac_color id='4388' rgb='2A2A2A' name='ThananimBlack' hue='844388' />"
				+"<ac_color id='4389' rgb='5B086D' name='RebalimPurple' hue='319784389' />"
				+"<ac_color id='4401' rgb='888888' name='KoujiaTrim' hue='484401' />"
				+"<ac_color id='5016' rgb='0FACC1' name='Aquarium' hue='217605016' />"
				+"<ac_color id='5017' rgb='0D8E9F' name='ClementOcean' hue='216675017' />"
				+"<ac_color id='5018' rgb='0A6E7B' name='AthenahAqua' hue='216755018' />"
				+"<ac_color id='5019' rgb='074C55' name='DeepSea' hue='216835019' />"
				+"<ac_color id='5020' rgb='21D5ED' name='DuskSea' hue='217485020' />"
				+"<ac_color id='5021' rgb='2FD8EE' name='VaporGolem' hue='216455021' />"
				+"<ac_color id='5022' rgb='43DBF0' name='RaineAqua' hue='217415022' />"
				+"<ac_color id='5023' rgb='12C3DB' name='BlissfulBlue' hue='217545023' />"
				+"<ac_color id='5024' rgb='484848' name='GuardianShadow' hue='735024' />"
				+"<ac_color id='5025' rgb='3A3A3A' name='DemonGrey' hue='785025' />"
				+"<ac_color id='5026' rgb='333333' name='BuckleGrey' hue='815026' />"
				+"<ac_color id='5027' rgb='272727' name='DarkestNight' hue='855027' />"
				+"<ac_color id='5028' rgb='636363' name='ThunderGrey' hue='625028' />"
				+"<ac_color id='5029' rgb='6E6E6E' name='ShalfiGrey' hue='585029' />"
				+"<ac_color id='5030' rgb='747474' name='StonehengeGrey' hue='555030' />"
				+"<ac_color id='5031' rgb='5D5D5D' name='Sturdyiron' hue='645031' />"
				+"<ac_color id='5032' rgb='2D10C7' name='Kalseyeblue' hue='279595032' />"
				+"<ac_color id='5033' rgb='290EB4' name='SoulShakerBlue' hue='279635033' />"
				+"<ac_color id='5034' rgb='220C95' name='RalphBlue' hue='279695034' />"
				+"<ac_color id='5035' rgb='1D0A7F' name='AzzyBlue' hue='279745035' />"
				+"<ac_color id='5036' rgb='4121ED' name='HollowBlue' hue='279485036' />"
				+"<ac_color id='5037' rgb='5335EF' name='MagiBlue' hue='279445037' />"
				+"<ac_color id='5038' rgb='6348F0' name='CassieBlue' hue='279405038' />"
				+"<ac_color id='5039' rgb='3212DB' name='LissetteBlue' hue='279545039' />"
				+"<ac_color id='5040' rgb='C15900' name='CalinCayenne' hue='57635040' />"
				+"<ac_color id='5041' rgb='AA4E00' name='RusticWood' hue='57675041' />"
				+"<ac_color id='5042' rgb='914200' name='SouthwestOrange' hue='57725042' />"
				+"<ac_color id='5043' rgb='7F3600' name='BurntOrange' hue='55765043' />"
				+"<ac_color id='5044' rgb='F77100' name='OwnuzOrange' hue='57535044' />"
				+"<ac_color id='5045' rgb='FF8216' name='TommyOrange' hue='57475045' />"
				+"<ac_color id='5046' rgb='FF8A26' name='SuxOrange' hue='57445046' />"
				+"<ac_color id='5047' rgb='DB6500' name='SeedlingOrange' hue='57585047' />"
				+"<ac_color id='5048' rgb='EF3570' name='FailedOrange' hue='10445048' />"
				+"<ac_color id='5049' rgb='026700' name='VerdalimGreen' hue='148815049' />"
				+"<ac_color id='5050' rgb='67000A' name='HennacinRed' hue='24815050' />"
				+"<ac_color id='5051' rgb='675000' name='BerimphurGold' hue='76815051' />"
				+"<ac_color id='5052' rgb='2A2A2A' name='ThananimBlack' hue='845052' />"
				+"<ac_color id='5053' rgb='0D31A4' name='ColbanBlue' hue='255665053' />"
				+"<ac_color id='5054' rgb='6D0DA4' name='PurpleDye' hue='308665054' />"
				+"<ac_color id='5055' rgb='1293DB' name='LapyanDye' hue='231545055' />"
				+"<ac_color id='5056' rgb='12DB72' name='MintDye' hue='178545056' />"
				+"<ac_color id='5057' rgb='7C7C7C' name='FlatGrey' hue='525057' />"
				+"<ac_color id='5058' rgb='C19502' name='BeerGold' hue='76635058' />"
				+"<ac_color id='5059' rgb='AF8701' name='KuanGold' hue='76665059' />"
				+"<ac_color id='5060' rgb='9A6F01' name='SyndicateGold' hue='73705060' />"
				+"<ac_color id='5061' rgb='7B5301' name='VoodooGold' hue='70765061' />"
				+"<ac_color id='5062' rgb='EFC302' name='SunbeamGold' hue='78545062' />"
				+"<ac_color id='5063' rgb='FDD005' name='EasthamBeach' hue='79505063' />"
				+"<ac_color id='5064' rgb='FDD316' name='LunaGold' hue='79475064' />"
				+"<ac_color id='5065' rgb='DBBB02' name='Popcorn' hue='81585065' />"
				+"<ac_color id='5066' rgb='1DBB0F' name='MeadowGreen' hue='145615066' />"
				+"<ac_color id='5067' rgb='17990C' name='VeestVerdigris' hue='145685067' />"
				+"<ac_color id='5068' rgb='137A0A' name='ValleyGreen' hue='145755068' />"
				+"<ac_color id='5069' rgb='0D5907' name='TofinoGreen' hue='145825069' />"
				+"<ac_color id='5070' rgb='24EC13' name='GroveGreen' hue='145515070' />"
				+"<ac_color id='5071' rgb='33ED23' name='Grasshopper' hue='145485071' />"
				+"<ac_color id='5072' rgb='46EF37' name='LonsgardGreen' hue='145435072' />"
				+"<ac_color id='5073' rgb='22DB12' name='Spearmint' hue='145545073' />"
				+"<ac_color id='5074' rgb='AC0FC1' name='JaylaPurple' hue='322605074' />"
				+"<ac_color id='5075' rgb='970DAA' name='KellyPurple' hue='322655075' />"
				+"<ac_color id='5076' rgb='710A7F' name='ElocinPurple' hue='322745076' />"
				+"<ac_color id='5077' rgb='54075E' name='EruEggplant' hue='323815077' />"
				+"<ac_color id='5078' rgb='D31AED' name='SultressPurple' hue='322495078' />"
				+"<ac_color id='5079' rgb='D82FEE' name='LingiePink' hue='323455079' />"
				+"<ac_color id='5080' rgb='DB43F0' name='DeitrichPurple' hue='322415080' />"
				+"<ac_color id='5081' rgb='C312DB' name='YasuhiroPurple' hue='322545081' />"
				+"<ac_color id='5082' rgb='C32214' name='Ruby' hue='34595082' />"
				+"<ac_color id='5083' rgb='B11F12' name='RoxyRed' hue='34635083' />"
				+"<ac_color id='5084' rgb='A01C10' name='RenegadeRose' hue='34665084' />"
				+"<ac_color id='5085' rgb='84170D' name='ShorionRed' hue='35725085' />"
				+"<ac_color id='5086' rgb='ED2B1A' name='FeistyRed' hue='34495086' />"
				+"<ac_color id='5087' rgb='EE3E2F' name='CabalistCoral' hue='34455087' />"
				+"<ac_color id='5088' rgb='F05648' name='CoralPink' hue='35405088' />"
				+"<ac_color id='5089' rgb='DB2212' name='DevilMouseRed' hue='34545089' />"
				+"<ac_color id='5090' rgb='BBBBBB' name='JatteGray' hue='285090' />"
				+"<ac_color id='5091' rgb='969696' name='SilverCloud' hue='425091' />"
				+"<ac_color id='5092' rgb='7C7C7C' name='GullumGrey' hue='525092' />"
				+"<ac_color id='5093' rgb='636363' name='OmyGrey ' hue='625093' />"
				+"<ac_color id='5094' rgb='DFDFDF' name='RabbitWhite' hue='145094' />"
				+"<ac_color id='5095' rgb='E4E4E4' name='GabrielsGrey' hue='125095' />"
				+"<ac_color id='5096' rgb='E9E9E9' name='TevaWhite' hue='105096' />"
				+"<ac_color id='5097' rgb='DBDBDB' name='GhostGrey' hue='155097' />"
				+"<ac_color id='5099' rgb='0EA900' name='EloiseGreen' hue='145685099' />"
				+"<ac_color id='5100' rgb='B65813' name='SweetPotato' hue='55615100' />"
				+"<ac_color id='5101' rgb='0C8C00' name='RangerGreen' hue='144735101' />"
				+"<ac_color id='5102' rgb='0A7000' name='GanzorGreen' hue='144795102' />"
				+"<ac_color id='5103' rgb='0FB300' name='Leafcull' hue='144665103' />"
				+"<ac_color id='5104' rgb='086100' name='MosswartGreen' hue='145825104' />"
				+"<ac_color id='5105' rgb='0B7F00' name='CeledorGreen' hue='144765105' />"
				+"<ac_color id='5106' rgb='96480F' name='RhyssRusset' hue='55685106' />"
				+"<ac_color id='5107' rgb='C15D14' name='Cinnamon' hue='55595107' />"
				+"<ac_color id='5108' rgb='65310A' name='BeanBrown' hue='55795108' />"
				+"<ac_color id='5109' rgb='096800' name='DebieGreen' hue='144805109' />"
				+"<ac_color id='5110' rgb='0D9B00' name='HillsideGreen' hue='144705110' />"
				+"<ac_color id='5111' rgb='8C440E' name='BoxyBrown' hue='55715111' />"
				+"<ac_color id='5112' rgb='E46E17' name='BrightGinger' hue='55525112' />"
				+"<ac_color id='5113' rgb='D36616' name='CowBrown' hue='55555113' />"
				+"<ac_color id='5114' rgb='833F0D' name='FoxBrown' hue='55735114' />"
				+"<ac_color id='5115' rgb='2B0FBF' name='AscusBlue' hue='279615115' />"
				+"<ac_color id='5116' rgb='290FB7' name='KaiBlue' hue='279625116' />"
				+"<ac_color id='5117' rgb='3212DB' name='KaliBlue' hue='279545117' />"
				+"<ac_color id='5118' rgb='270EAB' name='BanditBlue' hue='279655118' />"
				+"<ac_color id='5119' rgb='2E10CD' name='ShazzaBlue' hue='279585119' />"
				+"<ac_color id='5120' rgb='210B91' name='DanbyBlue' hue='279705120' />"
				+"<ac_color id='5121' rgb='3412E5' name='SkariksBlue' hue='279535121' />"
				+"<ac_color id='5122' rgb='240DA0' name='NovemberBlue' hue='279675122' />"
				+"<ac_color id='6123' rgb='3D3D3D' name='OffGrey' hue='776123' />"
				+"<ac_color id='6124' rgb='170D92' name='CobaltBlue' hue='274706124' />"
				+"<ac_color id='6125' rgb='74492C' name='ReedSharkBrown' hue='54696125' />"
				+"<ac_color id='6126' rgb='424242' name='Ash' hue='756126' />"
				+"<ac_color id='6127' rgb='13138D' name='AngeniBlue' hue='270696127' />"
				+"<ac_color id='6128' rgb='CA0092' name='BortinPink' hue='346616128' />"
				+"<ac_color id='6129' rgb='22650D' name='NewHopeGreen' hue='135786129' />"
				+"<ac_color id='6130' rgb='750F70' name='MagePurple' hue='332756130' />"
				+"<ac_color id='6131' rgb='8D1313' name='FzRed' hue='30696131' />"
				+"<ac_color id='6132' rgb='818181' name='RatSilver' hue='506132' />"
				+"<ac_color id='6133' rgb='13758D' name='WishingWellBlue' hue='221696133' />"
				+"<ac_color id='6134' rgb='138D75' name='PaleGreen' hue='198696134' />"
				+"<ac_color id='6135' rgb='767B07' name='ToxicYellow`' hue='92756135' />"
				+"<ac_color id='6136' rgb='859700' name='WillowYellow' hue='97716136' />"
				+"<ac_color id='6137' rgb='61096E' name='HemlockPurple' hue='322776137' />"
				+"<ac_color id='6138' rgb='6E0911' name='InquisitorRed' hue='25776138' />"
				+"<ac_color id='6139' rgb='737373' name='SilverGrey' hue='566139' />"
				+"<ac_color id='6140' rgb='426D6F' name='SwampWater' hue='212666140' />"
				+"<ac_color id='6141' rgb='292929' name='SwordSteel' hue='856141' />"
				+"<ac_color id='6142' rgb='08006F' name='BrokenArrowBlue' hue='274796142' />"
				+"<ac_color id='6143' rgb='5A3115' name='Hazelnut' hue='54796143' />"
				+"<ac_color id='6145' rgb='5E5A05' name='TiraniYellow' hue='87816145' />"
				+"<ac_color id='6146' rgb='285E05' name='MeerthusMurk' hue='126816146' />"
				+"<ac_color id='6147' rgb='53055E' name='NoblePurple' hue='322816147' />"
				+"<ac_color id='6148' rgb='5E050C' name='CuriosityCrimson' hue='25816148' />"
				+"<ac_color id='6149' rgb='656565' name='GuardianGrey' hue='616149' />"
				+"<ac_color id='6151' rgb='025662' name='NightBliss' hue='217816151' />"
				+"<ac_color id='6152' rgb='313131' name='GracefulGrey' hue='816152' />"
				+"<ac_color id='6153' rgb='002D72' name='RowanBlue' hue='246786153' />"
				+"<ac_color id='6154' rgb='713D1B' name='BurunBrown' hue='53736154' />"
				+"<ac_color id='6155' rgb='9AA200' name='BrimstoneYellow' hue='92696155' />"
				+"<ac_color id='6156' rgb='00A227' name='YongGreen' hue='164696156' />"
				+"<ac_color id='6157' rgb='620086' name='OporPurple' hue='313746157' />"
				+"<ac_color id='6158' rgb='860009' name='NewCrimsonRed' hue='25746158' />"
				+"<ac_color id='6159' rgb='2A5860' name='AstlyrAqua' hue='218746159' />"
				+"<ac_color id='6160' rgb='0F5F08' name='GrassGreen' hue='145816160' />"
				+"<ac_color id='6161' rgb='938D00' name='TarnishedGold' hue='87726161' />"
				+"<ac_color id='6162' rgb='004275' name='QuellBlue' hue='236786162' />"
				+"<ac_color id='6163' rgb='3A3A3A' name='MysticHippo' hue='786163' />"
				+"<ac_color id='6164' rgb='004275' name='MerubinBlue' hue='236786164' />"
				+"<ac_color id='6165' rgb='5C3E19' name='OldinOrange' hue='63786165' />"
				+"<ac_color id='6166' rgb='6C6009' name='GreyPupon' hue='82786166' />"
				+"<ac_color id='6167' rgb='096C11' name='SamnaGreen' hue='154786167' />"
				+"<ac_color id='6168' rgb='50096C' name='NyxPurple' hue='313786168' />"
				+"<ac_color id='6169' rgb='6C1909' name='FireBrickRed' hue='39786169' />"
				+"<ac_color id='6170' rgb='5D5D5D' name='FlatGrey' hue='646170' />"
				+"<ac_color id='6171' rgb='035E0A' name='CloverGreen' hue='154826171' />"
				+"<ac_color id='6172' rgb='5E2003' name='CorrosionRed' hue='49826172' />"
				+"<ac_color id='6173' rgb='4C650C' name='YellowDye' hue='106796173' />"
				+"<ac_color id='6174' rgb='057AA8' name='LapyanDye' hue='226676174' />"
				+"<ac_color id='6175' rgb='05A887' name='MintDye' hue='197676175' />"
				+"<ac_color id='6176' rgb='484848' name='WhiteDye' hue='736176' />"
				+"<ac_color id='6177' rgb='032B67' name='ColbanBlueDye' hue='246806177' />"
				+"<ac_color id='6178' rgb='530367' name='PurpleDye' hue='318806178' />"
				+"<ac_color id='6179' rgb='353535' name='BlackDye' hue='806179' />"
				+"<ac_color id='6180' rgb='AC6100' name='NukedDye' hue='63676180' />"
				+"<ac_color id='6181' rgb='1686B1' name='SkyBlue' hue='226626181' />"
				+"<ac_color id='6182' rgb='3D3D3D' name='ChupBlack' hue='776182' />"
				+"<ac_color id='6183' rgb='0D0D6D' name='NightwolfBlue' hue='270776183' />"
				+"<ac_color id='6184' rgb='6D3B0D' name='Earthday' hue='58776184' />"
				+"<ac_color id='6185' rgb='696D0D' name='OcreYellow' hue='92776185' />"
				+"<ac_color id='6186' rgb='0D6D14' name='PhyntosGreen' hue='154776186' />"
				+"<ac_color id='6187' rgb='6D0D14' name='EvaRed' hue='25776187' />"
				+"<ac_color id='6188' rgb='520D6D' name='LysolPurple' hue='313776188' />"
				+"<ac_color id='6189' rgb='5E5E5E' name='SilverDollar' hue='646189' />"
				+"<ac_color id='6190' rgb='005E93' name='LorcanMist' hue='231726190' />"
				+"<ac_color id='6191' rgb='2D2D2D' name='StoneGrey' hue='836191' />"
				+"<ac_color id='6192' rgb='001793' name='InYourFaceBlue' hue='260726192' />"
				+"<ac_color id='6193' rgb='77471C' name='BurntOrange' hue='58726193' />"
				+"<ac_color id='6194' rgb='810093' name='ShowbizViolet' hue='322726194' />"
				+"<ac_color id='6195' rgb='930017' name='WildRed' hue='20726195' />"
				+"<ac_color id='6196' rgb='696969' name='DanteGrey' hue='606196' />"
				+"<ac_color id='6197' rgb='009300' name='NeonGreen' hue='150726197' />"
				+"<ac_color id='6198' rgb='ADABAE' name='NewSilver' hue='346198' />"
				+"<ac_color id='6199' rgb='070E1A' name='LazuliBlue' hue='247946199' />"
				+"<ac_color id='6200' rgb='090909' name='OnyxBlack' hue='976200' />"
				+"<ac_color id='6201' rgb='6881D2' name='PaleBlue' hue='255406201' />"
				+"<ac_color id='6202' rgb='180C08' name='HoshiEarth' hue='45946202' />"
				+"<ac_color id='6203' rgb='A7A4A3' name='AmberGold' hue='366203' />"
				+"<ac_color id='6204' rgb='0C1A04' name='TourguoiseGreen' hue='128956204' />"
				+"<ac_color id='6205' rgb='11041A' name='AletheanPurple' hue='305956205' />"
				+"<ac_color id='6206' rgb='190103' name='CarnelianRed' hue='25956206' />"
				+"<ac_color id='6207' rgb='897F76' name='HinderSilver' hue='516207' />"
				+"<ac_color id='6208' rgb='047616' name='DKGreenDye' hue='159776208' />"
				+"<ac_color id='6209' rgb='2C020E' name='DeepRedWine' hue='12926209' />"
				+"<ac_color id='6210' rgb='3B2F00' name='Slimegreen' hue='77896210' />"
				+"<ac_color id='6211' rgb='6F2C00' name='ModestyGold' hue='53796211' />"
				+"<ac_color id='6212' rgb='003B39' name='Swampgrass' hue='207896212' />"
				+"<ac_color id='6213' rgb='004762' name='ZerraAqua' hue='226816213' />"
				+"<ac_color id='6214' rgb='897F76' name='MilkyGrey' hue='516214' />"
				+"<ac_color id='6215' rgb='1D1D1D' name='EternalBlack' hue='896215' />"
				+"<ac_color id='6216' rgb='000C35' name='BriaelBlue' hue='256906216' />"
				+"<ac_color id='6217' rgb='220035' name='NewPurple' hue='308906217' />"
				+"<ac_color id='6218' rgb='008BC2' name='ClanZBlue' hue='227636218' />"
				+"<ac_color id='6219' rgb='404040' name='GaramonGrey' hue='766219' />"
				+"<ac_color id='6220' rgb='004881' name='NiffyBlue' hue='236756220' />"
				+"<ac_color id='6221' rgb='815D00' name='GoHGold' hue='73756221' />"
				+"<ac_color id='6222' rgb='9B9400' name='BistortYellow' hue='87706222' />"
				+"<ac_color id='6223' rgb='189B00' name='SeedsowGreen' hue='140706223' />"
				+"<ac_color id='6224' rgb='7B009B' name='KnightPurple' hue='317706224' />"
				+"<ac_color id='6225' rgb='9B1800' name='SprawlRed' hue='39706225' />"
				+"<ac_color id='6226' rgb='897F76' name='ZombieGrey' hue='516226' />"
				+"<ac_color id='6227' rgb='09CEFF' name='ShomattBlue' hue='221496227' />"
				+"<ac_color id='6228' rgb='636363' name='Granite' hue='626228' />"
				+"<ac_color id='6229' rgb='096CFF' name='AzuriteBlue' hue='245496229' />"
				+"<ac_color id='6230' rgb='B26F19' name='MargulTan' hue='63616230' />"
				+"<ac_color id='6231' rgb='FFF509' name='SolclaimSun' hue='87496231' />"
				+"<ac_color id='6232' rgb='B000F4' name='AstyrrianPurple' hue='313536232' />"
				+"<ac_color id='6233' rgb='FF1C09' name='SenshiRed' hue='34496233' />"
				+"<ac_color id='6234' rgb='00C53F' name='MalaciteGreen' hue='169626234' />"
				+"</colortable></dcs>";

			/// <summary>
			/// Bit layout for item classes. The low 12 bits hold coverage flags: nine body-area
			/// bits plus armor, clothing and jewelry category bits. Bits 12 to 15 hold a type code,
			/// bits 24 to 30 hold spell flags, and the top bit marks an item to ignore.
			/// </summary>
			private enum ITEM_CLASS : uint {
				/// <summary>
				/// Zero stands for no class bits at all, which also matches TYPE_UNKNOWN in the
				/// type field.
				/// </summary>
				NONE      = 0x00000000,
				// item class mask
				COVERAGE_MASK  = 0x00000FFF,
				/// <summary>
				/// Each body-area value is a single bit, so an item covering several areas can
				/// carry their OR in one value.
				/// </summary>
				BREASTPLATE  = 0x00000001,
				PAULDRONS    = 0x00000002,
				BRACERS      = 0x00000004,
				GIRTH        = 0x00000008,
				GREEVES		 = 0x00000010,
				TASSETS      = 0x00000020,
				BOOT         = 0x00000040,
				HELM         = 0x00000080,
				GUANTLETS    = 0x00000100,
				ARMOR        = 0x00000200,
				CLOTHING     = 0x00000400,
				JEWELRY      = 0x00000800,
				// grouped coverage
				SLEEVES 	 = 0x00000006,
				COAT 		 = 0x00000007,
				OVERSHIRT    = 0x0000000B,
				CURAISS      = 0x00000009,
				/// <summary>
				/// Grouped coverage is the OR of area bits. Here 0x1 | 0x2 | 0x4 | 0x8 gives 0x0F,
				/// in the same way that SLEEVES 0x6 is PAULDRONS | BRACERS and COAT 0x7 adds
				/// BREASTPLATE.
				/// </summary>
				HAUBERK      = BREASTPLATE | PAULDRONS | BRACERS | GIRTH,
				LEGGINGS	 = 0x00000060,
				OVERPANTS    = 0x00000068,
				// these are combined
				SHIRT        = CLOTHING | BREASTPLATE,
				PANTS		 = CLOTHING | TASSETS,
				ROBE 		 = CLOTHING | TASSETS | BREASTPLATE,
				HAT			 = CLOTHING | HELM,
				GLOVES		 = CLOTHING | GUANTLETS,
				/// <summary>
				/// Jewelry reuses area bits to tell its kinds apart. AMULET is 0x800 | 0x80 = 0x880
				/// and RING is 0x800 | 0x100 = 0x900.
				/// </summary>
				AMULET		 = JEWELRY  | HELM,
				BRACELET	 = JEWELRY  | BRACERS,
				RING 		 = JEWELRY  | GUANTLETS,
				// item type mask
				TYPE_MASK     = 0x0000F000,
				/// <summary>
				/// The type field holds the values 1 to 0xA in one nibble. These are distinct
				/// codes, not combinable flags: SCALE 0x3000 equals LEATHER | STUDDED bitwise, so a
				/// type has to be compared after masking with TYPE_MASK.
				/// </summary>
				TYPE_UNKNOWN  = 0x00000000,
				LEATHER      = 0x00001000,
				STUDDED      = 0x00002000,
				SCALE        = 0x00003000,
				CHAIN        = 0x00004000,
				YOROI        = 0x00005000,
				PLATE        = 0x00006000,
				AMULI        = 0x00007000,
				CELDON       = 0x00008000,
				KOUJIA       = 0x00009000,
				COVENANT     = 0x0000A000,
				// spell flag mask
				SPELL_MASK    = 0x7F000000,
				/// <summary>
				/// The spell flags sit inside SPELL_MASK 0x7F000000, and each value below stays
				/// within those seven bits.
				/// </summary>
				MAJOR        = 0x40000000,
				MODERATE     = 0x20000000,
				/// <summary>
				/// This mask spans the two bits 0x10000000 and 0x08000000 together, which makes it
				/// 0x18000000.
				/// </summary>
				MINOR_MASK   = 0x10000000 | 0x08000000,
				VI_MASK      = 0x06000000,
				LOWER_FLAG   = 0x01000000,
				// ignore
				IGNORE       = 0x80000000,
			};

	#endregion

			/// <summary>
			/// Keeps the echo filter taken from Core in Startup, so Shutdown removes EF_EchoServer
			/// from the same object it was added to.
			/// </summary>
			public Decal.Interop.Filters.EchoFilter2 EF;

			/// <summary>
			/// The folder of the plug-in's assembly, ending with the directory separator.
			/// </summary>
			public string Path { get { return System.IO.Path.GetDirectoryName(GetType().Assembly.Location) + System.IO.Path.DirectorySeparatorChar; } }

			/// <summary>
			/// The whole sequence runs inside one try. If any step throws, the error is logged and
			/// every later step is skipped, so the controls, handlers or echo subscription after
			/// the failing step stay unset.
			/// </summary>
			protected override void Startup()
			{
				try
				{
					// Both tables have to exist before LoadColorDefaults clears ColorTable, and
					// before any handler looks up palette or model ids.
					ColorTable = new System.Collections.Hashtable();
					ModelTable = new System.Collections.Hashtable();
					// The insert and the release shift touch one entry beyond xKnownItems, which
					// may itself reach MAX_ITEMS + 1.
					KnownItemArray = new COLOR_INFO[MAX_ITEMS + 2];
					// Default line ending for chat and file output. btnInv_Accepted switches it to
					// "\r\n" only for the time it builds clipboard text.
					sEOL = "\n";
					// The defaults are loaded first so that dcs.xml can override them.
					// LoadXmlColors replaces an existing id instead of adding a duplicate, so the
					// file's entry for an id wins over the built-in one.
					LoadColorDefaults();
					// SAVE and DOWNLOAD write dcs.xml, and only files carry model mappings.
					if (File.Exists(Path + "dcs.xml")) Command_LoadColors("dcs");
					// InitControls runs after the tables are loaded. It selects the default output
					// format and greys out the swatch buttons before any selection event can
					// repaint them.
					InitControls();
					initCharStats();
					initChatEvents();
					initWorldFilter();
					EF = Core.EchoFilter;
					// Subscribed last, once the tables, the array and the controls exist. Every
					// echo message can reach Echo_CreateObject, and that method writes into all of
					// them.
					EF.EchoServer += new Decal.Interop.Filters.EchoServerEventHandler(EF_EchoServer);
				}
				catch (Exception ex) { errorLogging.LogError(errorLogFile, ex); }
			}

			/// <summary>
			/// Undoes the subscriptions made in Startup. A fresh delegate for the same target and
			/// method compares equal to the one that was added, so each -= removes it. If one step
			/// throws, the steps after it are not run.
			/// </summary>
			protected override void Shutdown()
			{
				try
				{
					destroyChatEvents();
					destroyWorldFilter();
					destroyCharStats();
					EF.EchoServer -= new Decal.Interop.Filters.EchoServerEventHandler(EF_EchoServer);
				}
				catch (Exception ex) { errorLogging.LogError(errorLogFile, ex); }
			}

			private void initWorldFilter()
			{
				// Two world events keep the known list and the identification queue in step:
				// releases shrink the list, and changes deliver identification data.
				Core.WorldFilter.ReleaseObject += new System.EventHandler<ReleaseObjectEventArgs>(WorldFilter_ReleaseObject);
				Core.WorldFilter.ChangeObject += new System.EventHandler<ChangeObjectEventArgs>(WorldFilter_ChangeObject);
			}

			/// <summary>
			/// Completes the deferred print that xItemSelected sets up when an item has no
			/// identification data yet. Only an IdentReceived change for the one queued GUID prints
			/// anything, and only while that GUID is still in the known list.
			/// </summary>
			private void WorldFilter_ChangeObject(object sender, ChangeObjectEventArgs e)
			{
				try
				{
					if (e.Change == WorldChangeType.IdentReceived && e.Changed.Id == xQueuedGUID)
					{
						for (int x = 0; x < xKnownItems; x++)
						{
							if (xQueuedGUID == KnownItemArray[x].guid)
							{
								// Format 0 is the plain text layout from GetTextString, whatever
								// is selected in chFormat.
								System.String sDisplay = GetInfoString(e.Changed, 0);
								WriteToChat("DCS: " + sDisplay);
								// Clearing the queue makes the print happen once per request, so
								// later identification events for the same item stay silent until
								// it is selected again.
								xQueuedGUID = 0;
								break;
							}
						}
					}
				}
				catch (Exception ex) { errorLogging.LogError(errorLogFile, ex); }
			}

			/// <summary>
			/// Removes the released object from the known list while keeping the sort order, by
			/// shifting every later entry one place down. With guids A, B, C and B released, index
			/// 1 takes C, the count drops to 2 and the list reads A, C. Only the first match is
			/// removed, and Echo_CreateObject never adds a GUID twice.
			/// </summary>
			private void WorldFilter_ReleaseObject(object sender, ReleaseObjectEventArgs e)
			{
				try
				{
					bool bShift = false;
					for (int x = 0; x < xKnownItems; x++)
					{
						// Once the match has been found, each later slot copies its right-hand
						// neighbour. Because the count has already been lowered, the last read is
						// the old final entry, and that entry's former slot is left with a stale
						// copy past the count.
						if (bShift) KnownItemArray[x] = KnownItemArray[x + 1];
						else if (KnownItemArray[x].guid == e.Released.Id)
						{
							KnownItemArray[x] = KnownItemArray[x + 1];
							bShift = true;
							xKnownItems--;
						}
					}
				}
				catch (Exception ex) { errorLogging.LogError(errorLogFile, ex); }
			}

			private void destroyWorldFilter()
			{
				Core.WorldFilter.ReleaseObject -= new System.EventHandler<ReleaseObjectEventArgs>(WorldFilter_ReleaseObject);
				Core.WorldFilter.ChangeObject -= new System.EventHandler<ChangeObjectEventArgs>(WorldFilter_ChangeObject);
			}

			/// <summary>
			/// Bound by name to the controls of the embedded view. The four color buttons and
			/// statics show the item's color slots 0 to 3, and the hold buttons sit beside them.
			/// </summary>
			[ControlReference("btnColor1")] private PushButtonWrapper btnColor1;
			[ControlReference("btnColor2")] private PushButtonWrapper btnColor2;
			[ControlReference("btnColor3")] private PushButtonWrapper btnColor3;
			[ControlReference("btnColor4")] private PushButtonWrapper btnColor4;
			[ControlReference("btnHold1")] private PushButtonWrapper btnHold1;
			[ControlReference("btnHold2")] private PushButtonWrapper btnHold2;
			[ControlReference("btnHold3")] private PushButtonWrapper btnHold3;
			[ControlReference("btnHold4")] private PushButtonWrapper btnHold4;
			[ControlReference("btnText")] private PushButtonWrapper btnText;
			[ControlReference("btnScan")] private PushButtonWrapper btnScan;
			[ControlReference("btnInv")] private PushButtonWrapper btnInv;
			[ControlReference("btnFile")] private PushButtonWrapper btnFile;
			[ControlReference("stColor1")] private StaticWrapper stColor1;
			[ControlReference("stColor2")] private StaticWrapper stColor2;
			[ControlReference("stColor3")] private StaticWrapper stColor3;
			[ControlReference("stColor4")] private StaticWrapper stColor4;
			[ControlReference("stItem")] private StaticWrapper stItem;
			[ControlReference("cbText")] private CheckBoxWrapper cbText;
			[ControlReference("cbAll")] private CheckBoxWrapper cbAll;
			[ControlReference("chFormat")] private ChoiceWrapper chFormat;

			/// <summary>
			/// Each of the four color buttons passes its slot index, 0 to 3, to ListColorMatches,
			/// which replaces that index with the selected item's palette id in the slot.
			/// </summary>
			[ControlEvent("btnColor1", "Click")]
			private void btnColor1_Accepted(object sender, ControlEventArgs args) 
			{
				ListColorMatches (0);
			}
			[ControlEvent("btnColor2", "Click")]
			private void btnColor2_Accepted(object sender, ControlEventArgs args) 
			{
				ListColorMatches (1);
			}
			[ControlEvent("btnColor3", "Click")]
			private void btnColor3_Accepted(object sender, ControlEventArgs args) 
			{
				ListColorMatches (2);
			}
			[ControlEvent("btnColor4", "Click")]
			private void btnColor4_Accepted(object sender, ControlEventArgs args) 
			{
				ListColorMatches (3);
			}

			[ControlEvent("btnHold1", "Click")]
			private void btnHold1_Accepted(object sender, ControlEventArgs args) 
			{
				// The text "Hold" marks an unheld button. Clicking it copies btnColor1's current
				// face color and clears the text, so the swatch keeps that color after later
				// selections repaint btnColor1. The next click sets the button back to grey and
				// "Hold".
				if (btnHold1.Text == "Hold")
				{
					btnHold1.FaceColor = btnColor1.FaceColor;
					btnHold1.Text = "";
				}
				else
				{
					btnHold1.FaceColor = ColorTranslator.FromHtml("#555555");
					btnHold1.Text = "Hold";
				}
			}
			[ControlEvent("btnHold2", "Click")]
			private void btnHold2_Accepted(object sender, ControlEventArgs args) 
			{
				if (btnHold2.Text == "Hold")
				{
					btnHold2.FaceColor = btnColor2.FaceColor;
					btnHold2.Text = "";
				}
				else
				{
					btnHold2.FaceColor = ColorTranslator.FromHtml("#555555");
					btnHold2.Text = "Hold";
				}
			}
			[ControlEvent("btnHold3", "Click")]
			private void btnHold3_Accepted(object sender, ControlEventArgs args) 
			{
				if (btnHold3.Text == "Hold")
				{
					btnHold3.FaceColor = btnColor3.FaceColor;
					btnHold3.Text = "";
				}
				else
				{
					btnHold3.FaceColor = ColorTranslator.FromHtml("#555555");
					btnHold3.Text = "Hold";
				}
			}
			[ControlEvent("btnHold4", "Click")]
			private void btnHold4_Accepted(object sender, ControlEventArgs args) 
			{
				if (btnHold4.Text == "Hold")
				{
					btnHold4.FaceColor = btnColor4.FaceColor;
					btnHold4.Text = "";
				}
				else
				{
					btnHold4.FaceColor = ColorTranslator.FromHtml("#555555");
					btnHold4.Text = "Hold";
				}
			}

			[ControlEvent("btnText", "Click")]
			private void btnText_Accepted(object sender, ControlEventArgs args)
			{
				// Handles the object that is currently selected in the game, looked up through the
				// world filter.
				int CurrentSelect = Host.Actions.CurrentSelection;
				WorldObject pObject = Core.WorldFilter[CurrentSelect];
				// These four classes are treated as holders. For them the known list is scanned
				// for contents, and for anything else the selection itself is printed.
				if (pObject.ObjectClass == ObjectClass.Corpse ||
					pObject.ObjectClass == ObjectClass.Container ||
					pObject.ObjectClass == ObjectClass.Foci ||
					pObject.ObjectClass == ObjectClass.Pack)
				{
					// Only items in the known list are printed, so anything that Echo_CreateObject
					// rejected or never saw is missing from the output.
					for (int i = 0; i < xKnownItems; i++)
					{
						try
						{
							// pObject is reused for each listed item. A lookup that throws is
							// logged and the scan goes on with the next entry.
							pObject = Core.WorldFilter[KnownItemArray[i].guid];
							// Items whose Container is the selection are printed. When the
							// selection is the stored player GUID, every known item with a
							// non-zero container is printed instead.
							if (pObject.Container == CurrentSelect)
							{
								string Display = GetInfoString(pObject, chFormat.Selected);
								WriteToChat(Display);
							}
							else if (pObject.Container != 0 && 
								CurrentSelect == xPlayerGUID)
							{
								string Display = GetInfoString(pObject, chFormat.Selected);
								WriteToChat(Display);
							}
						}
						catch (Exception ex) 
						{ 
							errorLogging.LogError(errorLogFile, ex);
						}
					}
				}
				else
				{
					// A single object is printed in the format chosen in chFormat. Only a
					// non-empty result reaches chat, so an unknown item in format 1, 2 or 3, which
					// yields "", prints nothing.
					string Display = GetInfoString(pObject, chFormat.Selected);
					if (Display != "" && Display != null && 
						Display != System.String.Empty)
						WriteToChat("DCS: " + Display);
				}
			}

			[ControlEvent("btnInv", "Click")]
			private void btnInv_Accepted(object sender, ControlEventArgs args)
			{
				// The format builders read the shared sEOL field, so switching it here gives the
				// clipboard text Windows line breaks. It is set back to "\n" when this handler
				// ends, also when it throws.
				sEOL = "\r\n";
				try
				{
					int CurrentSelect = Host.Actions.CurrentSelection;
					WorldObject pObject = Core.WorldFilter[CurrentSelect];
					string Display = "";
					int copied = 0;
					// Uses the same holder test and the same content rules as btnText_Accepted,
					// but collects the text into one string instead of printing it.
					if (pObject.ObjectClass == ObjectClass.Corpse ||
						pObject.ObjectClass == ObjectClass.Container ||
						pObject.ObjectClass == ObjectClass.Foci ||
						pObject.ObjectClass == ObjectClass.Pack)
					{
						for (int i = 0; i < xKnownItems; i++)
						{
							try
							{
								WorldObject wobj = Core.WorldFilter[KnownItemArray[i].guid];
								if (wobj.Container == CurrentSelect)
								{
									copied++;
									// Each item's text is followed by sEOL, which is "\r\n" at
									// this point, and the trade and HTML builders also use it
									// between their own sections.
									Display += GetInfoString(wobj, chFormat.Selected);
									Display += sEOL;
								}
								else if (wobj.Container != 0 && 
									CurrentSelect == xPlayerGUID)
								{
									copied++;
									Display += GetInfoString(wobj, chFormat.Selected);
									Display += sEOL;
								}
							}
							catch (Exception ex) 
							{ 
								errorLogging.LogError(errorLogFile, ex);
							}
						}
						// The clipboard is left untouched when no known item matched, and a
						// message is shown instead.
						if (copied == 0)
							WriteToChat("DCS: No items found to copy");
						else
						{
							// Passing true asks Windows Forms to keep the data on the clipboard
							// after the plug-in's process exits.
							Clipboard.SetDataObject(Display, true);
							WriteToChat("DCS: " + copied.ToString() + " item(s) copied");
						}
					}
					else
					{
						// For a non-holder selection the text is copied even when it is empty, and
						// the chat line still reports the object's name.
						Display = GetInfoString(pObject, chFormat.Selected);
						Clipboard.SetDataObject(Display, true);
						WriteToChat("DCS: " + pObject.Name + " copied");
					}
				}
				finally
				{
					sEOL = "\n";
				}
			}

			[ControlEvent("btnFile", "Click")]
			private void btnFile_Accepted(object sender, ControlEventArgs args)
			{
				// The stamp is the two-digit year, month and day, so every use on the same day
				// appends to one file for each format.
				string tStamp = System.DateTime.Today.ToString("yyMMdd");
				string sExtension;
				// The extension follows chFormat: 2 gives .vn, 3 gives .html, and 0, 1 or any
				// other value gives .txt.
				switch (chFormat.Selected)
				{
					default: sExtension = ".txt";	break;
					case 2:	 sExtension = ".vn";		break;
					case 3:	 sExtension = ".html";	break;
				}
				string path = Path + @"dcs_" + tStamp + sExtension;
				// Opened in append mode, so the file is created the first time and extended on
				// later clicks. The finally block below closes it whether or not writing throws.
				StreamWriter SW = new StreamWriter(path, true);
				try
				{
					int CurrentSelect = Host.Actions.CurrentSelection;
					WorldObject pObject = Core.WorldFilter[CurrentSelect];
					if (pObject.ObjectClass == ObjectClass.Corpse ||
						pObject.ObjectClass == ObjectClass.Container ||
						pObject.ObjectClass == ObjectClass.Foci ||
						pObject.ObjectClass == ObjectClass.Pack)
					{
						int copied = 0;
						for (int i = 0; i < xKnownItems; i++)
						{
							try
							{
								WorldObject wobj = Core.WorldFilter[KnownItemArray[i].guid];
								if (wobj.Container == CurrentSelect)
								{
									copied++;
									WriteToChat("Writing to file " + path);
									string Display = GetInfoString(wobj, chFormat.Selected);
									// Each item is written after an extra "\n", so entries are
									// separated by a blank line in the file.
									SW.WriteLine("\n" + Display);
								}
								else if (wobj.Container != 0 && 
									CurrentSelect == xPlayerGUID)
								{
									copied++;
									string Display = GetInfoString(wobj, chFormat.Selected);
									WriteToChat("Writing to file " + path);
									SW.WriteLine("\n" + Display);
								}
							}
							catch (Exception ex) 
							{ 
								errorLogging.LogError(errorLogFile, ex);
							}
						}
						if (copied == 0)
							WriteToChat("DCS: No items found to select to paste");
						else
						{
							string Display =
								"DCS: "
								+ copied.ToString()
								+ " items appended to \""
								+ path + "\"";
							WriteToChat(Display);
						}
					}
					else
					{
						// A single object is echoed to chat and written only when its text is
						// non-empty. The append message is shown either way.
						string Display = GetInfoString(pObject, chFormat.Selected);
						if (Display != "" && Display != null && 
							Display != System.String.Empty)
						{
							WriteToChat(Display);
							SW.WriteLine(Display);
						}
						WriteToChat("DCS: " + pObject.Name
							+ " appended to \"" + path + "\"");
					}
					// A trailing empty line closes each batch, so separate clicks stay apart in
					// the file.
					SW.WriteLine(System.String.Empty);
					SW.Flush();
				}
				finally
				{
					SW.Close();
				}
			}

			[ControlEvent("btnScan", "Click")]
			private void btnScan_Accepted(object sender, ControlEventArgs args)
			{
				// Counts only the identification requests sent by this click, not the items that
				// already had data.
				int queued = 0;
				WorldObject wobj;
				// ensure the known item list is up to date
				bool buggy = false;
				// Every known item without identification data gets a request. A lookup that
				// returns null is skipped, and one that throws marks the list as holding items
				// that are gone.
				for (int i = 0; i < xKnownItems; i++)
				{
					try
					{
						wobj = Core.WorldFilter[KnownItemArray[i].guid];
						if (wobj != null)
						{
							if (!wobj.HasIdData)
							{
								queued++;
								Host.Actions.RequestId(wobj.Id);
							}
                        }
					}
					catch 
					{ 
						buggy = true; 
					}
				}
				// Compaction happens after the loop, so the total in the message below is the
				// count left after stale entries were dropped.
				if (buggy) CheckKnown();
				// When nothing was queued, every remaining item already has identification data
				// and only the total is reported.
				if (queued > 0)
				{
					// The estimate assumes two identifications a second. 30 queued gives "15
					// seconds", and the "d2" format pads 10 queued to "05 seconds". The minutes
					// part is shown only from 120 queued, and the seconds are what is left after the
					// whole minutes, so 200 queued gives "1 minutes 40 seconds".
					WriteToChat("DCS: "
						+ queued.ToString()
						+ " of "
						+ xKnownItems.ToString()
						+ " queued for identification, expected completetion time is: "
						+ (queued >= 120 ? (queued / 120).ToString() + " minutes " : "")
						+ (queued % 120 / 2).ToString("d2") + " seconds");
				}
				else
					WriteToChat("DCS: All " + xKnownItems.ToString() + " items identified");
			}

			[ControlEvent("cbAll", "Change")]
			private void cbAll_Change(object sender, ControlEventArgs args)
			{
				// Checking the box runs one full scan straight away, and while it stays checked
				// Echo_CreateObject requests identification for each new item as it is recorded.
				// Unchecking it does nothing here.
				if (cbAll.Checked == true) btnScan_Accepted(sender, args);
			}

			private void InitControls()
			{
				try
				{
					// Format 1 is the trade layout without codes, as mapped in GetInfoString.
					chFormat.Selected = 1;
					btnHold1.FaceColor = Color.DarkGray;
					btnHold2.FaceColor = Color.DarkGray;
					btnHold3.FaceColor = Color.DarkGray;
					btnHold4.FaceColor = Color.DarkGray;
					btnColor1.FaceColor = Color.DarkGray;
					btnColor2.FaceColor = Color.DarkGray;
					btnColor3.FaceColor = Color.DarkGray;
					btnColor4.FaceColor = Color.DarkGray;
				}
				catch (Exception ex) { errorLogging.LogError(errorLogFile, ex); }
			}
	#region character stats
			private void initCharStats()
			{
			}

			private void destroyCharStats()
			{
			}

			private void CharacterFilter_ActionComplete(object sender, EventArgs e) { }
			private void CharacterFilter_SpellCast(object sender, SpellCastEventArgs e)
			{
			}
			private void CharacterFilter_ChangeEnchantments(object sender, ChangeEnchantmentsEventArgs e)
			{
			}
			private void CharacterFilter_ChangeFellowship(object sender, ChangeFellowshipEventArgs e)
			{
			}
			private void CharacterFilter_ChangePlayer(object sender, ChangePlayerEventArgs e)
			{
			}
			private void CharacterFilter_ChangePortalMode(object sender, ChangePortalModeEventArgs e)
			{
			}
			private void CharacterFilter_ChangeSettings(object sender, SettingsEventArgs e)
			{
			}
			private void CharacterFilter_ChangeShortcut(object sender, ChangeShortcutEventArgs e)
			{
			}
			private void CharacterFilter_ChangeSpellbar(object sender, ChangeSpellbarEventArgs e)
			{
			}
			private void CharacterFilter_ChangeVital(object sender, ChangeVitalEventArgs e)
			{
			}
			private void CharacterFilter_ChangeExperience(object sender, ChangeExperienceEventArgs e)
			{
			}
			private void CharacterFilter_Death(object sender, DeathEventArgs e)
			{
			}
			private void CharacterFilter_Login(object sender, LoginEventArgs e)
			{
			}
			private void CharacterFilter_LoginComplete(object sender, EventArgs e)
			{
			}
			private void CharacterFilter_Logoff(object sender, LogoffEventArgs e)
			{
			}
			private void CharacterFilter_SpellbookChange(object sender, SpellbookEventArgs e)
			{
			}
			private void CharacterFilter_StatusMessage(object sender, StatusMessageEventArgs e)
			{
			}
	#endregion
	#region Chat Events
			private void initChatEvents()
			{
				// A single handler sees all typed command lines, and it decides for each one
				// whether to consume it.
				Core.CommandLineText +=
					new EventHandler<ChatParserInterceptEventArgs>(Core_CommandLineText);
			}
			private void Core_CommandLineText(object sender, ChatParserInterceptEventArgs e)
			{
				try
				{
					string cmd;
					if (e.Text.Length >= 5)
					{
						string parm = "";
						// Only the first five characters are upper-cased for the prefix test, so
						// the trailing space is part of the match and "@dcsx" does not match.
						cmd  = e.Text.Substring(0, 5).ToUpper();
						if (cmd == "@DCS " || cmd == "/DCS ")
						{
							cmd = e.Text.Substring(5).Trim();
							// Without a space the whole rest is the verb and parm is empty. A bare
							// "@dcs " with only a trailing space arrives here with an empty verb
							// and is reported as unknown.
							int x = cmd.IndexOf(' ');
							if (x < 0)
							{ 
								x = cmd.Length;
								parm = "";
							}
							else
							{
								// parm is everything after the first space, trimmed, so a file
								// name containing spaces is kept whole.
								parm = cmd.Substring(x).Trim();
							}
							string verb = cmd.Substring(0, x).ToUpper();
							switch (verb)
							{
							case "?":
							case "HELP":
								Command_ShowHelp();
								break;

							// SAVE writes the fixed name dcs, which is the file Startup loads on
							// the next run.
							case "SAVE":
								if (Command_SaveColors("dcs"))
								WriteToChat("DCS: Colors table saved");
								break;

							// The download replaces entries by id in the live tables and then
							// saves them as dcs.xml.
							case "DOWNLOAD":
								if (Command_DownloadColors())
									WriteToChat("DCS: New color table was successfully downloaded from colors.example");
								break;

							// EXPORT and IMPORT take the file name without its extension, and
							// ".xml" is added by the command methods. An empty parm gives a file
							// named ".xml".
							case "EXPORT":
								if (Command_SaveColors(parm))
								WriteToChat("DCS: Color table successfully exported to file: \"" + parm + ".xml\"");
								break;

							case "IMPORT":
								if (Command_LoadColors(parm) == true)
								WriteToChat("DCS: Colors imported from file \"" + parm + ".xml\"");
								break;

							// An empty parm or ON, in any case, turns model capture on, OFF turns
							// it off, and anything else only prints a message. STATS below follows
							// the same rules for palette capture.
							case "DEBUG":
								if (parm.ToUpper() == "ON" || parm == "")
									bDebug = true;
								else
								if (parm.ToUpper() == "OFF")
									bDebug = false;
								else
									WriteToChat("DCS: Invalid debug setting");
								break;

							case "STATS":
								if (parm.ToUpper() == "ON" || parm == "")
									bStats = true;
								else
								if (parm.ToUpper() == "OFF")
									bStats = false;
								else
									WriteToChat("DCS: Invalid stats setting");
								break;
							
							// Echoes the verb and then the whole argument text, so a mistyped
							// command can be seen as it was parsed.
							default:
								WriteToChat("DCS: ERROR -- Unknown Command: \"" + verb + "\"");
								WriteToChat(cmd);
								break;
							}
							// Every line with the prefix is consumed, including unknown verbs, so
							// none of them is passed on as ordinary chat.
							e.Eat = true;
							return;
						}
					}
					// A line that is only "@dcs" or "/dcs", in any case and with surrounding
					// spaces, also shows the help.
					cmd = e.Text.ToUpper().Trim();
					if ((cmd == "@DCS") || (cmd == "/DCS"))
					{
						Command_ShowHelp();
						e.Eat = true;
						return;
					}
					// Every other line is explicitly left for the game to handle.
					e.Eat = false;
				}
				catch (Exception ex) { errorLogging.LogError(errorLogFile, ex); }
			}

			private void destroyChatEvents()
			{
				Core.CommandLineText -=
				   new EventHandler<ChatParserInterceptEventArgs>(Core_CommandLineText);
			}

			/// <summary>
			/// Every chat message of the plug-in goes through here. A failure to print is logged
			/// instead of being raised to the event handler that called it.
			/// </summary>
			private void WriteToChat(string message)
			{
				try
				{
					Host.Actions.AddChatText(message, MessageColor);
				}
				catch (Exception ex) { errorLogging.LogError(errorLogFile, ex); }
			}
	#endregion
    
	#region local variables
			private string xVersion { get { return "2.0.0.3"; } }
			/// <summary>
			/// Palette id, as an int key, mapped to AC_COLOR. It is filled from the embedded
			/// defaults and XML files and replaced by id on each load.
			/// </summary>
			private System.Collections.Hashtable ColorTable;
			/// <summary>
			/// Model type, as an int key, mapped to AC_MODEL, which tells which palette positions
			/// fill an item's color slots. It is filled only from files and from debug capture.
			/// </summary>
			private System.Collections.Hashtable ModelTable;
			/// <summary>
			/// Known items kept sorted by coverage high to low, then model, icon and name
			/// ascending. Only the first xKnownItems entries are valid, and slots past the count
			/// can hold stale copies.
			/// </summary>
			private COLOR_INFO[] KnownItemArray;
			/// <summary>
			/// Number of valid entries in KnownItemArray. Each insert, removal and compaction
			/// updates it together with the array.
			/// </summary>
			private int xKnownItems;
			/// <summary>
			/// Zero until the first message handled by SetPlayerGUID; after that it holds the
			/// character id and is used to recognise the player as a holder.
			/// </summary>
			private int xPlayerGUID;
			/// <summary>
			/// GUID whose identification result should be printed when it arrives. Zero means
			/// nothing is pending, and a new selection overwrites an older request.
			/// </summary>
			private int xQueuedGUID;
			/// <summary>
			/// When set, Echo_CreateObject records models it does not know into ModelTable and
			/// appends them to ModelTrap.csv.
			/// </summary>
			private bool bDebug;
			/// <summary>
			/// When set, Echo_CreateObject reads the offset and length of each palette and logs
			/// palette ids missing from ColorTable to ColorTrap.csv.
			/// </summary>
			private bool bStats;
			/// <summary>
			/// Line break used by the trade and HTML builders and by the capture file. It is
			/// normally "\n".
			/// </summary>
			private string sEOL;
			/// <summary>
			/// Every handler in this class logs its exceptions to this file in the plug-in folder.
			/// </summary>
			public string errorLogFile { get { return Path + @"errorLog.txt"; } }

			/// <summary>
			/// Dispatches server messages by type number. Messages of other types are ignored, and
			/// an exception from either branch is logged and reported in chat instead of reaching
			/// the echo filter.
			/// </summary>
			private void EF_EchoServer(IMessage2 pMsg)
			{
				try
				{
					switch (pMsg.Type)
					{
						case 0xF745:	// model
							Echo_CreateObject(pMsg);
							break;

						case 0xF7B0:
							SetPlayerGUID();
							break;
					}
				}
				catch (Exception ex)
				{
					WriteToChat("Error on xMessageProcessed");
					errorLogging.LogError(errorLogFile, ex);
				}
			}

			/// <summary>
			/// Fires when the player selects an object. For an item in the known list it fills the
			/// item name and the four color swatches, and when cbText is checked it also prints the
			/// item's text. For anything else it shows the name with grey, empty swatches.
			/// </summary>
			[BaseEvent("ItemSelected")]
			private void xItemSelected(object sender, ItemSelectedEventArgs e)
			{
				try
				{
					// The lookup comes first, so if it throws, nothing in the panel is updated and
					// the error is only logged.
					WorldObject pObject = Core.WorldFilter[e.ItemGuid];
					{
						for (int x = 0; x < xKnownItems; x++)
							if (KnownItemArray[x].guid == e.ItemGuid)
							{
								if (cbText.Checked == true)
								{
									// Without identification data the text would lack its details,
									// so the GUID is queued and printed later by
									// WorldFilter_ChangeObject. Only one request can be pending at
									// a time.
									if (!pObject.HasIdData)
									{
										// need to request id
										xQueuedGUID = e.ItemGuid;
										Host.Actions.RequestId(xQueuedGUID);
									}
									else
									{
										System.String sDisplay = GetInfoString(pObject, 0);
										WriteToChat("DCS: " + sDisplay);
									}
								}
								stItem.Text = pObject.Name;
								AC_COLOR Color;
								// A palette id of 0 in a slot means the slot is empty: its button
								// turns grey #AAAAAA and its label is blanked. Otherwise the
								// swatch uses the hex string from GetDecalColor with "#" in front,
								// and the label shows the color name.
								if (KnownItemArray[x].GetColor(0) == 0)
								{
									stColor1.Text = "";
									btnColor1.FaceColor = ColorTranslator.FromHtml("#AAAAAA");
								}
								else
								{
									Color = GetColorInfo(KnownItemArray[x].GetColor(0));
									btnColor1.FaceColor = ColorTranslator.FromHtml("#" +
										Color.GetDecalColor());
									stColor1.Text = Color.GetName();
                                }

								if (KnownItemArray[x].GetColor(1) == 0)
								{
									stColor2.Text = "";
									btnColor2.FaceColor = ColorTranslator.FromHtml("#AAAAAA");
								}
								else
								{
									Color = GetColorInfo(KnownItemArray[x].GetColor(1));
									btnColor2.FaceColor =  ColorTranslator.FromHtml("#" + 
										Color.GetDecalColor());
									stColor2.Text = Color.GetName();
								}

								if (KnownItemArray[x].GetColor(2) == 0)
								{
									stColor3.Text = "";
									btnColor3.FaceColor = ColorTranslator.FromHtml("#AAAAAA");
								}
								else
								{
									Color = GetColorInfo(KnownItemArray[x].GetColor(2));
									btnColor3.FaceColor = ColorTranslator.FromHtml("#" + 
										Color.GetDecalColor());
									stColor3.Text = Color.GetName();
								}

								if (KnownItemArray[x].GetColor(3) == 0)
								{
									stColor4.Text = "";
									btnColor4.FaceColor = ColorTranslator.FromHtml("#AAAAAA");
								}
								else
								{
									Color = GetColorInfo(KnownItemArray[x].GetColor(3));
									btnColor4.FaceColor = ColorTranslator.FromHtml("#" +
										Color.GetDecalColor());
									stColor4.Text = Color.GetName();
								}
								// Returning here skips the reset below, which applies only to
								// objects missing from the known list.
								return;
							}
					}
					btnColor1.FaceColor = ColorTranslator.FromHtml("#AAAAAA");
					btnColor2.FaceColor = ColorTranslator.FromHtml("#AAAAAA");
					btnColor3.FaceColor = ColorTranslator.FromHtml("#AAAAAA");
					btnColor4.FaceColor = ColorTranslator.FromHtml("#AAAAAA");
					stItem.Text = pObject.Name;
					stColor1.Text = "";
					stColor2.Text = "";
					stColor3.Text = "";
					stColor4.Text = "";
				}
				catch (Exception ex) { errorLogging.LogError(errorLogFile, ex); }
			}
	#endregion local variables
	#region helper functions
			private void SetPlayerGUID()
			{
				// Acts only while no id is stored, so the greeting is shown once and the first
				// character id is kept through later messages of this type.
				if (xPlayerGUID == 0)
				{
					WriteToChat("DCS: Thank you for using DCS, version: " + xVersion);
					xPlayerGUID = Core.CharacterFilter.Id;
				}
			}

			/// <summary>
			/// Turns one object-description message into a known-list entry. It skips GUIDs already
			/// known and items without category bits 0x2 or 0x4, reads the palette ids in message
			/// order, maps them to up to four color slots, and inserts the entry in sort order.
			/// sWhere names the field being read and oParm the last raw value, so the chat error
			/// shows where and with which runtime type a read failed, and the item is then not
			/// added.
			/// </summary>
			private void Echo_CreateObject(IMessage2 msg)
			{
				string sWhere = "Start";
				object oParm = null;
                try
				{
					// The GUID is read before anything else so that the duplicate check below can
					// return before any other field is parsed.
					int iGUID = (int)msg.get_Value(sWhere = "object");   // the item's guid

					// Header
					IMessageMember mHeader = msg.get_Struct(sWhere = "model");

					// skip items that are already known
					for (int known = 0; known < xKnownItems; known++)
						if (KnownItemArray[known].guid == iGUID) return;

					oParm = mHeader.get_Value(sWhere = "paletteCount");
					sWhere = "cast paletteCount";
					// Unboxing to byte throws when the message holds the count as any other type.
					// The "cast" label in sWhere tells that failure apart from a failed read.
					int     paletteCount = (byte)oParm;
					oParm = mHeader.get_Value(sWhere = "textureCount");
					sWhere = "cast textureCount";
					int     textureCount = (byte)oParm;

					// get the fields we are interested in from the struct

					IMessageIterator palettes = (IMessageIterator)mHeader.get_Struct(sWhere = "palettes");
					IMessageIterator textures = (IMessageIterator)mHeader.get_Struct(sWhere = "textures");

					// Game data
					IMessageMember mData = msg.get_Struct(sWhere = "game");
					string  name = (string)(oParm = mData.get_Value(sWhere = "name"));
					int     type = (int)(oParm = mData.get_Value(sWhere = "type"));
					int     icon = (int)(oParm = mData.get_Value(sWhere = "icon"));
					int category = (int)(oParm = mData.get_Value(sWhere = "category"));

					// An item whose category has neither bit 1 nor bit 2 set is dropped here and
					// never enters the list.
					if ((category & 0x6) == 0) return;

					// Values from the money section
					try { 
						int value = (int)(oParm = mData.get_Value(sWhere = "value")); 
					} catch { }

					// Values from equip properties
					int coverage;
					// A missing or non-int coverage1 field leaves coverage at 0. Such an item
					// sorts after every item with coverage.
					try { 
						coverage = (int)(oParm = mData.get_Value(sWhere = "coverage1")); 
					} catch { 
						coverage = 0; 
					}
					try { 
						int burden = (int)(oParm = mData.get_Value(sWhere = "burden")); 
					} catch { }

					// Palettes must be consumed in message order, one NextObjectIndex per entry,
					// so paletteIds[i] lines up with palette position i.
					int[] paletteIds = new int[paletteCount];
					for (int i = 0; i < paletteCount; i++)
					{
						// The stats branch reads all three fields of each palette entry. The other
						// branch reads only the palette id, because each entry has its own
						// iterator from NextObjectIndex.
						if (bStats == true)
						{
							sWhere = "palette iteration #" + i;

							IMessageIterator entPal = palettes.NextObjectIndex;
							int pal = entPal.get_NextInt(sWhere = "palette");
							int offset = entPal.get_NextInt(sWhere = "offset");
							int length = entPal.get_NextInt(sWhere = "length");
	
							paletteIds[i] = pal;
							// Only palette ids missing from ColorTable are reported, once for each
							// occurrence, with the palette's position i in the message.
							if (!ColorTable.Contains(paletteIds[i]))
							{
								string parms = paletteIds[i] + "," + offset + "," + length;
								Host.Actions.AddChatText(
									"DCS: Color " + parms
									+ " on " + name,
									14, 1);
								// write the array to the color table file
								// Color Table:
								// [type], [color array], [name]
								StreamWriter SW = new StreamWriter(
									Path + "ColorTrap.csv",
									true);
								// CSV row: name, type, coverage as eight hex digits after "#",
								// palette position, palette id, offset and length. A coverage of 9
								// is written as #00000009.
								SW.Write(name + "," +
									type + ",#" +
									coverage.ToString("X8") + "," +
									i + "," +
									parms +
									sEOL);
								SW.Flush();
								SW.Close();
							}
						}
						else
						{
							sWhere = "palette iteration #" + i;
							IMessageIterator entPal = palettes.NextObjectIndex;
							paletteIds[i] = entPal.get_NextInt(sWhere = "palette");
						}
					}

					UInt16 iType = (UInt16)type;
					AC_MODEL acmModel;
					COLOR_INFO cnKnownItem;
					// A known model says which palette positions feed its slots. Slot i takes
					// paletteIds[acmModel.GetColor(i)], so a position beyond paletteCount throws
					// and the item is reported and not added.
					if (ModelTable.Contains(type))
					{
						acmModel = (AC_MODEL)ModelTable[type];
						cnKnownItem = new COLOR_INFO(iGUID, name, type, icon, coverage, acmModel.Colors);
						for (int i = 0; i < acmModel.Colors; i++)
						{
							cnKnownItem.SetColor(i, paletteIds[acmModel.GetColor(i)]);
						}
					}
					else
					{
						// For an unknown model there are four slots. Slot 0 takes the first
						// palette, and each palette that differs from the one just before it fills
						// the next free slot. Palette ids 10, 10, 20, 20, 30 give slots 10, 20, 30
						// and cstring "ACE". Only the direct neighbour is compared, so 10, 20, 10
						// fills three slots.
						cnKnownItem = new COLOR_INFO(iGUID, name, type, icon, coverage, 4);
						string cstring = "";
						string tstring = ",";
						if (paletteCount > 0)
						{
							cstring = "A";
							tstring = "," + paletteIds[0];
							cnKnownItem.SetColor(0, paletteIds[0]);
							for (int iColor = 1; iColor < paletteCount; iColor++)
							{
								tstring += "," + paletteIds[iColor];
								// cstring grows by one letter per filled slot, so its length is
								// also the index of the next free slot, and it stops growing at
								// four.
								if (cstring.Length < 4 && 
									paletteIds[iColor] != paletteIds[iColor-1])
								{
									cnKnownItem.SetColor(cstring.Length, paletteIds[iColor]);
									// The letter is 'A' plus the palette position, the same letter
									// scheme that Command_SaveColors writes for model mappings.
									cstring += (char)('A' + iColor);
								}
							}
						}
						// With no palettes, cstring is empty and tstring is a single comma, so the
						// item keeps empty slots and the debug row ends after the coverage.
						if (bDebug)
						{
							// Registering the model here means later items of the same type take
							// the ModelTable branch, and a SAVE keeps the mapping in dcs.xml.
							ModelTable[type] = new AC_MODEL(iType, cstring, name);
							StreamWriter SW = new StreamWriter(
								Path + @"ModelTrap.csv",
								true);
							SW.WriteLine(type.ToString()
								+ ",\"" + name + "\",#" + coverage.ToString("X8") + tstring);
							SW.Flush();
							SW.Close();

							Host.Actions.AddChatText(
								type.ToString()
								+ ",\"" + name + "\",#" + coverage.ToString("X8") + "," + cstring
								+ tstring,
								7, 1);
						}
					}

					// Compaction runs only when the list is over the limit, and it is never
					// triggered by an unused slot alone.
					if (xKnownItems > MAX_ITEMS) CheckKnown();

					if (xKnownItems > MAX_ITEMS)
					{
						Host.Actions.AddChatText("DCS: ****ERROR*** Inventory Overflow", 10, 1);
						return;
					}

					// insert known item sorted backwards by coverage (high to low), then
					// by equipment type and then by name
					int x = xKnownItems;
					while (x > 0)
					{
						x--;

						// A higher coverage comes first, so the list runs high to low by coverage.
						if (KnownItemArray[x].coverage > coverage)
						{
							x++;
							break;
						}
						if (KnownItemArray[x].coverage == coverage)
						{

							// Within equal coverage, model, then icon and then name run low to
							// high, because a smaller existing value keeps its place before the
							// new entry.
							if (KnownItemArray[x].model < type)
							{
								x++;
								break;
							}
							if (KnownItemArray[x].model == type)
							{
								if (KnownItemArray[x].icon < icon)
								{
									x++;
									break;
								}
								if (KnownItemArray[x].icon == icon)
								{
									if (KnownItemArray[x].name.CompareTo(name) <= 0)
									{
										x++;
										break;
									}
								}
							}
						}
					}

					// Shifts the tail one place to the right, starting from the end so no entry is
					// overwritten before it is copied. This write reaches index xKnownItems.
					for (int i = xKnownItems - 1; i >= x; i--)
					{
						KnownItemArray[i + 1] = KnownItemArray[i];
					}
					KnownItemArray[x] = cnKnownItem;
					xKnownItems++;

					// With the check box on, every item recorded from here on is identified
					// without a separate scan.
					if (cbAll.Checked == true)
						Host.Actions.RequestId(iGUID);

				}
				catch (Exception ex) 
				{
					errorLogging.LogError(errorLogFile, ex);
					// Reports the last field that sWhere named and the runtime type of the last
					// raw value, or "null" if none was read yet.
					Host.Actions.AddChatText("DCS: Error on " + sWhere + "--"
						+ ex.Message
						+ "( object is " + (oParm == null ? "null" : oParm.GetType().ToString()) + ")", 7, 1);
				}
			}

	#endregion
	#region DCS methods

			/// <summary>
			/// Never returns a null entry for a missing id: 0 gives "None" and an id missing from
			/// the table gives "Unknown", and both use the grey rgb "AAAAAA". The output builders
			/// treat that rgb as having no real swatch, so a table color whose rgb is exactly
			/// AAAAAA is shown as "??" as well.
			/// </summary>
			public AC_COLOR GetColorInfo(int iColor)
			{
				AC_COLOR Color = null;
				try
				{
					if (iColor == 0)
						Color = new AC_COLOR((UInt16)iColor, "AAAAAA", "None");
					else
					if (ColorTable.Contains(iColor))
						Color = (AC_COLOR)ColorTable[iColor];
					else
						Color = new AC_COLOR((UInt16)iColor, "AAAAAA", "Unknown");
				}
				catch (Exception ex) { errorLogging.LogError(errorLogFile, ex); }
				return Color;
			}

			/// <summary>
			/// Returns "" when the lookup throws, for example if GetColorInfo returned null after a
			/// logged failure.
			/// </summary>
			public string GetColorName(int iColor)
			{
				try
				{
					return GetColorInfo(iColor).name;
				}
				catch (Exception ex) { errorLogging.LogError(errorLogFile, ex); }
				return "";
			}

			public string GetColorRgb(int iColor)
			{
				try
				{
					return GetColorInfo(iColor).rgbColor;
				}
				catch (Exception ex) { errorLogging.LogError(errorLogFile, ex); }
				return "";
			}

			/// <summary>
			/// Returns the palette id in slot iColor of the known item with this guid, or -1 when
			/// the guid is not in the list or the read throws.
			/// </summary>
			public int GetColor(int guid, int iColor)
			{
				try
				{
					for (int x = 0; x < xKnownItems; x++)
						if (KnownItemArray[x].guid == guid)
							return KnownItemArray[x].GetColor(iColor);
				}
				catch (Exception ex) 
				{ 
					errorLogging.LogError(errorLogFile, ex);
					return -1;
				}
				return -1;
			}

			/// <summary>
			/// Joins the names of the non-empty slots with "/", so slots 1080, 0 and 1144 give two
			/// names with one slash between them. When slot 0 is empty the result is "" even if
			/// later slots hold colors. An unknown guid also gives "".
			/// </summary>
			public string GetColorString(int guid)
			{
				try
				{
					string sReturn = "";
					for (int x = 0; x < xKnownItems; x++)
						if (KnownItemArray[x].guid == guid)
						{
							if (KnownItemArray[x].GetColor(0) == 0)
								return sReturn;
							sReturn = GetColorInfo(KnownItemArray[x].GetColor(0)).GetName();
							for (int i = 1; i < KnownItemArray[x].Colors; i++)
								if (KnownItemArray[x].GetColor(i) != 0)
									sReturn += "/" +
										GetColorInfo(KnownItemArray[x].GetColor(i)).GetName();
							return sReturn;
						}
				}
				catch (Exception ex) { errorLogging.LogError(errorLogFile, ex); }
				return "";
			}

			/// <summary>
			/// Format numbers follow chFormat: 0 is plain text, 1 is trade text, 2 is trade text
			/// with forum codes, and 3 is HTML. Any other value falls through to plain text.
			/// </summary>
			public string GetInfoString(WorldObject pObject, int form)
			{
				try
				{
					switch (form)
					{
					default: 
					case 0:	return GetTextString(pObject);
					case 1:	return GetTradeString(pObject, false);
					case 2:	return GetTradeString(pObject, true);
					case 3: return GetHtmlString(pObject);
					}
				}
				catch (Exception ex) { errorLogging.LogError(errorLogFile, ex); }
				return "";
			}

			/// <summary>
			/// Builds the trade layout only for an object in the known list, so an unknown object
			/// gives "". Details need identification data, and the color line appears only when
			/// slot 0 holds a color. With usecodes the name, tinks and notable spells are wrapped
			/// in bold or italic codes and colored swatches are added.
			/// </summary>
			private string GetTradeString(WorldObject pObject, bool usecodes)
			{
				try
				{
					string sReturn = "";
					Decal.Interop.SpellFilter.Spells spells =
						new Decal.Interop.SpellFilter.SpellsClass();
					string sSpell = "";
					for (int x = 0; x < xKnownItems; x++)
					{
						if (KnownItemArray[x].guid == pObject.Id)
						{
							if (usecodes) sReturn += "[b]";
							sReturn += pObject.Name;
							if (usecodes) sReturn += "[/b]";
							if (pObject.HasIdData)
							{
								// Workmanship is printed only when above zero, and the tinker
								// count only together with it.
								if (pObject.Values(LongValueKey.Workmanship) > 0)
								{
									sReturn += " w" + pObject.Values(LongValueKey.Workmanship) + " ";
									if (pObject.Values(LongValueKey.NumberTimesTinkered) > 0)
									{
										if (usecodes) sReturn += "[i]";
										sReturn += "(" + pObject.Values(LongValueKey.NumberTimesTinkered) + " Tinks)";
										if (usecodes) sReturn += "[/i]";
									}
								}
								// Wield requirement type 6 prints melee, 7 missile and 1 level.
								// Any other positive type prints its value before the raw type
								// number, so type 34 with value 300 gives "300+Skill(34) ".
								if (pObject.Values(LongValueKey.WieldReqType) > 0)
								{
									switch (pObject.Values(LongValueKey.WieldReqType))
									{
										case -1:																										
										case 0:
											break;;
										case 6:
											sReturn += "Wield Melee=" + 
												pObject.Values(LongValueKey.WieldReqValue) + "+ ";
											break;
										case 7:
											sReturn += "Wield Missile=" + 
												pObject.Values(LongValueKey.WieldReqValue) + "+ ";
											break;
										case 1:
											sReturn += "Wield Level=" + 
												pObject.Values(LongValueKey.WieldReqValue) + "+ ";
											break;
										default:
											sReturn += pObject.Values(LongValueKey.WieldReqValue) + 
												"+Skill(" +
												pObject.Values(LongValueKey.WieldReqType) + ") ";
											break;
									}
								}

								// Each protection is capped at 2 and printed with one decimal, so
								// 1.6 stays "1.6" and 2.4 prints as "2.0". The trade format
								// separates the seven values with commas, and the last one also
								// ends with a comma.
								if (pObject.Values(LongValueKey.ArmorLevel) > 0)
								{
									int armorLevel = pObject.Values(LongValueKey.ArmorLevel);
									if (usecodes) 
										sReturn += "AL=[b]" + armorLevel + "[/b] (";
									else
										sReturn += "AL=" + armorLevel + " (";
									sReturn += Math.Min(2, pObject.Values(DoubleValueKey.SlashProt_Decal, 0.0)).ToString("0.0") + ",";
									sReturn += Math.Min(2, pObject.Values(DoubleValueKey.PierceProt_Decal, 0.0)).ToString("0.0") + ",";
									sReturn += Math.Min(2, pObject.Values(DoubleValueKey.BludgeonProt_Decal, 0.0)).ToString("0.0") + ",";
									sReturn += Math.Min(2, pObject.Values(DoubleValueKey.FireProt_Decal, 0.0)).ToString("0.0") + ",";
									sReturn += Math.Min(2, pObject.Values(DoubleValueKey.ColdProt_Decal, 0.0)).ToString("0.0") + ",";
									sReturn += Math.Min(2, pObject.Values(DoubleValueKey.AcidProt_Decal, 0.0)).ToString("0.0") + ",";
									sReturn += Math.Min(2, pObject.Values(DoubleValueKey.LightningProt_Decal, 0.0)).ToString("0.0") + ",";
								}

								sReturn += pObject.Values(LongValueKey.Value) + "p ";
								sReturn += pObject.Values(LongValueKey.Burden) + "bu ";
								if (pObject.Values(StringValueKey.Inscription, "").Length > 0)
									sReturn += "inscribed ";
								// Spells start on a new line. Only names starting with Major,
								// Moderate or Minor are listed in this format, and Major names are
								// upper-cased.
								if (pObject.Values(LongValueKey.SpellCount) > 0)
								{
									sReturn += sEOL;
									for (int i = 0; i < pObject.Values(LongValueKey.SpellCount); i++)
									{
										sSpell = spells.get_SpellByID(
											pObject.Spell(i)).Name;
										if (sSpell.StartsWith("Major"))
										{
											if (usecodes) sReturn += "[b]";
											sReturn += sSpell.ToUpper();
											if (usecodes) sReturn += "[/b]";
											sReturn += ", ";
										}
										else if (sSpell.StartsWith("Moderate"))
										{
											if (usecodes) sReturn += "[b]";
											sReturn += sSpell;
											if (usecodes) sReturn += "[/b]";
											sReturn += ", ";
										}
										else if (sSpell.StartsWith("Minor"))
										{
											if (usecodes) sReturn += "[b]";
											sReturn += sSpell;
											if (usecodes) sReturn += "[/b]";
											sReturn += ", ";
										}
									}
									sReturn += "Lore=" +
										pObject.Values(LongValueKey.LoreRequirement) + "+ ";
									sReturn += "Craft=" +
										pObject.Values(LongValueKey.Spellcraft) + "+ ";
									// Heritage values 1 to 4 print a name, and any other value
									// prints nothing.
									switch (pObject.Values(LongValueKey.Heritage))
									{
									case 1: sReturn+= "Aluvian "; break;
									case 2: sReturn+= "Gharu'ndim "; break;
									case 3: sReturn+= "Sho "; break;
									case 4: sReturn+= "Viamontian "; break;
									}
									if (pObject.Values(LongValueKey.RankRequirement) > 0)
									{
										sReturn += "Rank=" +
											pObject.Values(LongValueKey.RankRequirement) + "+ ";
									}
									// Activation skill 6 prints Melee and 7 prints Missile, while
									// -1 and 0 print nothing. Any other id prints the raw id with
									// the level required.
									switch (pObject.Values(LongValueKey.ActivationReqSkillId))
									{
										case -1:																										
										case 0:
											break;;
										case 6:
											sReturn += "Melee=" + 
												pObject.Values(LongValueKey.SkillLevelReq) + "+ ";
											break;
										case 7:
											sReturn += "Missile=" + 
												pObject.Values(LongValueKey.SkillLevelReq) + "+ ";
											break;
										default:
											sReturn += "Skill(" +
												pObject.Values(LongValueKey.ActivationReqSkillId) + ") " +
												pObject.Values(LongValueKey.SkillLevelReq) + "+ ";
											break;
									}
								}
							}
							// Plain trade text ends this block with only the line break. The
							// swatches and the Colors(...) list are added only when usecodes is
							// true.
							if (KnownItemArray[x].GetColor(0) != 0)
							{
								sReturn += sEOL;
								if (usecodes)
								{
									for (int i = 0; i < KnownItemArray[x].Colors; i++)
										if (KnownItemArray[x].GetColor(i) != 0)
										{
											AC_COLOR color = GetColorInfo(KnownItemArray[x].GetColor(i));
											// A grey "AAAAAA" result has no real swatch and prints
											// "??" in its place. Each other color becomes a
											// highlighted pair of underscores with the rgb as
											// background.
											if (color.rgbColor != "AAAAAA")
											{
												sReturn += "[hl=#" + color.rgbColor + "]__[/hl]";
											}
											else
												sReturn += "??";
										}
									sReturn += "Colors(" + GetColorString(KnownItemArray[x].guid) + ") ";
								}
							}
							sReturn += sEOL;
							break;
						}
					}
					return sReturn;
				}
				catch (Exception ex) 
				{ 
					errorLogging.LogError(errorLogFile, ex);
					return "";
				}
			}

			/// <summary>
			/// Same fields and rules as the trade layout, written in HTML: protections are
			/// separated by "/", line breaks are "&lt;br&gt;" plus sEOL, and each item ends with
			/// "&lt;br&gt;&lt;br&gt;". An object not in the known list gives "".
			/// </summary>
			private string GetHtmlString(WorldObject pObject)
			{
				try
				{
					string sReturn = "";
					string sSpell  = "";
					Decal.Interop.SpellFilter.Spells spells =
						new Decal.Interop.SpellFilter.SpellsClass();
					for (int x = 0; x < xKnownItems; x++)
						if (KnownItemArray[x].guid == pObject.Id)
						{
							sReturn += "<b>" + pObject.Name + "</b>";
							if (pObject.HasIdData)
							{
								if (pObject.Values(LongValueKey.Workmanship) > 0)
								{
									sReturn += " w" + pObject.Values(LongValueKey.Workmanship) + " ";
									if (pObject.Values(LongValueKey.NumberTimesTinkered) > 0)
									{
										sReturn += "<i>(" + pObject.Values(LongValueKey.NumberTimesTinkered) + " Tinks)</i> ";
									}
								}
								if (pObject.Values(LongValueKey.WieldReqType) > 0)
								{
									switch (pObject.Values(LongValueKey.WieldReqType))
									{
										case -1:																										
										case 0:
											break;;
										case 6:
											sReturn += "Wield Melee=" + 
												pObject.Values(LongValueKey.WieldReqValue) + "+ ";
											break;
										case 7:
											sReturn += "Wield Missile=" + 
												pObject.Values(LongValueKey.WieldReqValue) + "+ ";
											break;
										case 1:
											sReturn += "Wield Level=" + 
												pObject.Values(LongValueKey.WieldReqValue) + "+ ";
											break;
										default:
											sReturn += pObject.Values(LongValueKey.WieldReqValue) + 
												"+Skill(" +
												pObject.Values(LongValueKey.WieldReqType) + ") ";
											break;
									}
								}

								if (pObject.Values(LongValueKey.ArmorLevel) > 0)
								{
									int armorLevel = pObject.Values(LongValueKey.ArmorLevel);
									sReturn += "AL=<b>" + armorLevel + "</b> (";
									sReturn += Math.Min(2, pObject.Values(DoubleValueKey.SlashProt_Decal, 0.0)).ToString("0.0") + "/";
									sReturn += Math.Min(2, pObject.Values(DoubleValueKey.PierceProt_Decal, 0.0)).ToString("0.0") + "/";
									sReturn += Math.Min(2, pObject.Values(DoubleValueKey.BludgeonProt_Decal, 0.0)).ToString("0.0") + "/";
									sReturn += Math.Min(2, pObject.Values(DoubleValueKey.FireProt_Decal, 0.0)).ToString("0.0") + "/";
									sReturn += Math.Min(2, pObject.Values(DoubleValueKey.ColdProt_Decal, 0.0)).ToString("0.0") + "/";
									sReturn += Math.Min(2, pObject.Values(DoubleValueKey.AcidProt_Decal, 0.0)).ToString("0.0") + "/";
									sReturn += Math.Min(2, pObject.Values(DoubleValueKey.LightningProt_Decal, 0.0)).ToString("0.0") + "/";
								}

								sReturn += pObject.Values(LongValueKey.Value) + "p ";
								sReturn += pObject.Values(LongValueKey.Burden) + "bu ";
								if (pObject.Values(StringValueKey.Inscription, "").Length > 0)
									sReturn += "inscribed ";
								if (pObject.Values(LongValueKey.SpellCount) > 0)
								{
									sReturn += "<br>" + sEOL;
									for (int i = 0; i < pObject.Values(LongValueKey.SpellCount); i++)
									{
										sSpell = spells.get_SpellByID(
											pObject.Spell(i)).Name;
										// All spells are listed here. Major names are bold,
										// upper-cased and starred, Moderate names are bold, names
										// starting with Minor or ending in "VI" are italic, and
										// all others are plain.
										if (sSpell.StartsWith("Major"))
										{
											sReturn += "<b>*" + sSpell.ToUpper() + "*</b>, ";
										}
										else if (sSpell.StartsWith("Moderate"))
										{
											sReturn += "<b>" + sSpell + "</b>, ";
										}
										else if (sSpell.StartsWith("Minor") || sSpell.EndsWith("VI"))
										{
											sReturn += "<i>" + sSpell + "</i>, ";
										}
										else
										{
											sReturn += sSpell + ", ";
										}
									}
									sReturn += "Lore=" +
										pObject.Values(LongValueKey.LoreRequirement) + "+ ";
									sReturn += "Craft=" +
										pObject.Values(LongValueKey.Spellcraft) + " ";
									switch (pObject.Values(LongValueKey.Heritage))
									{
									case 1: sReturn+= "Aluvian "; break;
									case 2: sReturn+= "Gharu'ndim "; break;
									case 3: sReturn+= "Sho "; break;
									case 4: sReturn+= "Viamontian "; break;
									}
									if (pObject.Values(LongValueKey.RankRequirement) > 0)
									{
										sReturn += "Rank=" +
											pObject.Values(LongValueKey.RankRequirement) + "+ ";
									}
									switch (pObject.Values(LongValueKey.ActivationReqSkillId))
									{
										case -1:																										
										case 0:
											break;;
										case 6:
											sReturn += "Melee=" + 
												pObject.Values(LongValueKey.SkillLevelReq) + "+ ";
											break;
										case 7:
											sReturn += "Missile=" + 
												pObject.Values(LongValueKey.SkillLevelReq) + "+ ";
											break;
										default:
											sReturn += "Skill(" +
												pObject.Values(LongValueKey.ActivationReqSkillId) + ") " +
												pObject.Values(LongValueKey.SkillLevelReq) + "+ ";
											break;
									}
								}
							}
							if (KnownItemArray[x].GetColor(0) != 0)
							{
								sReturn += "<br>" + sEOL;
								// Unlike the trade layout, this loop always checks four slots, and
								// it puts a space after each swatch or "??".
								for (int i = 0; i < 4; i++)
									if (KnownItemArray[x].GetColor(i) != 0)
									{
										AC_COLOR color = GetColorInfo(KnownItemArray[x].GetColor(i));
										if (color.rgbColor != "AAAAAA")
										{
											sReturn += "<span style=\"background: #" + color.rgbColor + "\">__</span>";
										}
										else
											sReturn += "??";
										sReturn += " ";
									}
								sReturn += "Colors(" + GetColorString(KnownItemArray[x].guid) + ") ";
							}
							sReturn += "<br><br>";
							break;
						}
					return sReturn;
				}
				catch (Exception ex) { errorLogging.LogError(errorLogFile, ex); }
				return "";
			}

			/// <summary>
			/// Starts from the name, so an object missing from the known list still gives its name
			/// and a space. A known item adds its details when it has identification data, then
			/// always "Colors(...)", which is empty for no colors, and " inscribed" when it has an
			/// inscription.
			/// </summary>
			private string GetTextString(WorldObject pObject)
			{
				try
				{
					string sReturn = pObject.Name + " ";
					string sSpell  = "";
					Decal.Interop.SpellFilter.Spells spells =
						new Decal.Interop.SpellFilter.SpellsClass();
					for (int x = 0; x < xKnownItems; x++)
						if (KnownItemArray[x].guid == pObject.Id)
						{
							if (pObject.HasIdData)
							{
								if (pObject.Values(LongValueKey.Workmanship) > 0)
								{
									sReturn += " w" + pObject.Values(LongValueKey.Workmanship) + " ";
									if (pObject.Values(LongValueKey.NumberTimesTinkered) > 0)
									{
										sReturn += "(" + pObject.Values(LongValueKey.NumberTimesTinkered) + " Tinks) ";
									}
								}

								if (pObject.Values(LongValueKey.WieldReqType) > 0)
								{
									switch (pObject.Values(LongValueKey.WieldReqType))
									{
										case -1:																										
										case 0:
											break;;
										case 6:
											sReturn += "Wield Melee=" + 
												pObject.Values(LongValueKey.WieldReqValue) + "+ ";
											break;
										case 7:
											sReturn += "Wield Missile=" + 
												pObject.Values(LongValueKey.WieldReqValue) + "+ ";
											break;
										case 1:
											sReturn += "Wield Level=" + 
												pObject.Values(LongValueKey.WieldReqValue) + "+ ";
											break;
										default:
											sReturn += pObject.Values(LongValueKey.WieldReqValue) + 
												"+Skill(" +
												pObject.Values(LongValueKey.WieldReqType) + ") ";
											break;
									}
								}

								if (pObject.Values(LongValueKey.ArmorLevel) > 0)
								{
									int armorLevel = pObject.Values(LongValueKey.ArmorLevel);
									sReturn += "AL=" + armorLevel + " (";
									sReturn += Math.Min(2, pObject.Values(DoubleValueKey.SlashProt_Decal, 0.0)).ToString("0.0") + "/";
									sReturn += Math.Min(2, pObject.Values(DoubleValueKey.PierceProt_Decal, 0.0)).ToString("0.0") + "/";
									sReturn += Math.Min(2, pObject.Values(DoubleValueKey.BludgeonProt_Decal, 0.0)).ToString("0.0") + "/";
									sReturn += Math.Min(2, pObject.Values(DoubleValueKey.FireProt_Decal, 0.0)).ToString("0.0") + "/";
									sReturn += Math.Min(2, pObject.Values(DoubleValueKey.ColdProt_Decal, 0.0)).ToString("0.0") + "/";
									sReturn += Math.Min(2, pObject.Values(DoubleValueKey.AcidProt_Decal, 0.0)).ToString("0.0") + "/";
									sReturn += Math.Min(2, pObject.Values(DoubleValueKey.LightningProt_Decal, 0.0)).ToString("0.0") + "/";
								}

								sReturn += pObject.Values(LongValueKey.Value) + "p ";
								sReturn += pObject.Values(LongValueKey.Burden) + "bu ";
								if (pObject.Values(LongValueKey.SpellCount) > 0)
								{
									for (int i = 0; i < pObject.Values(LongValueKey.SpellCount); i++)
									{
										sSpell = spells.get_SpellByID(
											pObject.Spell(i)).Name;
										// In plain text every spell is listed, and only Major
										// names are marked, by upper-casing them.
										if (sSpell.StartsWith("Major"))
											sReturn += sSpell.ToUpper() + ", ";
										else
											sReturn += sSpell + ", ";
									}
									sReturn += " Lore=" +
										pObject.Values(LongValueKey.LoreRequirement) + "+ ";
									sReturn += "Craft=" +
										pObject.Values(LongValueKey.Spellcraft) + " ";
									switch (pObject.Values(LongValueKey.Heritage))
									{
									case 1: sReturn+= "Aluvian "; break;
									case 2: sReturn+= "Gharu'ndim "; break;
									case 3: sReturn+= "Sho "; break;
									case 4: sReturn+= "Viamontian "; break;
									}
									if (pObject.Values(LongValueKey.RankRequirement) > 0)
									{
										sReturn += "Rank=" +
											pObject.Values(LongValueKey.RankRequirement) + "+ ";
									}
									switch (pObject.Values(LongValueKey.ActivationReqSkillId))
									{
										case -1:																										
										case 0:
											break;;
										case 6:
											sReturn += "Melee=" + 
												pObject.Values(LongValueKey.SkillLevelReq) + "+ ";
											break;
										case 7:
											sReturn += "Missile=" + 
												pObject.Values(LongValueKey.SkillLevelReq) + "+ ";
											break;
										default:
											sReturn += "Skill(" +
												pObject.Values(LongValueKey.ActivationReqSkillId) + ") " +
												pObject.Values(LongValueKey.SkillLevelReq) + "+ ";
											break;
									}
								}
							}

							sReturn += "Colors(" + GetColorString(KnownItemArray[x].guid) + ")";
							if (pObject.Values(StringValueKey.Inscription, "").Length > 0)
							{
								sReturn += " inscribed";
							}
							break;
						}
					return sReturn;
				}
				catch (Exception ex) 
				{
					errorLogging.LogError(errorLogFile, ex); 
					return "";
				}
			}

			private void Command_ShowHelp()
			{
				try
				{
					WriteToChat("DCS: Valid Commands (" + xVersion + ")");
					WriteToChat("@dcs [help]               -- Show valid DCS commands");
					WriteToChat("@dcs download             -- Download current color descriptions from colors.example");
					WriteToChat("@dcs export <filename>    -- Create a color description file");
					WriteToChat("@dcs import <filename>    -- Load color descriptions from colortable.xml file");
					WriteToChat("@dcs save                 -- Save current color table");
					WriteToChat("@dcs debug ([on] | [off]) -- Turn on/off debug messages");
					WriteToChat("@dcs stats ([on] | [off]) -- Turn on/off statistics collection");
				}
				catch (Exception ex) { errorLogging.LogError(errorLogFile, ex); }
			}

			/// <summary>
			/// Writes both tables to a fresh document in the plug-in folder and overwrites any file
			/// of that name. Palette ids 0 to 9998 and model ids 0 to 65534 are scanned in
			/// ascending order, so an id outside those ranges is not saved. Returns false after
			/// logging and telling the user, and the callers print their success line only on true.
			/// </summary>
			private bool Command_SaveColors(string filename)
			{
				try
				{
					System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
					xDoc.LoadXml("<?xml version='1.0' encoding='utf-8' ?><dcs>"
						+ "<colortable/>"
						+ "</dcs>");

					System.Xml.XmlElement xColorTable =
						(System.Xml.XmlElement)xDoc.DocumentElement.FirstChild;

					for (int i = 0; i < 9999; i++)
					{
						if (ColorTable.Contains(i))
						{
							AC_COLOR ac_Color = (AC_COLOR)ColorTable[i];
							System.Xml.XmlElement eNew = xDoc.CreateElement("ac_color");
							// Only id, rgb and name are written, the same three attributes that
							// LoadXmlColors reads back.
							eNew.SetAttribute("id", ac_Color.iPalette.ToString());
							eNew.SetAttribute("rgb", ac_Color.rgbColor);
							eNew.SetAttribute("name", ac_Color.name);
							xColorTable.AppendChild(eNew);
						}
					}

					System.Xml.XmlElement xModelTable = xDoc.CreateElement("modeltable");
					xDoc.DocumentElement.AppendChild(xModelTable);
					for (int i = 0; i < 65535; i++)
					{
						if (ModelTable.Contains(i))
						{
							AC_MODEL ac_Model = (AC_MODEL)ModelTable[i];
							System.Xml.XmlElement eNew = xDoc.CreateElement("ac_model");
							eNew.SetAttribute("id", ac_Model.iModel.ToString());
							string colors = "";
							// The model's slot mapping is stored as letters counted from 'A', one
							// for each slot.
							for (int c = ac_Model.Colors, j = 0; j < c; j++)
								colors += (char)('A' + ac_Model.GetColor(j));
							eNew.SetAttribute("color", colors);
							eNew.SetAttribute("name", ac_Model.name);
							xModelTable.AppendChild(eNew);
						}
					}
					xDoc.Save(Path + filename + @".xml");
					return true;
				}
				catch (Exception ex)
				{
					errorLogging.LogError(errorLogFile, ex);
					WriteToChat("DCS: Error saving colors to " + filename + ".xml");
					return false;
				}
			}

			/// <summary>
			/// Fetches the palette table from a fixed web address. A document with a DTD is refused
			/// by DtdProcessing.Prohibit, and a null resolver keeps external resources from being
			/// fetched. On success the loaded entries are merged into the tables and saved as
			/// dcs.xml.
			/// </summary>
			private bool Command_DownloadColors()
			{
				try
				{
					System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
					xDoc.XmlResolver = null;
					System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
					settings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
					using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(@"http://www.colors.example/files/colortable.xml", settings))
						xDoc.Load(reader);
					LoadXmlColors(xDoc);
					// Saving makes the downloaded table the one Startup loads on the next run. If
					// LoadXmlColors throws partway, the entries merged before the failure stay in
					// memory and nothing is saved.
					Command_SaveColors("dcs");
					return true;
				}
				catch (Exception ex)
				{
					errorLogging.LogError(errorLogFile, ex);
					WriteToChat("DCS: Error downloading colors from www.colors.example");
					return false;
				}
			}

			/// <summary>
			/// Imports Path + filename + ".xml" with the same reader settings as the download,
			/// merging into the current tables instead of clearing them. On failure the user is
			/// told and false is returned.
			/// </summary>
			private bool Command_LoadColors(string filename)
			{
				try
				{
					System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
					xDoc.XmlResolver = null;
					System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
					settings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
					using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(Path + filename + @".xml", settings))
						xDoc.Load(reader);
					LoadXmlColors(xDoc);
					return true;
				}
				catch (Exception ex) 
				{
					errorLogging.LogError (errorLogFile, ex);
					WriteToChat("DCS: Error loading colors from " + filename + ".xml");
					return false;
				}
			}

			/// <summary>
			/// Only ColorTable is cleared, so model mappings loaded earlier are kept. A parse
			/// failure is logged here and not raised further.
			/// </summary>
			private void LoadColorDefaults()
			{
				try
				{
					ColorTable.Clear();
					System.Xml.XmlDocument xDoc = new System.Xml.XmlDocument();
					xDoc.LoadXml(m_sDefaultColors);
					LoadXmlColors(xDoc);
				}
				catch (Exception ex) { errorLogging.LogError(errorLogFile, ex); }
			}

			/// <summary>
			/// Merges colortable and modeltable sections under the root. For a repeated id the
			/// later entry replaces the earlier one. An id beyond 65535 keeps its full int key, but
			/// its object gets the id cast to UInt16, so 70000 becomes 4464. Errors are logged and
			/// rethrown, so each caller decides what to report.
			/// </summary>
			private void LoadXmlColors(System.Xml.XmlDocument xDoc)
			{
				try
				{
					System.Xml.XmlElement xchar = xDoc.DocumentElement;
					// SelectNodes("*") gives the child elements alone, so a comment or other
					// non-element node is passed over.
					foreach (System.Xml.XmlElement xColorTable in xchar.SelectNodes("*"))
					{
						if (xColorTable.Name == "colortable")
						{
							foreach (System.Xml.XmlElement xAC_Color in xColorTable.SelectNodes("*"))
							{
								if (xAC_Color.Name == "ac_color")
								{
									// A missing or non-numeric id throws int.Parse, and the catch
									// stops the load at that entry and hands the error to the
									// caller.
									int id = int.Parse(xAC_Color.GetAttribute("id"));
									string rgb = xAC_Color.GetAttribute("rgb");
									string name = xAC_Color.GetAttribute("name");
									// Removing before Add avoids the exception Hashtable.Add
									// raises for a key already present.
									if (ColorTable.ContainsKey(id))
										ColorTable.Remove(id);
									ColorTable.Add(id, new AC_COLOR((UInt16)id, rgb, name));
								}
							}
						}
						if (xColorTable.Name == "modeltable")
						{
							foreach (System.Xml.XmlElement xAC_Model in xColorTable.SelectNodes("*"))
							{
								if (xAC_Model.Name == "ac_model")
								{
									int id = int.Parse(xAC_Model.GetAttribute("id"));
									string colors = xAC_Model.GetAttribute("color");
									string name = xAC_Model.GetAttribute("name");
									if (ModelTable.ContainsKey(id))
										ModelTable.Remove(id);
									ModelTable.Add(id, new AC_MODEL((UInt16)id, colors, name));
								}
							}
						}
					}
				}
				catch (Exception ex) { errorLogging.LogError(errorLogFile, ex); throw; }
			}

			/// <summary>
			/// Receives a slot index from the color buttons and turns it into the selected item's
			/// palette id in that slot. Then it lists every known item that carries this id in any
			/// of its first four slots, counting each item once, the selected item included.
			/// </summary>
			private void ListColorMatches(int color)
			{
				try
				{
					int CurrentSelect = Host.Actions.CurrentSelection;
					int i = 0;
					for (; i < xKnownItems; i++)
					{
						if (CurrentSelect == KnownItemArray[i].guid)
						{
							// The parameter is reused, going from a slot index to a palette id. An
							// empty slot or a selection missing from the list ends the method
							// without output.
							color = KnownItemArray[i].GetColor(color);
							if (color != 0)
								break;
							else
								return;
						}
					}
					if (color == 0 || i >= xKnownItems) return;
					WriteToChat("DCS: Color Matches: ");
					i = 0;
					int j, k;
					for (j = 0; j < xKnownItems; j++)
					{
						for (k = 0; k < 4; k++)
						{
							if (KnownItemArray[j].GetColor(k) == color)
							{	
								// got one. confirm aquisition
								try
								{
									// The lookup only checks that the object is still present. If
									// it throws, the item is neither listed nor counted.
									WorldObject pObject = Core.WorldFilter[KnownItemArray[j].guid];
									WriteToChat(KnownItemArray[j].name + " "
										+ GetColorString(KnownItemArray[j].guid));
									i++;
								}
								catch // obj is gone
								{
								}
								// Leaving the slot loop after the first hit keeps an item with the
								// color in two slots from being listed twice.
								break; // try the next item
							}
						}
					}
					// i now holds the number of listed items, and the wording of the summary
					// follows that count.
					switch (i)
					{
					case 0: WriteToChat("DCS: No color matches found"); break;
					case 1: WriteToChat("DCS: One color match found"); break;
					default: WriteToChat("DCS: " + i.ToString() + " color matches found"); break;
					}
				}
				catch (Exception ex) { errorLogging.LogError(errorLogFile, ex); }
			}

			/// <summary>
			/// Compacts the known list in place and keeps its order. Entries whose world lookup
			/// throws are dropped, and each later entry moves down by the number dropped so far.
			/// With lookups ok, fail, ok, fail, ok the entries at 2 and 4 move to 1 and 2 and the
			/// count goes from 5 to 3. A lookup that returns null counts as present.
			/// </summary>
			private void CheckKnown()
			{
				try
				{
					// ensure the known item list is up to date
					int missing = 0;
					for (int i = 0; i < xKnownItems; i++)
					{
						try
						{
							WorldObject wobj = Core.WorldFilter[KnownItemArray[i].guid];
							if (missing > 0)
							{
								KnownItemArray[i - missing] = KnownItemArray[i];
							}
						}
						catch
						{
							missing++;
						}
					}
					xKnownItems -= missing;
				}
				catch (Exception ex) { errorLogging.LogError(errorLogFile, ex); }
			}
	#endregion
		}
}
