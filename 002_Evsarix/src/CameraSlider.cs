using UnityEngine;

/// <summary>
/// Camera slider that can be dragged (via scrollbar) either horizontally or vertically.
/// </summary>
public class CameraSlider : MonoBehaviour
{
    public UIDraggableCamera draggableCamera;
    public UIScrollBar scrollBar;    
    private float _oldValue;
    public float dragFactor = 100f;
    
    void Start ()
    {
        if (scrollBar != null) {
            scrollBar.onChange += OnChange;
            _oldValue = scrollBar.scrollValue;
        }
    }
	
    void OnChange (UIScrollBar sb)
    {
        if (draggableCamera != null) {
            float newValue = sb.scrollValue - _oldValue;
            draggableCamera.Drag(new Vector2(0f, newValue*dragFactor));
            _oldValue = sb.scrollValue;
        }        
    }
}
