/*
 * Builds a lookup of AppConfig by bundleID in Awake and keeps its GameObject across scene loads.
 * GetCurrentAppConfig returns the entry for currentBundleID. Calling it before Awake fails on the
 * null instance, and an id with no config throws KeyNotFoundException.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppConfigController : MonoBehaviour
{
	private static AppConfigController _Instance;
	private Dictionary<string, AppConfig> _platformSettings = new Dictionary<string, AppConfig>();
	
	public string currentBundleID;
	public AppConfig[] appConfigs;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		for (int i=0; i<appConfigs.Length; i++)
			_platformSettings.Add(appConfigs[i].bundleID, appConfigs[i]);
		
		// The static instance is assigned only after indexing succeeds, so a duplicate bundleID
		// leaves it unset.
		_Instance = this;
	}
	
	public static AppConfig GetCurrentAppConfig()
	{
		return _Instance._platformSettings[_Instance.currentBundleID];
	}
}
