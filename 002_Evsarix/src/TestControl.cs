/*
 * Holds a share mode on a static instance set by the latest Awake; SwitchMode toggles it.
 */
using UnityEngine;

public class TestControl : MonoBehaviour
{
    public enum SHAREFBMODE
    {
        EVSARIX,
        P31
    }

    public SHAREFBMODE mode;
    private static TestControl _instance;

	void Awake () {
        _instance = this;
	}

    public static TestControl GetInstance()
    {
        return _instance;
    }

    public void SwitchMode()
    {
        // Repeat by 2 toggles the mode: EVSARIX (0) goes to 1, and P31 (1) goes to 2, which wraps
        // to 0.
        mode = (SHAREFBMODE)Mathf.Repeat((int)mode + 1, 2f);
        Debug.Log("current mode: " + mode.ToString());
    }
}
