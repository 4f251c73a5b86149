/*
 * Shows the remaining durability of helmet, shield and boots during a run. Start fills the three
 * labels from the stored values and subscribes to the game controller's change events. A value
 * above zero rewrites its label, zero or below hides that item's indicator, and preparing a run
 * shows all three again. Labels and objects are used without null checks, so all six must be
 * assigned.
 */
using UnityEngine;

using CYNEVEL;

public class UIUpgradeController : MonoBehaviour {
	
	public UILabel utilsHelmetLabel;
	
	public UILabel utilsShieldLabel;
	
	public UILabel utilsBootsLabel;
	
	public GameObject utilsHelmet;
	
	public GameObject utilsShield;
	
	public GameObject utilsBoots;
	
	GameDataManager gdm;
	
	void Awake() {
		gdm = GameDataManager.GetInstance ();
	}
	
	// Use this for initialization
	void Start () {
		UpdateUtilsHelmet (gdm.GetUtilsHelmet ());
		UpdateUtilsShield (gdm.GetUtilsShield ());
		UpdateUtilsBoots (gdm.GetUtilsBoots ());
		AddEventListener ();
	}

	void OnDestroy() {
		RemoveEventListener ();
	}
	
	void AddEventListener() {
		GameController.OnHealthHelmChanged += OnHealthHelmChanged;
		GameController.OnHealthShieldChanged += OnHealthShieldChanged;
		GameController.OnHealthBootsChanged += OnHealthBootsChanged;
		GameController.OnPrepareRun += OnPrepareRun;
	}
	
	void RemoveEventListener() {
		GameController.OnHealthHelmChanged -= OnHealthHelmChanged;
		GameController.OnHealthShieldChanged -= OnHealthShieldChanged;
		GameController.OnHealthBootsChanged -= OnHealthBootsChanged;
		GameController.OnPrepareRun -= OnPrepareRun;
	}
	
	void ShowHideUtilsHelmetUI(bool val) {
		utilsHelmet.SetActive (val);
	}
	
	void ShowHideUtilsShieldUI(bool val) {
		utilsShield.SetActive (val);
	}
	
	void ShowHideUtilsBootsUI(bool val) {
		utilsBoots.SetActive (val);
	}
	
	/// <summary>
	/// The float uses its default text form, so 3 shows as "3" and 2.5 as "2.5".
	/// </summary>
	public void UpdateUtilsHelmet(float val) {
		utilsHelmetLabel.text = string.Format ("{0}", val);
	}
	
	public void UpdateUtilsShield(float val) {
		utilsShieldLabel.text = string.Format ("{0}", val);
	}
	
	public void UpdateUtilsBoots(float val) {
		utilsBootsLabel.text = string.Format ("{0}", val);
	}
	
	void OnHealthHelmChanged (float val) {
		if (val > 0) {
			UpdateUtilsHelmet (val);
		}
		else {
			ShowHideUtilsHelmetUI(false);
		}
	}
	
	void OnHealthShieldChanged (float val) {
		if (val > 0) {
			UpdateUtilsShield(val);
		}
		else {
			ShowHideUtilsShieldUI(false);
		}
	}

	void OnHealthBootsChanged (float val) {
		if (val > 0) {
			UpdateUtilsBoots(val);
		}
		else {
			ShowHideUtilsBootsUI(false);
		}
	}

	/// <summary>
	/// Indicators come back with whatever label text they last had, until the next change event
	/// rewrites it.
	/// </summary>
	void OnPrepareRun() {
		ShowHideUtilsHelmetUI(true);
		ShowHideUtilsShieldUI(true);
		ShowHideUtilsBootsUI(true);
	}
}
