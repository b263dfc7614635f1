/*
 * Picks the device language when it is one of seven supported ones, otherwise English, and loads
 * the Resources text asset Languages/<name> as JSON into a key-to-text dictionary. GetText answers
 * lookups, returning "Not translated" for unknown keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class LanguageManager
{
	private static LanguageManager _instance;

	private string _currentLanguage;

	private Dictionary<string, string> _languageDictionary;

	private static List<SystemLanguage> _supportedLanguages = new List<SystemLanguage>()
	{
		SystemLanguage.French,
		SystemLanguage.English,
		SystemLanguage.Chinese,
		SystemLanguage.German,
		SystemLanguage.Spanish,
		SystemLanguage.Portuguese,
		SystemLanguage.Russian
	};
	private static SystemLanguage _defaultLanguage = SystemLanguage.English;

	public static LanguageManager Instance
	{
		get
		{
			return _instance ?? (_instance = new LanguageManager());
		}
	}

	private LanguageManager()
	{
		if (_supportedLanguages.Contains(Application.systemLanguage))
		{
			// SystemLanguage names map to file names, so French loads Languages/French.
			_currentLanguage = Application.systemLanguage.ToString();
		}
		else
		{
			_currentLanguage = _defaultLanguage.ToString();
		}

		TextAsset languageFile = Resources.Load("Languages/" + _currentLanguage) as TextAsset;
		JSONObject languageJson = new JSONObject (languageFile.text, -2, false, false);

		_languageDictionary = new Dictionary<string, string>();
		foreach (string key in languageJson.keys)
		{
			// A '*' in a value becomes a line break; Dictionary.Add throws if a key appears twice.
			_languageDictionary.Add(key, languageJson.GetField(key).str.Replace("*", "\n"));
		}
	}

	public string GetText(string key)
	{
		if (_languageDictionary.ContainsKey(key))
		{
			return _languageDictionary[key];
		}
		return "Not translated";
	}
}
