namespace DCS {
using System;


		/// <summary>
		/// One entry of the model table. colors holds a letter for each color slot, 'A' plus the
		/// palette position that the slot's color is taken from.
		/// </summary>
		public class AC_MODEL
		{
			public UInt16 iModel;
			public string name;
			private string colors;

			public AC_MODEL(UInt16 iModel, string colors, string name)
			{
				this.iModel = iModel;
				this.colors = colors;
				this.name = name;
			}

			public int Colors { get { return colors.Length; } }

			public int GetColor(int i)
			{
				return colors[i] - 'A';
			}
		}
}
