// A stand-in of Decal, the game client's add-on host, for running the plug-in here: the plug-in's
// base class and attributes, and the host that loads a plug-in and hands it the game's events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Decal.Adapter.Wrappers;
using Decal.Interop.Filters;
using Decal.Interop.Net;

namespace Decal.Adapter
{
	[AttributeUsage(AttributeTargets.Class)]
	public class WireUpBaseEventsAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class WireUpControlEventsAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class ViewAttribute : Attribute
	{
		public ViewAttribute(string resource) { Resource = resource; }
		public string Resource { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class ControlReferenceAttribute : Attribute
	{
		public ControlReferenceAttribute(string control) { Control = control; }
		public string Control { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class ControlEventAttribute : Attribute
	{
		public ControlEventAttribute(string control, string eventName) { Control = control; EventName = eventName; }
		public string Control { get; private set; }
		public string EventName { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class BaseEventAttribute : Attribute
	{
		public BaseEventAttribute(string eventName) { EventName = eventName; }
		public string EventName { get; private set; }
	}

	public class ChatParserInterceptEventArgs : EventArgs
	{
		internal ChatParserInterceptEventArgs(string text) { Text = text; }
		public string Text { get; private set; }
		public bool Eat { get; set; }
	}

	public class CharacterFilter
	{
		public int Id { get; internal set; }
	}

	public class CoreManager
	{
		internal CoreManager()
		{
			WorldFilter = new WorldFilter();
			CharacterFilter = new CharacterFilter();
			EchoFilter = new EchoFilter2();
		}

		/// <summary>
		/// Raised with each line typed into the chat bar; a handler that sets Eat keeps it from
		/// the game.
		/// </summary>
		public event EventHandler<ChatParserInterceptEventArgs> CommandLineText;

		public WorldFilter WorldFilter { get; private set; }
		public CharacterFilter CharacterFilter { get; private set; }
		public EchoFilter2 EchoFilter { get; private set; }

		internal bool Type(string line)
		{
			ChatParserInterceptEventArgs e = new ChatParserInterceptEventArgs(line);
			if (CommandLineText != null) CommandLineText(this, e);
			return e.Eat;
		}
	}

	public class PluginActions
	{
		private readonly DecalHost host;

		internal PluginActions(DecalHost host) { this.host = host; }

		public int CurrentSelection { get; internal set; }

		public void AddChatText(string text, int color) { host.Print(text); }

		public void AddChatText(string text, int color, int window) { host.Print(text); }

		/// <summary>
		/// Asks the server for the object's id data; the answer comes once the current event is
		/// handled.
		/// </summary>
		public void RequestId(int id) { host.IdRequests.Enqueue(id); }
	}

	public class PluginHost
	{
		internal PluginHost(DecalHost host) { Actions = new PluginActions(host); }
		public PluginActions Actions { get; private set; }
	}

	public abstract class PluginBase
	{
		protected CoreManager Core { get; private set; }
		protected PluginHost Host { get; private set; }

		protected abstract void Startup();
		protected abstract void Shutdown();

		internal void Start(CoreManager core, PluginHost host) { Core = core; Host = host; Startup(); }
		internal void Stop() { Shutdown(); }
	}

	/// <summary>
	/// Loads one plug-in, binds its view and handlers, and hands it what the game client sends:
	/// server messages, selections, panel input and chat. Every chat line goes to Chat and to Out.
	/// An exception that a plug-in's handler throws is printed, and the host goes on.
	/// </summary>
	public class DecalHost
	{
		public readonly CoreManager Core = new CoreManager();
		public readonly PluginHost Host;
		public readonly List<string> Chat = new List<string>();
		public readonly List<ControlWrapper> Controls = new List<ControlWrapper>();
		public PluginBase Plugin { get; private set; }
		internal readonly Queue<int> IdRequests = new Queue<int>();
		private readonly TextWriter output;
		private EventHandler<ItemSelectedEventArgs> itemSelected;

		public DecalHost(TextWriter output)
		{
			this.output = output;
			Host = new PluginHost(this);
		}

		internal void Print(string line)
		{
			Chat.Add(line);
			if (output != null) output.WriteLine(line);
		}

		public ControlWrapper Control(string name)
		{
			return Controls.Find(c => c.Name == name);
		}

		public void Load(Type pluginType)
		{
			PluginBase plugin = (PluginBase)Activator.CreateInstance(pluginType);
			ViewAttribute view = (ViewAttribute)Attribute.GetCustomAttribute(pluginType, typeof(ViewAttribute));
			XmlDocument xView = new XmlDocument();
			using (Stream s = pluginType.Assembly.GetManifestResourceStream(view.Resource))
			{
				if (s == null) throw new InvalidOperationException("no view resource " + view.Resource);
				xView.Load(s);
			}
			const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (FieldInfo field in pluginType.GetFields(all))
			{
				ControlReferenceAttribute reference = (ControlReferenceAttribute)Attribute.GetCustomAttribute(field, typeof(ControlReferenceAttribute));
				if (reference == null) continue;
				XmlElement xControl = (XmlElement)xView.SelectSingleNode("//control[@name='" + reference.Control + "']");
				if (xControl == null) throw new InvalidOperationException("the view has no control " + reference.Control);
				ControlWrapper control = (ControlWrapper)Activator.CreateInstance(field.FieldType);
				control.Name = reference.Control;
				control.Text = xControl.GetAttribute("text");
				if (control is ChoiceWrapper)
					foreach (XmlElement xOption in xControl.SelectNodes("option"))
						((ChoiceWrapper)control).Options.Add(xOption.GetAttribute("text"));
				field.SetValue(plugin, control);
				Controls.Add(control);
			}
			bool wireControls = Attribute.IsDefined(pluginType, typeof(WireUpControlEventsAttribute));
			bool wireBase = Attribute.IsDefined(pluginType, typeof(WireUpBaseEventsAttribute));
			foreach (MethodInfo method in pluginType.GetMethods(all))
			{
				ControlEventAttribute controlEvent = (ControlEventAttribute)Attribute.GetCustomAttribute(method, typeof(ControlEventAttribute));
				if (controlEvent != null && wireControls)
				{
					ControlWrapper control = Control(controlEvent.Control);
					if (control == null) throw new InvalidOperationException("no control " + controlEvent.Control + " for " + method.Name);
					control.Hook(controlEvent.EventName, (EventHandler<ControlEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<ControlEventArgs>), plugin, method));
				}
				BaseEventAttribute baseEvent = (BaseEventAttribute)Attribute.GetCustomAttribute(method, typeof(BaseEventAttribute));
				if (baseEvent != null && wireBase)
				{
					if (baseEvent.EventName != "ItemSelected") throw new InvalidOperationException("no base event " + baseEvent.EventName);
					itemSelected += (EventHandler<ItemSelectedEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<ItemSelectedEventArgs>), plugin, method);
				}
			}
			Plugin = plugin;
			Guard(() => plugin.Start(Core, Host));
		}

		public void Unload()
		{
			Guard(() => Plugin.Stop());
		}

		/// <summary>
		/// The character logs in: the world gains the player and the server sends 0xF7B0.
		/// </summary>
		public void Login(int id)
		{
			WorldObject player = new WorldObject(id);
			player.Name = "Player";
			player.ObjectClass = ObjectClass.Player;
			Core.WorldFilter.Add(player);
			Core.CharacterFilter.Id = id;
			Server(new Decal.Interop.Net.Message(0xF7B0));
		}

		internal void Create(WorldObject o, IMessage2 msg)
		{
			Core.WorldFilter.Add(o);
			Server(msg);
		}

		internal void Server(IMessage2 msg)
		{
			Guard(() => Core.EchoFilter.Receive(msg));
		}

		public void Release(int id)
		{
			Guard(() => Core.WorldFilter.Release(id));
		}

		public void Select(int id)
		{
			Host.Actions.CurrentSelection = id;
			Guard(() => { if (itemSelected != null) itemSelected(this, new ItemSelectedEventArgs(id)); });
		}

		public void Click(string control) { Raise(control, "Click"); }

		public void Check(string control, bool on)
		{
			((CheckBoxWrapper)Control(control)).Checked = on;
			Raise(control, "Change");
		}

		public void Choose(string control, int index)
		{
			((ChoiceWrapper)Control(control)).Selected = index;
			Raise(control, "Change");
		}

		private void Raise(string control, string evt)
		{
			ControlWrapper c = Control(control);
			if (c == null) Print("host: no control " + control);
			else Guard(() => c.Raise(evt));
		}

		/// <summary>
		/// A line typed into the chat bar; one that no plug-in eats is said.
		/// </summary>
		public void Type(string line)
		{
			bool eaten = false;
			Guard(() => eaten = Core.Type(line));
			if (!eaten) Print("You say, \"" + line + "\"");
		}

		/// <summary>
		/// The server answers the identification requests made so far.
		/// </summary>
		public void AnswerIdRequests()
		{
			while (IdRequests.Count > 0)
			{
				int id = IdRequests.Dequeue();
				Guard(() => Core.WorldFilter.Identify(id));
			}
		}

		public void PrintView()
		{
			foreach (ControlWrapper c in Controls) Print(c.State);
		}

		private void Guard(Action a)
		{
			try { a(); }
			catch (Exception ex) { Print("host: " + ex.GetType().Name + ": " + ex.Message); }
		}
	}
}
