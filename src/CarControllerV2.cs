using UnityEngine;

/// <summary>
/// Drives a car from the touch controls. While the car is active and the game is not paused,
/// each fixed step reads the pedals and the steering from MobileControls and pushes, brakes and
/// turns the car's Rigidbody. Speed (km/h) and the engine sound's pitch follow the body's
/// velocity. CarUserControl raises EngineTorque, maxSpeed and HighSpeedSteerAngle with upgrades
/// and nitro.
/// </summary>
public class CarControllerV2 : MonoBehaviour 
{
	public Vars Vars;

	//Engine
	// Torque at the engine in Nm. Through GearRatio and WheelRadius it becomes the push at the
	// tyres: 400 * 10 / 0.35 is about 11400 N, so a 1200 kg car gains about 34 km/h a second.
	public float EngineTorque = 400;
	public float GearRatio = 10;
	public float WheelRadius = 0.35f;
	// Top speed in km/h. The engine stops pushing there.
	public float maxSpeed = 160;
	// Torque at the wheels in Nm when braking, about 26 km/h less every second.
	public float BrakeTorque = 3000;
	// The force in N that slows a car rolling with neither pedal pressed.
	public float RollingResistance = 600;
	// The car's weight in kg, given to the Rigidbody at Start.
	public float Mass = 1200;

	//Steering
	// Front wheel angles in degrees: the full angle at a standstill, narrowing to
	// HighSpeedSteerAngle as the speed nears maxSpeed.
	public float LowSpeedSteerAngle = 20;
	public float HighSpeedSteerAngle = 4;
	// Distance between the axles in m. A longer car turns wider.
	public float WheelBase = 2.5f;

	//Sound
	public AudioSource engineAudio;
	public AudioClip EngineSound;

	// Current speed in km/h, shown on the speed label by CarController.
	public float Speed;

	CarUserControl CUC;
	MobileControls MC;

	void Start ()
	{
		CUC = GetComponent<CarUserControl> ();

		// The garage car may have no Rigidbody (RemoveRigidBody takes it away).
		if (rigidbody != null) {
			rigidbody.mass = Mass;
		}

		// The car's own AudioSource is its engine. MainScript silences it at the end of a race
		// through engineAudio.audio, which is the first AudioSource on the car.
		if (engineAudio == null) {
			engineAudio = audio;
		}
		if (engineAudio == null) {
			engineAudio = gameObject.AddComponent<AudioSource> ();
			engineAudio.clip = EngineSound;
			engineAudio.loop = true;
		}
		engineAudio.pitch = 1;
		if (CUC != null && CUC.CarActive) {
			engineAudio.Play ();
		}
	}

	void FixedUpdate ()
	{
		if (rigidbody == null) {
			return;
		}

		// m/s * 3.6 = km/h.
		Speed = rigidbody.velocity.magnitude * 3.6f;

		if (CUC != null && CUC.CarActive) {
			if (!Vars.Pause) {
				// Looked up only when the car is driven: the garage has no MobileControls.
				if (MC == null) {
					GameObject UIRoot = GameObject.Find ("UI Root");
					if (UIRoot != null) {
						MC = UIRoot.GetComponent<MobileControls> ();
					}
				}
				if (MC != null) {
					Grip ();
					Drive ();
					Steer ();
				}
			} else {
				// Hands off the wheel while paused, so the car does not keep turning.
				rigidbody.angularVelocity = Vector3.zero;
			}
		}

		// The engine sound's pitch goes from 1 at a standstill to 2 at maxSpeed.
		engineAudio.pitch = 1 + Mathf.Min (Speed / maxSpeed, 1);
	}

	/// <summary>
	/// The tyres do not slide: any sideways movement left from turning is taken away, so the car
	/// goes where it points.
	/// </summary>
	void Grip ()
	{
		Vector3 Sideways = transform.right * Vector3.Dot (rigidbody.velocity, transform.right);
		rigidbody.AddForce (-Sideways, ForceMode.VelocityChange);
	}

	/// <summary>
	/// Gas pushes the car forward up to maxSpeed. Brake, or rolling with neither pedal, slows it
	/// down to a stop but never backwards.
	/// </summary>
	void Drive ()
	{
		// Speed along the car's heading in m/s.
		float ForwardSpeed = Vector3.Dot (rigidbody.velocity, transform.forward);

		if (MC.GasPressed) {
			float DriveForce = EngineTorque * GearRatio / WheelRadius;
			// Cut to the force that reaches maxSpeed exactly in this step, so the car never gets
			// pushed past it.
			float ToMaxSpeed = (maxSpeed / 3.6f - ForwardSpeed) * rigidbody.mass / Time.deltaTime;
			DriveForce = Mathf.Min (DriveForce, ToMaxSpeed);
			if (DriveForce > 0) {
				rigidbody.AddRelativeForce (new Vector3 (0, 0, DriveForce));
			}
		}

		float SlowForce = 0;
		if (MC.BrakePressed) {
			SlowForce = BrakeTorque / WheelRadius;
		} else if (!MC.GasPressed) {
			SlowForce = RollingResistance;
		}
		if (SlowForce > 0 && ForwardSpeed > 0) {
			// Cut to the force that stops the car exactly in this step.
			SlowForce = Mathf.Min (SlowForce, ForwardSpeed * rigidbody.mass / Time.deltaTime);
			rigidbody.AddRelativeForce (new Vector3 (0, 0, -SlowForce));
		}
	}

	/// <summary>
	/// wheelAngleScaledToOne (-1 left .. 1 right) turns the front wheels by up to the steer angle,
	/// and the car turns like a bicycle: the front wheels run on a circle of radius WheelBase over
	/// the sine of their angle. A car at a standstill does not turn, and the same wheel angle turns
	/// a faster car quicker.
	/// </summary>
	void Steer ()
	{
		float ForwardSpeed = Vector3.Dot (rigidbody.velocity, transform.forward);
		float SteerAngle = Mathf.Lerp (LowSpeedSteerAngle, HighSpeedSteerAngle, Mathf.Min (Speed / maxSpeed, 1)) * MC.wheelAngleScaledToOne;
		// Radians per second about the world's up axis; positive turns right.
		float TurnRate = ForwardSpeed * Mathf.Sin (SteerAngle * Mathf.Deg2Rad) / WheelBase;
		rigidbody.angularVelocity = new Vector3 (0, TurnRate, 0);
	}
}
