/*
 * Empty behaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class TestPrePost : MonoBehaviour 
{
	void Start()
	{
	}
	
	void Update()
	{
	}
}
