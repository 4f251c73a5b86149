using UnityEngine;

/// <summary>
/// Sets its UILabel to the text of key in the current language, and to that language's font
/// when LocalizedFontSettings names one. It localizes when it starts, unless a caller has done so
/// already, and whenever it is enabled again; callers that change key call Localize() themselves.
/// </summary>
public class UILocalizeWithFont : MonoBehaviour
{
	public string key;

	private bool started = false;
	private bool localized = false;

	void OnEnable()
	{
		if (started)
		{
			Localize();
		}
	}

	void Start()
	{
		started = true;
		if (!localized)
		{
			Localize();
		}
	}

	public void Localize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label == null || string.IsNullOrEmpty(key))
		{
			return;
		}
		Localization localization = Localization.instance;
		label.text = localization.Get(key);
		localized = true;

		UIFont font;
		string language = localization.currentLanguage;
		if (language != null && LocalizedFontSettings.Fonts.TryGetValue(language, out font) && font != null)
		{
			label.font = font;
		}
	}
}
