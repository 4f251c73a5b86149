/*
 * Circles this object around target at orbitDistance and orbitHeight, advancing the angle by
 * orbitSpeed degrees per second and facing the target each frame.
 */
using UnityEngine;

public class Camera_Orbit : MonoBehaviour
{
	public GameObject target;
	public float orbitDistance;
	public float orbitHeight;
	public float orbitSpeed;
	private float _angle = 0;

	void Update ()
	{
		_angle += Time.deltaTime * orbitSpeed;
		float x = Mathf.Cos (_angle * Mathf.Deg2Rad) * orbitDistance;
		float z = Mathf.Sin (_angle * Mathf.Deg2Rad) * orbitDistance;
		Vector3 pos = new Vector3 (target.transform.position.x + x,target.transform.position.y + orbitHeight,target.transform.position.z + z);
		transform.position = pos;
		transform.LookAt (target.transform.position);
	}
}
