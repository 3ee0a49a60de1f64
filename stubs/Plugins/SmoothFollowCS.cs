// Stand-in for the SmoothFollow camera script: each LateUpdate the camera is placed distance
// behind and height above its target and looks at it (no damping). Nothing happens without a target.
using UnityEngine;


public class SmoothFollowCS : MonoBehaviour
{
	public Transform target;
	public float distance = 6.0f;
	public float height = 2.0f;

	void LateUpdate()
	{
		if( target == null )
			return;
		transform.position = target.position - target.rotation * Vector3.forward * distance + Vector3.up * height;
		transform.LookAt( target );
	}
}
