using UnityEngine;

namespace Assets.SimpleLocalization
{
	/// <summary>
	/// Fonts for the selected language. A scene may set englishFont and hindiFont; without them
	/// one plain font is made. Hindi uses the English font while no Hindi font is set.
	/// </summary>
	public static class Localise
	{
		public static Font englishFont;
		public static Font hindiFont;

		public static Font getEnglishFont()
		{
			if (englishFont == null)
				englishFont = new Font("English");
			return englishFont;
		}

		public static Font getFont()
		{
			if (LocalizationManager.Language == "Hindi" && hindiFont != null)
				return hindiFont;
			return getEnglishFont();
		}
	}
}
