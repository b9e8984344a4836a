/*
 * Turns this object each frame so it faces the main camera.
 */
using UnityEngine;

public class RotateTowardsCamera : MonoBehaviour 
{

	Vector3 target;
	void Update () 
	{
		transform.LookAt (Camera.main.transform);
	}
}
