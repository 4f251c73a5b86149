/*
 * Toggles the in-run indicators for the two head-start power-ups and for resurrection, following
 * show and hide events from the game controller. Handlers are attached in Start and removed in
 * OnDestroy, and each one forwards its flag to the matching setter.
 */
using UnityEngine;

using CYNEVEL;

public class UIUtilsController : MonoBehaviour {

	public GameObject utilsAhead1000;
	public GameObject utilsAhead2500;
	public GameObject utilsResurrect;

	void Awake() {

	}
	
	// Use this for initialization
	void Start () {
		GameController.OnHideShowAhead1000 += OnHideShowAhead1000;
		GameController.OnHideShowAhead2500 += OnHideShowAhead2500;
		GameController.OnHideShowResurrect += OnHideShowResurrect;
	}

	void OnDestroy() {
		GameController.OnHideShowAhead1000 -= OnHideShowAhead1000;
		GameController.OnHideShowAhead2500 -= OnHideShowAhead2500;
		GameController.OnHideShowResurrect -= OnHideShowResurrect;
	}

	/// <summary>
	/// The setters are public and can also be called directly; an unassigned object is ignored
	/// rather than raising an error.
	/// </summary>
	public void ShowHideUtils1000 (bool val) {
		if (utilsAhead1000 != null) {
			utilsAhead1000.SetActive(val);
		}
	}

	public void ShowHideUtils2500 (bool val) {
		if (utilsAhead2500 != null) {
			utilsAhead2500.SetActive(val);
		}
	}

	public void ShowHideUtilsResurection (bool val) {
		if (utilsResurrect != null) {
			utilsResurrect.SetActive(val);
		}
	}

	void OnHideShowAhead1000 (bool status) {
		ShowHideUtils1000 (status);
	}

	void OnHideShowAhead2500 (bool status) {
		ShowHideUtils2500 (status);
	}

	void OnHideShowResurrect (bool status) {
		ShowHideUtilsResurection (status);
	}
}
