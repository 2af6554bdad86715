// Stands in for the NGUI UI kit's localization; a small replacement, not the real thing.
using System.Collections.Generic;
using UnityEngine;

// Scene singleton. Each language is a text asset of "key = value" lines, named after the language.
public class Localization : MonoBehaviour
{
	static Localization _instance;

	public TextAsset[] languages;

	string mLanguage;
	Dictionary<string, string> mDict = new Dictionary<string, string>();

	public static Localization instance
	{
		get
		{
			if (_instance == null) _instance = (Localization)FindObjectOfType(typeof(Localization));
			return _instance;
		}
	}

	void Awake ()
	{
		_instance = this;
	}

	// Until one is chosen, the first language is used. Setting a name that no asset has changes nothing.
	public string currentLanguage
	{
		get
		{
			if (mLanguage == null && languages != null && languages.Length > 0 && languages[0] != null) Load(languages[0]);
			return mLanguage;
		}
		set
		{
			if (languages == null) return;
			foreach (TextAsset ta in languages)
			{
				if (ta != null && ta.name == value)
				{
					Load(ta);
					return;
				}
			}
		}
	}

	void Load (TextAsset asset)
	{
		mDict.Clear();
		foreach (string line in asset.text.Split('\n'))
		{
			int eq = line.IndexOf('=');
			if (eq > 0) mDict[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
		}
		mLanguage = asset.name;
	}

	// The text of key in the current language, or the key itself when there is none.
	public string Get (string key)
	{
		string val;
		if (currentLanguage != null && key != null && mDict.TryGetValue(key, out val)) return val;
		return key;
	}
}
