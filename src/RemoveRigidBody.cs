using UnityEngine;

public class RemoveRigidBody : MonoBehaviour {

	void Start () {
	
	}
	
	/// <summary>
	/// This runs every frame, so a rigidbody added later is removed too.
	/// </summary>
	void Update () {
		if (GetComponent<Rigidbody>() != null)	//If there is a rigidbody
		{
			Destroy(GetComponent<Rigidbody>());	//Remove the RB
		}
	}
}
