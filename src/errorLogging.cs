namespace DCS {
using System;
using System.IO;


		public class errorLogging
		{
			/// <summary>
			/// Appends one dated line with the exception to the file.
			/// </summary>
			public static void LogError(string file, Exception ex)
			{
				File.AppendAllText(file, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + ex + Environment.NewLine);
			}
		}
}
