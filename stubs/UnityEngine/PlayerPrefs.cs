// Stands in for UnityEngine.PlayerPrefs: int/float/string values kept in HeadlessEngine.DataFolder/playerprefs.txt, written on each change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	// File format: one entry a line, "i|f|s <TAB> key <TAB> value", with \\, \t, \n and \r escaped in key and value.
	public class PlayerPrefs
	{
		/// <summary>
		/// Values sit in one dictionary under a lock. The static constructor loads them, and each
		/// setter, DeleteAll and Save rewrite the whole file. A key read through a getter of
		/// another type gives the default.
		/// </summary>
		static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
		static readonly object s_Lock = new object();

		static PlayerPrefs()
		{
			Load();
		}

		static string FilePath { get { return Path.Combine(HeadlessEngine.DataFolder, "playerprefs.txt"); } }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static bool HasKey(string key)
		{
			lock (s_Lock)
				return s_Values.ContainsKey(key);
		}

		public static void DeleteAll()
		{
			lock (s_Lock) {
				s_Values.Clear();
				Write();
			}
		}

		public static void Save()
		{
			lock (s_Lock)
				Write();
		}

		static T Get<T>(string key, T defaultValue)
		{
			lock (s_Lock) {
				object v;
				return s_Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
			}
		}

		static void Set(string key, object value)
		{
			lock (s_Lock) {
				s_Values[key] = value;
				Write();
			}
		}

		static void Write()
		{
			var sb = new StringBuilder();
			foreach (var pair in s_Values) {
				object v = pair.Value;
				string type = v is int ? "i" : v is float ? "f" : "s";
				string text = v is float ? ((float)v).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			Directory.CreateDirectory(HeadlessEngine.DataFolder);
			File.WriteAllText(FilePath, sb.ToString());
		}

		// Reads the file of HeadlessEngine.DataFolder (none: empty).
		internal static void Load()
		{
			lock (s_Lock) {
				s_Values.Clear();
				if (!File.Exists(FilePath))
					return;
				foreach (string line in File.ReadAllText(FilePath).Split('\n')) {
					string[] parts = line.Split('\t');
					if (parts.Length != 3)
						continue;
					string key = Unescape(parts[1]), text = Unescape(parts[2]);
					if (parts[0] == "i")
						s_Values[key] = int.Parse(text, CultureInfo.InvariantCulture);
					else if (parts[0] == "f")
						s_Values[key] = float.Parse(text, CultureInfo.InvariantCulture);
					else
						s_Values[key] = text;
				}
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) {
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				} else {
					sb.Append(c);
				}
			}
			return sb.ToString();
		}
	}
}
