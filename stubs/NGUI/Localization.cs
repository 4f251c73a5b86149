// Stands in for NGUI's Localization: languages are TextAssets of "key = value" lines; Get returns the value, or the key when missing.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInstance;

	// The loaded language is shared by every Localization, so it outlives the scene whose object loaded it.
	static string mLanguage;
	static Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	/// <summary>
	/// The language files, each named after its language (set by the host, as the inspector would).
	/// </summary>

	public TextAsset[] languages;

	/// <summary>
	/// The Localization of the scene; when the scene has none, an empty one is made on a new object.
	/// </summary>

	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = FindObjectOfType(typeof(Localization)) as Localization;
				if (mInstance == null) mInstance = new GameObject("Localization").AddComponent<Localization>();
			}
			return mInstance;
		}
	}

	void Awake ()
	{
		if (mInstance == null) mInstance = this;
	}

	/// <summary>
	/// Setting it loads the language file of that name.
	/// </summary>

	public string currentLanguage
	{
		get { return mLanguage; }
		set
		{
			if (value == mLanguage && mDictionary.Count > 0) return;

			if (languages != null)
			{
				foreach (TextAsset asset in languages)
				{
					if (asset != null && asset.name == value)
					{
						Load(asset);
						return;
					}
				}
			}
			Debug.LogWarning("Localization: no language file named " + value);
		}
	}

	static void Load (TextAsset asset)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		string text = asset.text ?? "";

		foreach (string raw in text.Split('\n'))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("//")) continue;

			int eq = line.IndexOf('=');
			if (eq <= 0) continue;

			string key = line.Substring(0, eq).Trim();
			string val = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			dict[key] = val;
		}
		mDictionary = dict;
		mLanguage = asset.name;
	}

	/// <summary>
	/// The text of the key in the current language (the first language file is loaded if none is yet), or the key itself.
	/// </summary>

	public string Get (string key)
	{
		if (mLanguage == null && languages != null && languages.Length > 0 && languages[0] != null)
			currentLanguage = languages[0].name;

		string val;
		return (key != null && mDictionary.TryGetValue(key, out val)) ? val : key;
	}
}
