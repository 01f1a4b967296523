// A stand-in of Decal, the game client's add-on host, for running the plug-in here: the world of
// objects and the panel's controls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Decal.Adapter.Wrappers
{
	public enum ObjectClass { Unknown, Player, Corpse, Container, Foci, Pack }

	public enum LongValueKey
	{
		Workmanship, NumberTimesTinkered, WieldReqType, WieldReqValue, ArmorLevel, Value, Burden,
		SpellCount, LoreRequirement, Spellcraft, Heritage, RankRequirement, ActivationReqSkillId, SkillLevelReq
	}

	public enum DoubleValueKey
	{
		SlashProt_Decal, PierceProt_Decal, BludgeonProt_Decal, FireProt_Decal, ColdProt_Decal, AcidProt_Decal, LightningProt_Decal
	}

	public enum StringValueKey { Inscription }

	public enum WorldChangeType { IdentReceived }

	/// <summary>
	/// An object of the world. Its id data reads as defaults until the server has sent it.
	/// </summary>
	public class WorldObject
	{
		internal readonly Dictionary<LongValueKey, int> Longs = new Dictionary<LongValueKey, int>();
		internal readonly Dictionary<DoubleValueKey, double> Doubles = new Dictionary<DoubleValueKey, double>();
		internal readonly Dictionary<StringValueKey, string> Strings = new Dictionary<StringValueKey, string>();
		internal readonly List<int> Spells = new List<int>();

		internal WorldObject(int id) { Id = id; Name = ""; }

		public int Id { get; private set; }
		public string Name { get; internal set; }
		public int Container { get; internal set; }
		public ObjectClass ObjectClass { get; internal set; }
		public bool HasIdData { get; internal set; }

		public int Values(LongValueKey key)
		{
			int value;
			return HasIdData && Longs.TryGetValue(key, out value) ? value : 0;
		}

		public double Values(DoubleValueKey key, double defaultValue)
		{
			double value;
			return HasIdData && Doubles.TryGetValue(key, out value) ? value : defaultValue;
		}

		public string Values(StringValueKey key, string defaultValue)
		{
			string value;
			return HasIdData && Strings.TryGetValue(key, out value) ? value : defaultValue;
		}

		public int Spell(int i) { return Spells[i]; }
	}

	public class ReleaseObjectEventArgs : EventArgs
	{
		internal ReleaseObjectEventArgs(WorldObject released) { Released = released; }
		public WorldObject Released { get; private set; }
	}

	public class ChangeObjectEventArgs : EventArgs
	{
		internal ChangeObjectEventArgs(WorldObject changed, WorldChangeType change) { Changed = changed; Change = change; }
		public WorldObject Changed { get; private set; }
		public WorldChangeType Change { get; private set; }
	}

	/// <summary>
	/// The objects the client knows, by id. An unknown id gives null.
	/// </summary>
	public class WorldFilter
	{
		private readonly Dictionary<int, WorldObject> objects = new Dictionary<int, WorldObject>();

		public event EventHandler<ReleaseObjectEventArgs> ReleaseObject;
		public event EventHandler<ChangeObjectEventArgs> ChangeObject;

		public WorldObject this[int id]
		{
			get { WorldObject o; objects.TryGetValue(id, out o); return o; }
		}

		internal void Add(WorldObject o) { objects[o.Id] = o; }

		internal void Release(int id)
		{
			WorldObject o = this[id];
			if (o == null) return;
			objects.Remove(id);
			if (ReleaseObject != null) ReleaseObject(this, new ReleaseObjectEventArgs(o));
		}

		/// <summary>
		/// The server's answer to an identification request.
		/// </summary>
		internal void Identify(int id)
		{
			WorldObject o = this[id];
			if (o == null) return;
			o.HasIdData = true;
			if (ChangeObject != null) ChangeObject(this, new ChangeObjectEventArgs(o, WorldChangeType.IdentReceived));
		}
	}

	public class ItemSelectedEventArgs : EventArgs
	{
		internal ItemSelectedEventArgs(int itemGuid) { ItemGuid = itemGuid; }
		public int ItemGuid { get; private set; }
	}

	/// <summary>
	/// A control of the plug-in's view, with the handlers hooked to its events by name. The
	/// handlers take Windows Forms' ControlEventArgs, the one the plug-in's usings name.
	/// </summary>
	public abstract class ControlWrapper
	{
		private readonly Dictionary<string, EventHandler<ControlEventArgs>> handlers = new Dictionary<string, EventHandler<ControlEventArgs>>();

		public string Name { get; internal set; }
		public string Text { get; set; }

		internal void Hook(string evt, EventHandler<ControlEventArgs> handler)
		{
			EventHandler<ControlEventArgs> old;
			handlers.TryGetValue(evt, out old);
			handlers[evt] = old + handler;
		}

		internal void Raise(string evt)
		{
			EventHandler<ControlEventArgs> handler;
			if (handlers.TryGetValue(evt, out handler)) handler(this, new ControlEventArgs(null));
		}

		internal virtual string State { get { return Name + " text=\"" + Text + "\""; } }
	}

	public class PushButtonWrapper : ControlWrapper
	{
		public Color FaceColor { get; set; }

		internal override string State
		{
			get { return base.State + " face=#" + FaceColor.R.ToString("X2") + FaceColor.G.ToString("X2") + FaceColor.B.ToString("X2"); }
		}
	}

	public class StaticWrapper : ControlWrapper { }

	public class CheckBoxWrapper : ControlWrapper
	{
		public bool Checked { get; set; }

		internal override string State { get { return base.State + " checked=" + Checked; } }
	}

	public class ChoiceWrapper : ControlWrapper
	{
		internal readonly List<string> Options = new List<string>();

		public int Selected { get; set; }

		internal override string State
		{
			get { return base.State + " selected=" + Selected + (Selected >= 0 && Selected < Options.Count ? " (" + Options[Selected] + ")" : ""); }
		}
	}

	// The event data of character events, which the plug-in's empty handlers name and nothing raises.
	public class SpellCastEventArgs : EventArgs { }
	public class ChangeEnchantmentsEventArgs : EventArgs { }
	public class ChangeFellowshipEventArgs : EventArgs { }
	public class ChangePlayerEventArgs : EventArgs { }
	public class ChangePortalModeEventArgs : EventArgs { }
	public class SettingsEventArgs : EventArgs { }
	public class ChangeShortcutEventArgs : EventArgs { }
	public class ChangeSpellbarEventArgs : EventArgs { }
	public class ChangeVitalEventArgs : EventArgs { }
	public class ChangeExperienceEventArgs : EventArgs { }
	public class DeathEventArgs : EventArgs { }
	public class LoginEventArgs : EventArgs { }
	public class LogoffEventArgs : EventArgs { }
	public class SpellbookEventArgs : EventArgs { }
	public class StatusMessageEventArgs : EventArgs { }
}
