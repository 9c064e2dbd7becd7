namespace Assets.SimpleLocalization
{
	/// <summary>
	/// Turns Devanagari text into the glyph codes of a Krutidev font. The game has no Hindi texts
	/// or font, so there is nothing to map and a text keeps its characters.
	/// </summary>
	public static class UnicodeToKrutidev
	{
		public static string changeHindiGlyph(string text)
		{
			return text;
		}
	}
}
