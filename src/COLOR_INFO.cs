namespace DCS {
using System;


		/// <summary>
		/// A recorded item: its guid, name, model, icon and coverage, and the palette id of each
		/// color slot.
		/// </summary>
		public class COLOR_INFO
		{
			public int guid;
			public string name;
			public int model;
			public int icon;
			public int coverage;
			private int[] palettes;

			public COLOR_INFO(int guid, string name, int model, int icon, int coverage, int colors)
			{
				this.guid = guid;
				this.name = name;
				this.model = model;
				this.icon = icon;
				this.coverage = coverage;
				palettes = new int[colors];
			}

			public int Colors { get { return palettes.Length; } }

			/// <summary>
			/// A slot the item doesn't have gives 0, as an empty slot does.
			/// </summary>
			public int GetColor(int i)
			{
				return i < palettes.Length ? palettes[i] : 0;
			}

			public void SetColor(int i, int palette)
			{
				palettes[i] = palette;
			}
		}
}
