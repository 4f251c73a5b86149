using UnityEngine;

public class PromotionBtn : MonoBehaviour {
	
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
