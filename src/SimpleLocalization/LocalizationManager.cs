using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Assets.SimpleLocalization
{
	/// <summary>
	/// The game's texts by key, read once from the data file Localization.json (a flat JSON object
	/// of key and English text) beside the program. Only English data exists, so every language
	/// reads the English texts.
	/// </summary>
	public static class LocalizationManager
	{
		public const string FileName = "Localization.json";
		private static Dictionary<string, string> texts;

		/// <summary>The selected language; "Hindi" switches callers to their Hindi layouts.</summary>
		public static string Language { get; set; } = "English";

		/// <summary>Full path of the data file, relative to AppContext.BaseDirectory.</summary>
		public static string FilePath
		{
			get { return Path.Combine(AppContext.BaseDirectory, FileName); }
		}

		/// <summary>Reads the data file (again); a missing file is an error of the build, not of the game.</summary>
		public static void Read()
		{
			if (!File.Exists(FilePath))
				throw new FileNotFoundException("Localization data not found", FilePath);
			texts = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath));
		}

		/// <summary>The text of a key; a key the data lacks is shown as itself.</summary>
		public static string Localize(string key)
		{
			if (texts == null)
				Read();
			string text;
			return key != null && texts.TryGetValue(key, out text) ? text : key;
		}

		/// <summary>Hindi texts are shown in a Krutidev font, whose glyph codes differ from Unicode.</summary>
		public static string getKritidevString(string text)
		{
			return Language == "Hindi" ? UnicodeToKrutidev.changeHindiGlyph(text) : text;
		}
	}
}
