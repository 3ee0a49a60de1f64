using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// The race scene: the HUD with the touch controls and race labels under UI Root, the
		/// follow camera and the loading screen. The track, the car and the controls pop-up come
		/// from MainScript.StartRace, which LoadingScreen.Start calls when the race was flagged to
		/// start on entry.
		/// </summary>
		static void GameScene ()
		{
			GameObject uiRoot = Build.Obj ("UI Root");
			MobileControls controls = Build.Script<MobileControls> (uiRoot);

			GameObject uiCam = Build.Obj ("UICamera", uiRoot);
			controls.UIcam = uiCam.AddComponent<Camera> ();

			// The wheel turns about its centre, which is at screen (150, 120) in every race, so a
			// player's touches can circle it; press and release grab and let go of it.
			GameObject wheel = Build.Pedal (uiRoot, "SteeringWheel", controls, "OnPressSteeringWheel", "OnReleaseSteeringWheel");
			wheel.transform.localPosition = new Vector3 (-250, -120, 0);
			wheel.AddComponent<UIWidget> ();
			controls.NGUIwheel = wheel;

			GameObject arrows = Build.Obj ("ArrowControls", uiRoot);
			Build.Pedal (arrows, "ArrowLeft", controls, "ArrowLeftPressedF", "ArrowLeftReleasedF");
			Build.Pedal (arrows, "ArrowRight", controls, "ArrowRightPressedF", "ArrowRightReleasedF");
			controls.ArrowControls = arrows;

			Build.Pedal (uiRoot, "Gas", controls, "GasDown", "GasUp");
			Build.Pedal (uiRoot, "Brake", controls, "BrakeDown", "BrakeUp");
			Build.Button (uiRoot, controls, "PauseGame");
			Build.Button (uiRoot, controls, "ActivateNitro");
			Build.Button (uiRoot, controls, "moreGames");

			Build.Label (uiRoot, "RaceCheckpointLabel");
			Build.Label (uiRoot, "RaceTimerLabel");
			Build.Label (uiRoot, "CarSpeedLabel");
			Build.Label (uiRoot, "PlayerPositionLabel");

			// The follow rig carries the main camera, so the view follows the car it targets.
			GameObject rig = Build.Obj ("CarCameraPrefab");
			rig.AddComponent<SmoothFollowCS> ();
			rig.AddComponent<AutoCam> ();
			GameObject cam = Build.Obj ("Main Camera", rig);
			cam.tag = "MainCamera";
			cam.AddComponent<Camera> ();
			cam.AddComponent<MotionBlur> ();

			LoadingScreen (uiRoot);
		}
	}
}
