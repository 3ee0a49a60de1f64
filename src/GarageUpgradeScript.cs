/*
 * Each frame, this moves and resizes the child bar named FullBar to show one upgrade level of the
 * car held in the customize menu's TempCar. Upgradenum picks which of five CarUserControl levels
 * is read: 1 strength, 2 speed, 3 handling, 4 acceleration, 5 nitro. Start must find both the menu
 * object and the bar before Update can run, and the five blocks in Update differ only in the level
 * they read.
 */
using UnityEngine;

public class GarageUpgradeScript : MonoBehaviour {

	/// <summary>
	/// Any value set in the Inspector is replaced in Start by the CustomizeMenu on the object named
	/// CustomizeMenuScript.
	/// </summary>
	public CustomizeMenu CM;
	/// <summary>
	/// Selects the upgrade to display, from 1 to 5; any other value makes Update leave the bar
	/// untouched.
	/// </summary>
	public int Upgradenum;
	
	/// <summary>
	/// PosX_1 to PosX_5 are the bar's local x for levels 1 to 5. Of the scale fields only ScaleX_1
	/// is read: it is the width of one level, multiplied by the level.
	/// </summary>
	public float PosX_1;
	public float ScaleX_1;
	public float PosX_2;
	public float ScaleX_2;
	public float PosX_3;
	public float ScaleX_3;
	public float PosX_4;
	public float ScaleX_4;
	public float PosX_5;
	public float ScaleX_5;
	
	/// <summary>
	/// Only this bar's local x position and x scale are changed; its y and z are kept as they are.
	/// </summary>
	GameObject Bar;
	
	void Start () {
		CM = GameObject.Find("CustomizeMenuScript").GetComponent<CustomizeMenu>();
		// transform.Find with a plain name searches direct children only, so the bar must sit
		// directly under this object or this line throws.
		Bar = transform.Find("FullBar").gameObject;
	}
	
	void Update () {
		// With no car selected the bar is not changed. TempCar must carry a CarUserControl
		// component, which is fetched again on each read.
		if(CM.TempCar != null){
			// The level checks use exact equality, so a level outside 1 to 5 leaves the position
			// where it was, while the scale below still follows the level.
			if(Upgradenum == 1){
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Strength == 1){
					Bar.transform.localPosition = new Vector3(PosX_1, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Strength == 2){
					Bar.transform.localPosition = new Vector3(PosX_2, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Strength == 3){
					Bar.transform.localPosition = new Vector3(PosX_3, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Strength == 4){
					Bar.transform.localPosition = new Vector3(PosX_4, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Strength == 5){
					Bar.transform.localPosition = new Vector3(PosX_5, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				// Width grows linearly with the level: with ScaleX_1 = 0.2 and strength 3, the x
				// scale is 0.6 and the position is PosX_3; a level of 0 gives a width of 0.
				Bar.transform.localScale = new Vector3(ScaleX_1 * CM.TempCar.GetComponent<CarUserControl>().Upgrade_Strength, Bar.transform.localScale.y, Bar.transform.localScale.z);
			}
			
			// Speed, handling, acceleration and nitro repeat the strength pattern, each reading
			// its own field, so a new upgrade needs its own block.
			if(Upgradenum == 2){
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Speed == 1){
					Bar.transform.localPosition = new Vector3(PosX_1, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Speed == 2){
					Bar.transform.localPosition = new Vector3(PosX_2, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Speed == 3){
					Bar.transform.localPosition = new Vector3(PosX_3, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Speed == 4){
					Bar.transform.localPosition = new Vector3(PosX_4, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Speed == 5){
					Bar.transform.localPosition = new Vector3(PosX_5, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				Bar.transform.localScale = new Vector3(ScaleX_1 * CM.TempCar.GetComponent<CarUserControl>().Upgrade_Speed, Bar.transform.localScale.y, Bar.transform.localScale.z);
			}
			
			if(Upgradenum == 3){
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Handling == 1){
					Bar.transform.localPosition = new Vector3(PosX_1, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Handling == 2){
					Bar.transform.localPosition = new Vector3(PosX_2, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Handling == 3){
					Bar.transform.localPosition = new Vector3(PosX_3, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Handling == 4){
					Bar.transform.localPosition = new Vector3(PosX_4, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Handling == 5){
					Bar.transform.localPosition = new Vector3(PosX_5, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				Bar.transform.localScale = new Vector3(ScaleX_1 * CM.TempCar.GetComponent<CarUserControl>().Upgrade_Handling, Bar.transform.localScale.y, Bar.transform.localScale.z);
			}
			
			if(Upgradenum == 4){
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Acceleration == 1){
					Bar.transform.localPosition = new Vector3(PosX_1, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Acceleration == 2){
					Bar.transform.localPosition = new Vector3(PosX_2, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Acceleration == 3){
					Bar.transform.localPosition = new Vector3(PosX_3, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Acceleration == 4){
					Bar.transform.localPosition = new Vector3(PosX_4, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Acceleration == 5){
					Bar.transform.localPosition = new Vector3(PosX_5, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				Bar.transform.localScale = new Vector3(ScaleX_1 * CM.TempCar.GetComponent<CarUserControl>().Upgrade_Acceleration, Bar.transform.localScale.y, Bar.transform.localScale.z);
			}
			
			if(Upgradenum == 5){
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Nitro == 1){
					Bar.transform.localPosition = new Vector3(PosX_1, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Nitro == 2){
					Bar.transform.localPosition = new Vector3(PosX_2, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Nitro == 3){
					Bar.transform.localPosition = new Vector3(PosX_3, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Nitro == 4){
					Bar.transform.localPosition = new Vector3(PosX_4, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				if(CM.TempCar.GetComponent<CarUserControl>().Upgrade_Nitro == 5){
					Bar.transform.localPosition = new Vector3(PosX_5, Bar.transform.localPosition.y, Bar.transform.localPosition.z);
				}
				// Nitro level 5 puts the bar at PosX_5 with a width of 5 times ScaleX_1, the
				// highest level the position table covers.
				Bar.transform.localScale = new Vector3(ScaleX_1 * CM.TempCar.GetComponent<CarUserControl>().Upgrade_Nitro, Bar.transform.localScale.y, Bar.transform.localScale.z);
			}
		}
	}
}
