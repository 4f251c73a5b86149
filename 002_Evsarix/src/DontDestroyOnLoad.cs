using UnityEngine;

/// <summary>
/// This class stops the game object it is attached to from getting deleted on scene loads.
/// </summary>

public class DontDestroyOnLoad : MonoBehaviour
{
    void Awake () { DontDestroyOnLoad(gameObject); }
}
