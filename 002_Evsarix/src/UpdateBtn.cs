/*
 * When clicked, calls OnGoToAppStore on the shared InitController instance.
 */
using UnityEngine;

public class UpdateBtn : MonoBehaviour
{
	void OnClick ()
    {
        InitController.GetInstance().OnGoToAppStore();
	}


}
