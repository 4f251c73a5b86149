using UnityEngine;

public class LockRotation : MonoBehaviour {

    public Vector3 targetRotation;
	// Update is called once per frame
	void Update () {
        gameObject.transform.eulerAngles = targetRotation;
    }
}
