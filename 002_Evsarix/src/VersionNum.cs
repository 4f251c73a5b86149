/*
 * Shows the configured app version, prefixed with "v", on Awake.
 */
using UnityEngine;

public class VersionNum : MonoBehaviour {
	public UILabel uiLabel_VersionNum;

	void Awake(){
		uiLabel_VersionNum.text = "v"+AppConfigController.GetCurrentAppConfig().version;
	}
}
