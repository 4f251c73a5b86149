// Stands in for Easy Save 2 (ES2): string saves kept in files under the data folder, or in PlayerPrefs
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public class ES2Settings
{
	public bool encrypt;
	public string encryptionPassword;
	public ES2.SaveLocation saveLocation = ES2.SaveLocation.File;
}

public class ES2
{
	public enum SaveLocation { File, PlayerPrefs }

	public static void Save<T>(T data, string path, ES2Settings settings)
	{
		string text = Convert.ToString(data, CultureInfo.InvariantCulture);
		if (settings.saveLocation == SaveLocation.PlayerPrefs)
		{
			PlayerPrefs.SetString(path, text);
			return;
		}
		string file = filePath(path);
		Directory.CreateDirectory(Path.GetDirectoryName(file));
		File.WriteAllText(file, text);
	}

	public static bool Exists(string path, ES2Settings settings)
	{
		if (settings.saveLocation == SaveLocation.PlayerPrefs)
		{
			return PlayerPrefs.HasKey(path);
		}
		return File.Exists(filePath(path));
	}

	public static T Load<T>(string path, ES2Settings settings)
	{
		string text = settings.saveLocation == SaveLocation.PlayerPrefs ? PlayerPrefs.GetString(path, null) : File.ReadAllText(filePath(path));
		return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
	}

	// A relative path lives in the data folder, as ES2 keeps it under the app's persistent data path.
	static string filePath(string path)
	{
		return Path.GetFullPath(Path.Combine(HeadlessEngine.DataFolder, path));
	}
}
