/*
 * Copies a string property into the name of this object's UISprite, at Start and on every change.
 * A non-string value logs an error and leaves the name unchanged.
 */
using UnityEngine;

public class UIPropertySprite : MonoBehaviour {
	public UIPropertyType property;
	
	private UISprite _sprite;
	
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
		_sprite = GetComponent<UISprite>();
		object val = MenuController.GetInstance().GetProperty(property);
		if(!(val is string)) {
			Debug.LogError("Properties are not strings");
			return;
		}
		
		_sprite.name = val as string;
	}
	
	private void onPropertyChanged(UIPropertyType type, object val) {
		if(type != property)
			return;
		if( !(val is string) ) {
			Debug.LogError("value mismatch for type: " + type + ", expecting string");
			return;
		}
		_sprite.name = val as string;
		
	}
}
