/*
 * Pauses the game while this popup is open; picking arrow or steering-wheel controls stores the
 * choice, unpauses, refreshes MobileControls on the UI root, then destroys the popup.
 */
using UnityEngine;

public class ControlsMenu : MonoBehaviour  {
public Vars Vars;
public MainScript MS;
GameObject UIROOT;

void  Start (){
	MS = GameObject.Find("MainObject").GetComponent<MainScript>();
	UIROOT = GameObject.Find("UI Root");
	Vars.Pause = true;
	Vars.PopOpen = true;
}

public void  ArrowControls (){
	Vars.Pause = false;
	Vars.PopOpen = false;
	// Arrow controls are stored as 2.
	Vars.SteeringControls = 2;
	UIROOT.GetComponent<MobileControls>().CheckSteering();
	Destroy(this.gameObject);
}

public void  SteeringWheelControls (){
	Vars.Pause = false;
	Vars.PopOpen = false;
	// The steering wheel is stored as 1.
	Vars.SteeringControls = 1;
	UIROOT.GetComponent<MobileControls>().CheckSteering();
	Destroy(this.gameObject);
}

public void  MoreGames (){
	Vars.MoreGames();
}

}
