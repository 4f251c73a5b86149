/*
 * Sets a slider to one float property divided by another, e.g. 30 over 120 gives 0.25, and
 * recomputes when either changes.
 */
using UnityEngine;

[RequireComponent(typeof(UISlider))]
public class UIPropertySilder : MonoBehaviour {
	public UIPropertyType valueProperty;
	public UIPropertyType divisorProperty;
	
	
	//Current Data
	private float _val;
	private float _divisorVal;
	private UISlider _slider;
	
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
		_slider = GetComponent<UISlider>();
		object val = MenuController.GetInstance().GetProperty(valueProperty);
		object divisorVal = MenuController.GetInstance().GetProperty(divisorProperty);
		// If either property is missing or not a float, the slider keeps its current value.
		if(!(val is float) || !(divisorVal is float)) {
			Debug.LogError("Properties are not floats");
			return;
		}
		_val = (float)val;
		_divisorVal = (float)divisorVal;
		
		_slider.sliderValue = _val / _divisorVal;
	}
	
	private void onPropertyChanged(UIPropertyType type, object val) {
		if(type != valueProperty && type != divisorProperty)
			return;
		if( !(val is float) ) {
			Debug.LogError("value mismatch for type: " + type + ", expecting float");
			return;
		}
		
		// A key used as both value and divisor updates both fields.
		if(type == valueProperty)
			_val = (float)val;
		if(type == divisorProperty)
			_divisorVal = (float)val;
		
		_slider.sliderValue = _val / _divisorVal;
	}
	
}
