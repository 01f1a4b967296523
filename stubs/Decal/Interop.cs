// A stand-in of Decal, the game client's add-on host, for running the plug-in here: the message
// trees that the echo filter hands on, the echo filter itself and the spell table.
using System;
using System.Collections.Generic;

namespace Decal.Interop.Net
{
	public interface IMessage2
	{
		int Type { get; }
		object get_Value(string name);
		IMessageMember get_Struct(string name);
	}

	public interface IMessageMember
	{
		object get_Value(string name);
		IMessageMember get_Struct(string name);
	}

	public interface IMessageIterator
	{
		IMessageIterator NextObjectIndex { get; }
		int get_NextInt(string name);
	}

	/// <summary>
	/// A message, a struct in it or an entry of its lists: named values, named structs and
	/// entries handed out in order. A name the message lacks throws, as an absent field does.
	/// </summary>
	internal class Message : IMessage2, IMessageMember, IMessageIterator
	{
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();
		private readonly Dictionary<string, Message> structs = new Dictionary<string, Message>();
		private readonly List<Message> entries = new List<Message>();
		private int next;

		public Message(int type) { Type = type; }

		public int Type { get; private set; }

		public object get_Value(string name) { return values[name]; }

		public IMessageMember get_Struct(string name) { return structs[name]; }

		public IMessageIterator NextObjectIndex { get { return entries[next++]; } }

		public int get_NextInt(string name) { return Convert.ToInt32(values[name]); }

		internal Message Set(string name, object value) { values[name] = value; return this; }

		internal Message Struct(string name) { return structs[name] = new Message(0); }

		internal Message Entry() { Message entry = new Message(0); entries.Add(entry); return entry; }
	}
}

namespace Decal.Interop.Filters
{
	public delegate void EchoServerEventHandler(Decal.Interop.Net.IMessage2 pMsg);

	/// <summary>
	/// Hands every server message to the plug-ins that listen.
	/// </summary>
	public class EchoFilter2
	{
		public event EchoServerEventHandler EchoServer;

		internal void Receive(Decal.Interop.Net.IMessage2 msg)
		{
			if (EchoServer != null) EchoServer(msg);
		}
	}
}

namespace Decal.Interop.SpellFilter
{
	public interface Spells
	{
		Spell get_SpellByID(int id);
	}

	public class Spell
	{
		internal Spell(string name) { Name = name; }

		public string Name { get; private set; }
	}

	/// <summary>
	/// The spell table, filled by the game client. An unknown id throws.
	/// </summary>
	public class SpellsClass : Spells
	{
		internal static readonly Dictionary<int, string> Table = new Dictionary<int, string>();

		public Spell get_SpellByID(int id) { return new Spell(Table[id]); }
	}
}
