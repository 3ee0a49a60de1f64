/*
 * Turns on-screen input into GasPressed and BrakePressed flags and a steering value
 * wheelAngleScaledToOne between -1 and 1. Vars.SteeringControls picks the mode. Mode 1 follows the
 * finger that began on the wheel widget, adds up its angle changes, clamps them, and turns the
 * wheel back to centre when released. Any other value reads the left and right arrow buttons as
 * -1, 0 or 1. UI events call the public handlers.
 */
using UnityEngine;

public class MobileControls : MonoBehaviour 
{
	public Vars Vars;

	public GameObject NGUIwheel;
	public GameObject ArrowControls;

	public bool GasPressed;
	public bool BrakePressed;
	public bool IsSteering;
	public float wheelAngleScaledToOne;
	public Camera UIcam;

	public float wheelAngleMax = 500f;
	public float speedRotateBack = 1000f;

	private Vector3 wheelCenter;
	private float wheelAngle;
	private float wheelOldAngle;
	private bool isReset;
	private bool NotOnWheel;
	public Vector3 Tend;
	private bool ArrowLeftPressed;
	private bool ArrowRightPressed;

	public bool GasPressedFirstTime;

	int SteeringWheelTouchID = -1;

	/// <summary>
	/// The wheel centre is taken in screen pixels once here. Later moves of the widget or
	/// resolution changes are not picked up.
	/// </summary>
	void Start ()
	{
		wheelCenter = UIcam.WorldToScreenPoint (NGUIwheel.GetComponent<UIWidget> ().worldCenter);		
	}

	/// <summary>
	/// Hides the control set the chosen steering mode does not use.
	/// </summary>
	public void CheckSteering ()
	{
		if (Vars.SteeringControls == 1) {	//STEERINGWHEEL
			ArrowControls.SetActive (false);
		} else if (Vars.SteeringControls == 2) {	//STEERINGARROWS
			NGUIwheel.SetActive (false);
		}
	}

	void Update ()
	{
		if (Vars.SteeringControls == 1) {	//STEERINGWHEEL
			if (IsSteering) {
				// Only the finger recorded when the wheel was pressed moves it, so other touches
				// such as gas do not steer.
				foreach (Touch tch in Input.touches) {
					if (tch.fingerId == SteeringWheelTouchID) {
						Tend = tch.position;
					}
				}
				NotOnWheel = false;
				doSteeringCalculations ();
				doSteeringWidgetRotation ();
				isReset = false;
				wheelOldAngle = (Vector2.Angle (Vector2.up, (new Vector3 (Tend.x - wheelCenter.x, Tend.y - wheelCenter.y, 0f))));
			} else {
				resetWheel ();
			}
		} else {	//STEERINGARROWS
			if (ArrowLeftPressed) {
				wheelAngleScaledToOne = -1;
			} else if (ArrowRightPressed) {
				wheelAngleScaledToOne = 1;
			} else {
				wheelAngleScaledToOne = 0;
			}
		}
	}


	public void GasDown ()
	{
		GasPressedFirstTime = true;

		GasPressed = true;
	}
	public void GasUp ()
	{
		GasPressed = false;	
	}
	public void BrakeDown ()
	{
		
		BrakePressed = true;
	}
	public void BrakeUp ()
	{
		BrakePressed = false;

	}


	public void moreGames ()
	{
		Vars.MoreGames ();
	}

	/// <summary>
	/// Toggles pause. Resuming destroys the popup by its instantiated name, which gets the
	/// "(Clone)" suffix. Pausing only spawns the popup, and the popup's own Start sets the pause
	/// flags.
	/// </summary>
	public void PauseGame ()
	{
		if (Vars.Pause) {
			Vars.Pause = false;
			Vars.PopOpen = false;
			Destroy (GameObject.Find ("POP_PAUSE(Clone)"));
		} else {
			Instantiate (Resources.Load ("Menus/" + "POP_PAUSE", typeof(GameObject)));
		}
	}

	public void ActivateNitro ()
	{
		GameObject.Find ("MainObject").GetComponent<MainScript> ().PlayerCar.GetComponent<CarUserControl> ().StartNitro ();
	}


	public void ArrowLeftPressedF ()
	{
		ArrowLeftPressed = true;
	}

	public void ArrowLeftReleasedF ()
	{
		ArrowLeftPressed = false;
	}

	public void ArrowRightPressedF ()
	{
		ArrowRightPressed = true;
	}

	public void ArrowRightReleasedF ()
	{
		ArrowRightPressed = false;
	}






	public void OnPressSteeringWheel ()
	{
		IsSteering = true;
		foreach (Touch tch in Input.touches) {
			if (tch.phase == TouchPhase.Began) {
				SteeringWheelTouchID = tch.fingerId;
				// The grab spot is the angle to turn from, so a new grab does not jump the wheel.
				wheelOldAngle = (Vector2.Angle (Vector2.up, (new Vector3 (tch.position.x - wheelCenter.x, tch.position.y - wheelCenter.y, 0f))));
			}
		}
	}

	public void OnReleaseSteeringWheel ()
	{
		IsSteering = false;
		SteeringWheelTouchID = -1;
	}

	/// <summary>
	/// Turns the wheel back by speedRotateBack degrees per second. At 1000 and a frame of 0.016 s,
	/// that is 16 degrees per frame. When the remaining angle is smaller than one step, it snaps to
	/// 0 and returns. The next frame then takes the else branch and updates the widget and output.
	/// </summary>
	private void resetWheel ()
	{
		if (!Mathf.Approximately (0, wheelAngle)) {
			doSteeringWidgetRotation ();

			float step = speedRotateBack * Time.deltaTime;

			if (Mathf.Abs (step) > Mathf.Abs (wheelAngle)) {
				wheelAngle = 0;
				return;
			}
			if (wheelAngle > 0) {
				wheelAngle -= step;
			} else {
				wheelAngle += step;
			}
		} else {
			wheelAngle = 0;
			wheelAngleScaledToOne = 0;
			doSteeringWidgetRotation ();
			isReset = true;
		}
	}

	private void doSteeringCalculations ()
	{
		// Vector2.Angle is unsigned, from 0 to 180 measured from up, so the side of the centre the
		// finger is on gives the direction. A finger on the right moving from 30 to 50 degrees
		// subtracts 20. Touches within 10 pixels of the centre are ignored.
		float touchAngle = (Vector2.Angle (Vector2.up, (new Vector3 (Tend.x - wheelCenter.x, Tend.y - wheelCenter.y, 0f))));
		if (Vector2.Distance (new Vector2 (Tend.x, Tend.y), new Vector2 (wheelCenter.x, wheelCenter.y)) > 10.0f) {
			
			if (Tend.x > wheelCenter.x)
				wheelAngle -= touchAngle - wheelOldAngle;
			else
				wheelAngle += touchAngle - wheelOldAngle;
		}

		if (wheelAngle > wheelAngleMax) {
			wheelAngle = wheelAngleMax;
		} else if (wheelAngle < -wheelAngleMax) {
			wheelAngle = -wheelAngleMax;
		}

		wheelOldAngle = touchAngle;
	}

	private void doSteeringWidgetRotation ()
	{
		NGUIwheel.transform.rotation = Quaternion.Euler (0, 0, wheelAngle);


		if (wheelAngle != 0.0f) {
			// The sign is flipped, so wheelAngle 250 with a maximum of 500 gives -0.5.
			wheelAngleScaledToOne = -(wheelAngle) / wheelAngleMax;
		} else {
			wheelAngleScaledToOne = 0.0f;
		}		
	}


}
