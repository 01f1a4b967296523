namespace DCS {
using System;


		/// <summary>
		/// One entry of the color table: the palette id, the six hex digits of its swatch and its
		/// name.
		/// </summary>
		public class AC_COLOR
		{
			public UInt16 iPalette;
			public string rgbColor;
			public string name;

			public AC_COLOR(UInt16 iPalette, string rgbColor, string name)
			{
				this.iPalette = iPalette;
				this.rgbColor = rgbColor;
				this.name = name;
			}

			public string GetName()
			{
				return name;
			}

			/// <summary>
			/// The last six hex digits, which ColorTranslator.FromHtml reads after "#".
			/// </summary>
			public string GetDecalColor()
			{
				return rgbColor.Substring(rgbColor.Length - 6);
			}
		}
}
