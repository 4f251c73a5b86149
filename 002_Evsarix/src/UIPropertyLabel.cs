/*
 * Builds a label's text from a base string and a list of property values, refreshing whenever one
 * of those properties changes. Start reads the current values from MenuController. Each
 * OnPropertyChanged then replaces the matching slot and rebuilds the whole text.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UILabel))]
public class UIPropertyLabel : MonoBehaviour {
	[SerializeField]
	[HideInInspector]
	private string _text = string.Empty;
	public string text {
		get {
			return _text;
		}
		// Null and empty are both stored as empty.
		set {
			if(string.IsNullOrEmpty(value)) {
				if(!string.IsNullOrEmpty(_text)) {				
					_text = string.Empty;
				}
			} else if(_text != value) {
				_text = value;
			}
		}
	}

	public bool formatEntireText;	
	public bool useLocalization;
	public string localizationKey;
	public List<UIPropertyType> parameters = new List<UIPropertyType>();
	public List<string> formats = new List<string>();
	
	private UILabel _uiLabel;
	
	//Current Data
	private List<object> _derivedParameters = new List<object>();
	private List<object> _formatParameters = new List<object>();
	
	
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
		_uiLabel = GetComponent<UILabel>();
		_formatParameters = new List<object>();
		_derivedParameters = new List<object>();
		for(int i = 0; i < parameters.Count; i ++) {
			_formatParameters.Add (null);
			_derivedParameters.Add (null);
		}
		
		
		for(int i = 0; i < parameters.Count; i ++) {
			_derivedParameters[i] = MenuController.GetInstance().GetProperty(parameters[i]);
		}
		
		setText();
	}
	
	/// <summary>
	/// Each value is formatted with the format at its index when one is given, e.g. "x{0}" with 3
	/// gives "x3"; a missing value becomes empty.
	/// </summary>
	private void setText() {
		for(int i = 0; i < parameters.Count; i ++) {
			object val = _derivedParameters[i];
			string format = i < formats.Count ? formats[i] : null;
			if(val == null)
				_formatParameters[i] = string.Empty;
			else
				_formatParameters[i] = string.IsNullOrEmpty(format) ? val.ToString() : string.Format(format, val);
		}
		string baseText = useLocalization ? Localization.instance.Get(localizationKey) : text;
		// With formatEntireText, the base is itself a format string such as "{0}/{1}"; otherwise
		// the parameter strings are appended to it in order.
		if(formatEntireText)
			_uiLabel.text = string.Format(baseText, _formatParameters.ToArray());
		else
			_uiLabel.text = baseText + string.Concat(_formatParameters.ToArray());
	}
	
	/// <summary>
	/// A property listed in several slots updates each of them, rebuilding once per slot.
	/// </summary>
	private void onPropertyChanged(UIPropertyType type, object val) {
		for(int i = 0; i < parameters.Count; i ++) {
			if(type == parameters[i]) {
				_derivedParameters[i] = val;
				setText();
			}
		}
	}	
	

	void Update () {
	
	}
}
