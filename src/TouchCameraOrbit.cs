using UnityEngine;

/// <summary>
/// Orbits this transform with a one-finger drag and skips screen areas used by controls.
/// </summary>
public class TouchCameraOrbit : MonoBehaviour
{
	public Vars Vars;
	private float h = 0.0f;
	private float v = 0.0f;
	
	public bool InCustomizeMenu = false;
	//Speed Multiplier
	public float horozontalSpeed = 1.0f;  
	public float verticalSpeed = 1.0f;
	public int MaxSMoveSpeed = 4;
	
	
	private Vector3 delta  = Vector3.zero;
	private Vector3 lastPos = Vector3.zero;
	
	void Start ()
	{
		// Forced true in the Garage scene; in other scenes the Inspector value stays.
		if (Application.loadedLevelName == "Garage") //If in Garage
		{
			InCustomizeMenu = true;
		}
	}
	
	void Update () 
	{
		// While a popup is open or the game is paused, both rotation and the pitch clamp are
		// skipped.
		if (!Vars.PopOpen && Vars.Pause == false)
		{
			// Only exactly one finger rotates; multi-touch does nothing.
			if (Input.touchCount == 1)
			{
				Touch t = Input.GetTouch(0);
				//if Not in the menu
				if (InCustomizeMenu == false)
				{
					if (Vars.OnFoot == false)
					{
								//Buttons left only the dpad
						if (Input.mousePosition.x > (Screen.width / 3.5f))
						{
								//Brake button pedal
							if (Input.mousePosition.x < Screen.width - (Screen.width / 3.5f))
							{
								//If gear buttons or rev up and down
								if (Input.mousePosition.y > Screen.height / 3)
								{
									//and the rest of the screen
									if (Input.mousePosition.y < Screen.height - (Screen.height / 4))
									{
										//If the finger is moving and the stuff above is happening
										if (t.phase == TouchPhase.Moved)
										{		
											//ROTATE !!!!										
											delta = t.deltaPosition;
											
											//Clame delta in x or y axis
											if (delta.y > MaxSMoveSpeed)
												delta.y = MaxSMoveSpeed;
											// This caps each frame's turn at MaxSMoveSpeed times
											// the speed, which is 4 degrees per axis with the
											// defaults.
											if (delta.y < -MaxSMoveSpeed)
												delta.y = -MaxSMoveSpeed;
											if (delta.x > MaxSMoveSpeed)
												delta.x = MaxSMoveSpeed;
											if (delta.x < -MaxSMoveSpeed)
												delta.x = -MaxSMoveSpeed;
											
											h = horozontalSpeed * delta.x; 
											// Pitch uses v from the previous moved frame before v
											// is updated. Yaw about world up keeps roll from
											// building.
											transform.Rotate(-v, 0, 0, Space.Self);
											v = verticalSpeed * delta.y; 
											transform.Rotate(0, h, 0, Space.World);
										}				
									}
								}
							}
						}
					}	
				}
				else
				{
					// Touches in the bottom-left corner (x under 25%, y under 40%) and the
					// bottom-right corner (x over 70%) are ignored.
					if (t.position.x < Screen.width/4 && t.position.y < Screen.height/2.5f)
					{
						
					}
					else if (t.position.x > Screen.width/4 * 2.8f && t.position.y < Screen.height/3.5f)
					{
						
					}
					else
					{
						//If the finger is moving and the stuff above is happening
						if (t.phase == TouchPhase.Moved)
						{		
							//ROTATE !!!!										
							delta = t.deltaPosition;
							
							//Clame delta in x or y axis
							if (delta.y > MaxSMoveSpeed)
								delta.y = MaxSMoveSpeed;
							if (delta.y < -MaxSMoveSpeed)
								delta.y = -MaxSMoveSpeed;
							if (delta.x > MaxSMoveSpeed)
								delta.x = MaxSMoveSpeed;
							if (delta.x < -MaxSMoveSpeed)
								delta.x = -MaxSMoveSpeed;
							
							h = horozontalSpeed * delta.x; 
							transform.Rotate(-v, 0, 0, Space.Self);
							v = verticalSpeed * delta.y; 
							transform.Rotate(0, h, 0, Space.World);
						}	
					}
				}
			}
			
			
			
			// eulerAngles.x runs 0 to 360, so a pitch just above level reads near 360 and is
			// snapped to the upper limit.
			if (InCustomizeMenu == false)
			{
				if (transform.rotation.eulerAngles.x < 20f)
				{
					transform.eulerAngles = new Vector3(20f, transform.rotation.eulerAngles.y, 0);
				}
				if (transform.rotation.eulerAngles.x > 88f)
				{
					transform.eulerAngles = new Vector3(88f, transform.rotation.eulerAngles.y, 0);
				}
			}
			else
			{
				if (transform.rotation.eulerAngles.x < 10f)
				{
					transform.eulerAngles = new Vector3(10f, transform.rotation.eulerAngles.y, 0);
				}
				if (transform.rotation.eulerAngles.x > 80f)
				{
					transform.eulerAngles = new Vector3(80f, transform.rotation.eulerAngles.y, 0);
				}
			}
			
			
		}
	}
}
