// Stands in for NGUI's controls: UISlider, UIInput, UIScrollBar, UIGrid, UICamera, UIDraggableCamera, UIDragCamera and UIDraggablePanel.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";

	[SerializeField] float mValue = 1f;

	/// <summary>
	/// The value, 0 to 1. Setting it from code sends nothing.
	/// </summary>

	public float sliderValue
	{
		get { return mValue; }
		set { mValue = (value < 0f) ? 0f : (value > 1f ? 1f : value); }
	}

	/// <summary>
	/// The player drags the slider (host-facing): sets the value and sends functionName(value)
	/// to eventReceiver, or to this object when no receiver is set.
	/// </summary>

	public void Set (float value)
	{
		sliderValue = value;
		GameObject go = (eventReceiver != null) ? eventReceiver : gameObject;
		go.SendMessage(functionName, mValue, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public string caratChar = "|";
	public GameObject eventReceiver;
	public string functionName = "OnSubmit";

	[SerializeField] string mText = "";
	bool mSelected = false;

	public string text
	{
		get { return mText; }
		set
		{
			mText = (value != null) ? value : "";
			UpdateLabel();
		}
	}

	/// <summary>
	/// While selected, the label shows the text followed by caratChar and UICamera.inputHasFocus is true.
	/// </summary>

	public bool selected
	{
		get { return mSelected; }
		set
		{
			mSelected = value;
			if (value) UICamera.mInputFocus = this;
			else if (UICamera.mInputFocus == this) UICamera.mInputFocus = null;
			UpdateLabel();
		}
	}

	void UpdateLabel ()
	{
		if (label != null) label.text = mSelected ? mText + caratChar : mText;
	}

	/// <summary>
	/// The player types the text and presses enter (host-facing): the input is selected, takes the text,
	/// sends functionName (no argument) to eventReceiver, or to this object when no receiver is set, and is deselected.
	/// </summary>

	public void Submit (string text)
	{
		selected = true;
		this.text = text;
		GameObject go = (eventReceiver != null) ? eventReceiver : gameObject;
		go.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
		selected = false;
	}
}

public class UIScrollBar : MonoBehaviour
{
	public delegate void OnScrollBarChange (UIScrollBar sb);

	public OnScrollBarChange onChange;

	[SerializeField] float mScroll = 0f;

	/// <summary>
	/// The value, 0 to 1; a change raises onChange.
	/// </summary>

	public float scrollValue
	{
		get { return mScroll; }
		set
		{
			float val = (value < 0f) ? 0f : (value > 1f ? 1f : value);
			if (mScroll == val) return;
			mScroll = val;
			if (onChange != null) onChange(this);
		}
	}
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted = false;
	public bool hideInactive = true;
	public bool repositionNow = false;

	void Start () { Reposition(); }

	void Update ()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>
	/// Lays the children out in cells (sorted by name when sorted), maxPerLine to a row (or column), 0 meaning one line.
	/// </summary>

	public void Reposition ()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in transform)
		{
			if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
		}
		if (sorted) list.Sort(delegate (Transform a, Transform b) { return string.CompareOrdinal(a.name, b.name); });

		int x = 0;
		int y = 0;
		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			t.localPosition = (arrangement == Arrangement.Horizontal) ?
				new Vector3(cellWidth * x, -cellHeight * y, depth) :
				new Vector3(cellWidth * y, -cellHeight * x, depth);

			if (++x >= maxPerLine && maxPerLine > 0)
			{
				x = 0;
				++y;
			}
		}
	}
}

public class UICamera : MonoBehaviour
{
	internal static UIInput mInputFocus;

	/// <summary>
	/// True while a UIInput is selected.
	/// </summary>

	public static bool inputHasFocus { get { return mInputFocus != null; } }
}

public class UIDraggableCamera : MonoBehaviour
{
	public float momentumAmount = 35f;

	/// <summary>
	/// Moves the camera against the drag.
	/// </summary>

	public void Drag (Vector2 delta)
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(pos.x - delta.x, pos.y - delta.y, pos.z);
	}
}

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}

public class UIDraggablePanel : MonoBehaviour
{
}
