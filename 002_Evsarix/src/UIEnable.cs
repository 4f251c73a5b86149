/*
 * Shows or hides its GameObject from a bool property, inverted when reverse is set. It subscribes
 * in Start and unsubscribes only in OnDestroy, so it keeps listening while inactive and can
 * reactivate itself. A property missing at Start leaves the object as it is.
 */
using UnityEngine;

public class UIEnable : MonoBehaviour {
	public UIPropertyType property;
	public bool reverse;
	
	//Current Data
	private bool active;
	
	void Start() {
		init();
		addListener();
	}
	
	void OnDestroy() {
		removeListener();
	}
	
	private void addListener() {
		MenuController.OnPropertyChanged += onPropertyChanged;
	}
	
	private void removeListener() {
		MenuController.OnPropertyChanged -= onPropertyChanged;
	}
	
	private void init() {
		object val = MenuController.GetInstance().GetProperty(property);
		if(val != null) {
			active = reverse ? !(bool)val : (bool)val;
			gameObject.SetActive(active);
		}
	}
	
	private void onPropertyChanged(UIPropertyType type, object val) {
		if(type != property)
			return;
		if( !(val is bool) ) {
			Debug.LogError("value mismatch for type: " + type + ", expecting bool");
			return;
		}
		
		active = reverse ? !(bool)val : (bool)val;
		gameObject.SetActive(active);
	}
}
