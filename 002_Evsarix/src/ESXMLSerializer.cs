/*
 * Saves and loads objects as XML text through ES2 storage, at paths supplied by LocalSaveConfig.
 * Every failure is logged and then swallowed. Saving returns nothing, and loading returns
 * default(T) for a missing file, a null result or an exception. Deserialize2 parses XML already
 * held in a string, and both loaders read through CreateSafeReader.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public class ESXMLSerializer
{
	public static void Serialize<T> (string fileName, T instance) {
		Debug.Log("## Save XML "+LocalSaveConfig.GetSavePath(fileName));
		
		try {				
			var ns = new XmlSerializerNamespaces ();
			// An empty prefix mapped to an empty namespace stops XmlSerializer from writing the
			// usual xsi and xsd declarations on the root.
			ns.Add(string.Empty, string.Empty);

			var serializer = new XmlSerializer(typeof(T));
			using (var sw = new StringWriter()) {
				serializer.Serialize(sw, instance, ns);

				ES2.Save(sw.ToString(), LocalSaveConfig.GetSavePath(fileName), LocalSaveConfig.ES2Config);
			}
		} catch (Exception ex) {
			Debug.LogError(ex);
		}
	}

	public static T Deserialize<T>(string fileName) {
		Debug.Log("## Load XML "+LocalSaveConfig.GetSavePath(fileName));
		
		// A missing save gives default(T) with only a warning, before any load is attempted.
		if (ES2.Exists(LocalSaveConfig.GetSavePath(fileName), LocalSaveConfig.ES2Config) == false) {
			Debug.LogWarning("Deserialize - Do not have the file: "+LocalSaveConfig.GetSavePath(fileName));
			return default(T);
		}

		try {
			string dataStr = ES2.Load<string>(LocalSaveConfig.GetSavePath(fileName), LocalSaveConfig.ES2Config);
			var serializer = new XmlSerializer(typeof(T));
			using (var sr = new StringReader(dataStr)) {
				var result = (T)serializer.Deserialize (CreateSafeReader(sr));
				if (result != null) {
					return result;
				} else {
					Debug.LogError("Cannot Deserialize");
					return default(T);
				}
			}
		} catch (Exception ex) {
			Debug.LogError(ex);
			return default(T);
		}
	}

	public static T Deserialize2<T>(string data) {
		try {
			var serializer = new XmlSerializer(typeof(T));
			using (var sr = new StringReader(data))
			{
				var result = (T)serializer.Deserialize (CreateSafeReader(sr));
				if (result != null) {
					return result;
				} else {
					Debug.LogError("Cannot Deserialize");
					return default(T);
				}
			}
		} catch (Exception ex) {
			Debug.LogError(ex);
			return default(T);
		}
	}

	private static XmlTextReader CreateSafeReader(TextReader reader) {
		var xmlReader = new XmlTextReader(reader);
		xmlReader.WhitespaceHandling = WhitespaceHandling.Significant;
		xmlReader.Normalization = true;
		// A null resolver keeps the reader from fetching external DTDs or entities that the XML
		// refers to.
		xmlReader.XmlResolver = null;
		return xmlReader;
	}
}
