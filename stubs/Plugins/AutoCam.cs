// Stand-in for the AutoCam camera rig (Standard Assets): follows the target set by SetTarget the
// same plain way as SmoothFollowCS, distance behind and height above it, looking at it.
using UnityEngine;


public class AutoCam : MonoBehaviour
{
	public float distance = 6.0f;
	public float height = 2.0f;

	Transform target;

	public void SetTarget( Transform newTransform )
	{
		target = newTransform;
	}

	void LateUpdate()
	{
		if( target == null )
			return;
		transform.position = target.position - target.rotation * Vector3.forward * distance + Vector3.up * height;
		transform.LookAt( target );
	}
}
