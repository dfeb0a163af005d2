// Replacement for SmartLocalization's LanguageManager: the machine's language, when the game has a language
// file for it under Resources/999_Database/Language/.
using UnityEngine;

namespace SmartLocalization
{
	public class LanguageManager
	{
		static readonly LanguageManager instance = new LanguageManager();
		public static LanguageManager Instance { get { return instance; } }

		/// <summary>
		/// Gives null when no language file loads, whereas SmartLocalization returns the system
		/// language name regardless.
		/// </summary>
		public string GetSystemLanguageEnglishName()
		{
			string name = Application.systemLanguage.ToString();
			return Resources.Load("999_Database/Language/" + name) != null || Resources.Load("999_Database/Language/" + GetSupportedSystemLanguageCode()) != null ? name : null;
		}

		public string GetSupportedSystemLanguageCode()
		{
			if (Application.systemLanguage == SystemLanguage.Chinese)
				return System.Globalization.CultureInfo.CurrentUICulture.Name.Contains("Hant") || System.Globalization.CultureInfo.CurrentUICulture.Name.EndsWith("TW") ? "zh-CHT" : "zh-CHS";
			return System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
		}
	}
}
