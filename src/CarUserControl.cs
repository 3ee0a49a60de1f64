/*
 * Keeps one vehicle's saved customization, upgrade levels and nitro boost, and applies them to its
 * body, glass, neon and wheel objects. In Start the vehicle's kind and numeric ID come from its
 * GameObject name. For anything that is not a truck or forklift, the saved choices are then read
 * from PlayerPrefs under keys built from that ID. The wheel variants are gathered and hidden, the
 * selected look is drawn, and the upgrade levels scale the CarControllerV2 values. FixedUpdate
 * runs the nitro timer for the active car and freezes or frees its rigidbody from the Vars flags.
 * Public methods such as UnlockItem, BackToOriginal and SetCarCustomization change and redraw the
 * same fields, and SaveCar and LoadCar round-trip them through PlayerPrefs.
 */
using UnityEngine;

public class CarUserControl : MonoBehaviour
{
	public Vars Vars;
	public MainScript MS;
	private CarControllerV2 CCV;
	/// <summary>
	/// Set by CheckCarType from the name prefix: 1 for a car, 2 for a truck, 3 for a forklift. Only
	/// type 1 gets wheel variants and body materials.
	/// </summary>
	public int CarType = 1;
	public bool CarLocked = false;
	public bool CanEnter = true;
    public int CarPrice = 0;
	public bool CarActive = false;
	public bool ManualCustomized = false;
 	public int CarID = 0;
    /// <summary>
    /// Class letter that CheckCarClass turns into CarClass and ClassInt.
    /// </summary>
    public string Class = "E";
	/// <summary>
	/// Derived from Class in Start. Each step from E to A adds 0.2, so CarClass runs from 1 to 1.8
	/// while ClassInt runs from 1 to 5.
	/// </summary>
	[HideInInspector]public float  CarClass = 1;
	public int ClassInt = 1;
	/// <summary>
	/// Upgrade levels, loaded per car in LoadCar. ApplyUpgrades turns each level of speed, handling
	/// and acceleration into another tenth of the current value, and each nitro level into one more
	/// second of boost.
	/// </summary>
	public int Upgrade_Strength = 0;
	public int Upgrade_Speed = 0;
	public int Upgrade_Handling = 0;
	public int Upgrade_Nitro = 0;
	public int Upgrade_Acceleration = 0;
	/// <summary>
	/// Indices into the body mesh's material array where the paint and glass materials go.
	/// </summary>
	public int BodyShaderNum = 1;
	public int GlassShaderNum = 1;
	/// <summary>
	/// Selected item numbers start at 1 and match the Materials/..._n resource names.
	/// SelectedWheels and SelectedDecals are also used as n - 1 array indices, so a 0, which
	/// LoadCar reads for a missing key, makes SetCarCustomization index -1.
	/// </summary>
	public int SelectedPaint = 1;
	public int SelectedDecals = 1;
	public int SelectedWheels = 1;
	public int SelectedWheelsColor = 1;
	public int SelectedGlass = 2;
	public int SelectedNeon = 1;
	/// <summary>
	/// Selections that BackToOriginal copies back into the Selected fields.
	/// </summary>
	[HideInInspector]public int OriginalSelectedPaint = 1;
	[HideInInspector]public int OriginalSelectedDecals = 1;
	[HideInInspector]public int OriginalSelectedWheels = 1;
	[HideInInspector]public int OriginalSelectedWheelsColor = 1;
	[HideInInspector]public int OriginalSelectedGlass = 2;
	[HideInInspector]public int OriginalSelectedNeon = 1;
	/// <summary>
	/// Ownership flags, one per item number, and item 1 of each kind starts owned. SaveCar reaches
	/// these by name through reflection with fixed counts: 10 paints, 14 decals, 14 wheels, 10
	/// wheel colours, 10 glass and 10 neon. Renaming a field, or changing a count without the
	/// matching loop, makes GetField return null and the save throw.
	/// </summary>
	[HideInInspector]public bool  Bought_Paint_1 = true;
	[HideInInspector]public bool  Bought_Paint_2 = false;
	[HideInInspector]public bool  Bought_Paint_3 = false;
	[HideInInspector]public bool  Bought_Paint_4 = false;
	[HideInInspector]public bool  Bought_Paint_5 = false;
	[HideInInspector]public bool  Bought_Paint_6 = false;
	[HideInInspector]public bool  Bought_Paint_7 = false;
	[HideInInspector]public bool  Bought_Paint_8 = false;
	[HideInInspector]public bool  Bought_Paint_9 = false;
	[HideInInspector]public bool  Bought_Paint_10 = false;
	[HideInInspector]public bool  Bought_Decals_1 = true;
	[HideInInspector]public bool  Bought_Decals_2 = false;
	[HideInInspector]public bool  Bought_Decals_3 = false;
	[HideInInspector]public bool  Bought_Decals_4 = false;
	[HideInInspector]public bool  Bought_Decals_5 = false;
	[HideInInspector]public bool  Bought_Decals_6 = false;
	[HideInInspector]public bool  Bought_Decals_7 = false;
	[HideInInspector]public bool  Bought_Decals_8 = false;
	[HideInInspector]public bool  Bought_Decals_9 = false;
	[HideInInspector]public bool  Bought_Decals_10 = false;
	[HideInInspector]public bool  Bought_Decals_11 = false;
	[HideInInspector]public bool  Bought_Decals_12 = false;
	[HideInInspector]public bool  Bought_Decals_13 = false;
	[HideInInspector]public bool  Bought_Decals_14 = false;
	[HideInInspector]public bool  Bought_Wheels_1 = true;
	[HideInInspector]public bool  Bought_Wheels_2 = false;
	[HideInInspector]public bool  Bought_Wheels_3 = false;
	[HideInInspector]public bool  Bought_Wheels_4 = false;
	[HideInInspector]public bool  Bought_Wheels_5 = false;
	[HideInInspector]public bool  Bought_Wheels_6 = false;
	[HideInInspector]public bool  Bought_Wheels_7 = false;
	[HideInInspector]public bool  Bought_Wheels_8 = false;
	[HideInInspector]public bool  Bought_Wheels_9 = false;
	[HideInInspector]public bool  Bought_Wheels_10 = false;
	[HideInInspector]public bool  Bought_Wheels_11 = false;
	[HideInInspector]public bool  Bought_Wheels_12 = false;
	[HideInInspector]public bool  Bought_Wheels_13 = false;
	[HideInInspector]public bool  Bought_Wheels_14 = false;
	[HideInInspector]public bool  Bought_WheelsColor_1 = true;
	[HideInInspector]public bool  Bought_WheelsColor_2 = false;
	[HideInInspector]public bool  Bought_WheelsColor_3 = false;
	[HideInInspector]public bool  Bought_WheelsColor_4 = false;
	[HideInInspector]public bool  Bought_WheelsColor_5 = false;
	[HideInInspector]public bool  Bought_WheelsColor_6 = false;
	[HideInInspector]public bool  Bought_WheelsColor_7 = false;
	[HideInInspector]public bool  Bought_WheelsColor_8 = false;
	[HideInInspector]public bool  Bought_WheelsColor_9 = false;
	[HideInInspector]public bool  Bought_WheelsColor_10 = false;
	[HideInInspector]public bool  Bought_Glass_1 = true;
	[HideInInspector]public bool  Bought_Glass_2 = false;
	[HideInInspector]public bool  Bought_Glass_3 = false;
	[HideInInspector]public bool  Bought_Glass_4 = false;
	[HideInInspector]public bool  Bought_Glass_5 = false;
	[HideInInspector]public bool  Bought_Glass_6 = false;
	[HideInInspector]public bool  Bought_Glass_7 = false;
	[HideInInspector]public bool  Bought_Glass_8 = false;
	[HideInInspector]public bool  Bought_Glass_9 = false;
	[HideInInspector]public bool  Bought_Glass_10 = false;
	[HideInInspector]public bool  Bought_Neon_1 = true;
	[HideInInspector]public bool  Bought_Neon_2 = false;
	[HideInInspector]public bool  Bought_Neon_3 = false;
	[HideInInspector]public bool  Bought_Neon_4 = false;
	[HideInInspector]public bool  Bought_Neon_5 = false;
	[HideInInspector]public bool  Bought_Neon_6 = false;
	[HideInInspector]public bool  Bought_Neon_7 = false;
	[HideInInspector]public bool  Bought_Neon_8 = false;
	[HideInInspector]public bool  Bought_Neon_9 = false;
	[HideInInspector]public bool  Bought_Neon_10 = false;
	[HideInInspector]public bool NoStartFunction = false;
	// Wheels
	[HideInInspector]public float h = 0;
	[HideInInspector]public float v = 0;
	[HideInInspector]public bool IsFreeRideCar = false;
	public bool Braking = false;
	/// <summary>
	/// Found by FindWheels and read back by name through reflection in DeactivateWheels.
	/// GetField(string) only sees them while they stay public fields named Wheel_1 to Wheel_4.
	/// </summary>
	[HideInInspector]public GameObject Wheel_1;
	[HideInInspector]public GameObject Wheel_2;
	[HideInInspector]public GameObject Wheel_3;
	[HideInInspector]public GameObject Wheel_4;
	/// <summary>
	/// Wheel variant objects for each of the four wheels, filled by DeactivateWheels. Slot j - 1
	/// holds the child named Wheel_j, so the 14 slots cover variants 1 to 14.
	/// </summary>
	private GameObject[] WheelList1 = new GameObject[14];
	private GameObject[] WheelList2 = new GameObject[14];
	private GameObject[] WheelList3 = new GameObject[14];
	private GameObject[] WheelList4 = new GameObject[14];
	[HideInInspector]public bool IsGarageCar = false;
	// HUD
	[HideInInspector]private GameObject HUD;
	/// <summary>
	/// Decal textures indexed by the two-digit suffix of their asset name, filled by FindDecals.
	/// </summary>
	public Texture2D[] TempCarDecals;
	public GameObject Body;
	// NITRO
	public bool NitroActive = false;
	private float NitroTimer = 0;
	/// <summary>
	/// Boost length in seconds, compared against NitroTimer. ApplyUpgrades adds Upgrade_Nitro to
	/// it.
	/// </summary>
	public int NitroAmmount = 0;
	/// <summary>
	/// Engine torque from before the boost, restored when the boost ends.
	/// </summary>
	private float PreviousTorgue = 0;
	// Satety Timer
	private int frameskip = 0;
	public bool LightsOn = false;
	public GameObject TempLight;
	public bool FirstSave = false;
	// textures
	private Texture2D[] LoadedDecals;
	public Cubemap StaticWheelCubemap;
	// Forklift animation
	private bool ForkLift_Up = false;
	private bool ForkLift_Down = false;
	// Nitro sound
	public AudioClip NitroSound;
	[HideInInspector]public AudioSource NitroSource;

	/// <summary>
	/// Adds a non-looping AudioSource to the main camera rather than the car, so the boost sound
	/// plays at the listener. With the Doppler level at 0, its pitch does not shift with speed.
	/// </summary>
	AudioSource SetupNitroSource(AudioClip clip, float vol = 0.5f) 
	{
		AudioSource aS = Camera.main.gameObject.AddComponent<AudioSource>();
		aS.clip = clip;
		aS.volume = vol;
		aS.loop = false;
		aS.minDistance = 5;
		aS.dopplerLevel = 0;
		return aS;
	}

	/// <summary>
	/// Runs before Start, so on a car's first save the second glass is written as owned, alongside
	/// the default SelectedGlass of 2. After that, LoadCar replaces it with the stored flag.
	/// </summary>
	void Awake()
	{
		Bought_Glass_2 = true;
	}

	void Start()
	{
		NitroSource = SetupNitroSource(NitroSound, 0.5f);
		CCV = GetComponent<CarControllerV2>();
		MS = GameObject.Find("MainObject").GetComponent<MainScript>();
		// Class and type are set before the name branch below, because FindWheels,
		// DeactivateWheels and SetCarCustomization act on type 1 only.
		CheckCarClass();
		CheckCarType();
		HUD = GameObject.Find("UI Root");
		if (Application.loadedLevelName == "Garage")
		{
			IsGarageCar = true;
		}
		// Trucks and forklifts skip all loading, customization and upgrades, so they keep their
		// inspector values. The name must be at least five characters here, or Substring throws.
		if (gameObject.name.Substring(0, 5) != "Truck" && 
			gameObject.name.Substring(0, 5) != "ForkL")
		{
			// The ID is read from the characters after the four-character prefix. For "Car_12" the
			// two-character slice "12" gives 12. For a longer name such as "Car_5A" that slice
			// fails, and the single character "5" gives 5. A name of exactly five characters, like
			// "Car_5", goes straight to the one-character parse.
			if (gameObject.name.Length > 5)
			{
				int num;
				if (int.TryParse(gameObject.name.Substring(4,2), out num))
					CarID = num;
				else
				{
					if (int.TryParse(gameObject.name.Substring(4,1), out num))
						CarID = num;
					else
					{
						// Here the one-character slice has already failed TryParse, so int.Parse
						// throws a FormatException.
						if (gameObject.name.Substring(0, 5) != "Truck")
							CarID = int.Parse(gameObject.name.Substring(4, 1));
					}
				}
			}
			else
			{
				if (gameObject.name.Substring(0, 5) != "Truck")
					CarID = int.Parse(gameObject.name.Substring(4, 1));
			}
			
			FindDecals(CarID);
			// PlayerPrefs.GetInt returns 0 for a key never written, so a 0 flag marks a car seen
			// for the first time.
			FirstSave = PlayerPrefs.GetInt("Car_" + CarID + "_FirstSave") == 0 ? true : false;
			if (FirstSave)
			{
				FirstSave = false;
				Debug.Log("First Save Car: " + CarID);
				// The inspector values are written once as this car's saved state before LoadCar
				// runs. Without this, LoadCar would read 0 for every selection and ownership flag.
				PlayerPrefs.SetInt("Car_" + CarID + "_FirstSave" , 1);
				SaveCar();
			}
			// Order matters here. The decals must be loaded before SetCarCustomization reads
			// TempCarDecals, and the wheel lists must be filled before one variant is shown.
			// ApplyUpgrades also needs the upgrade levels that LoadCar just read.
			LoadCar();
		    FindWheels ();
		    DeactivateWheels ();
            SetCarCustomization();
			ApplyUpgrades();
		
		}
		if (IsGarageCar)
		{
		    // Prices are refreshed, and the owned choices to revert to taken, only after this car
		    // has loaded its upgrade levels and saved choices.
		    GameObject.Find("CustomizeMenuScript").GetComponent<CustomizeMenu>().UpdateUpgradePrices();
		    GameObject.Find("CustomizeMenuScript").GetComponent<CustomizeMenu>().CheckCorrect();
		}
	}

	/// <summary>
	/// A name that starts with none of these prefixes keeps the inspector CarType. The first test
	/// needs three characters and the later ones five.
	/// </summary>
	void CheckCarType()
	{
		if  (gameObject.name.Substring(0, 3) == "Car")
			CarType = 1;
		else if (gameObject.name.Substring(0, 5) == "Truck")
			CarType = 2;
		else if (gameObject.name.Substring(0, 5) == "ForkL")
			CarType = 3;
	}

	void FixedUpdate()
	{
		// Only the car being driven takes the nitro key; garage and idle cars never run its timer.
		if (CarActive && Input.GetKeyDown(KeyCode.LeftAlt))
		{
			StartNitro();
		}
		if (CarActive && !Vars.Pause)
		{		
			if (NitroActive)
			{
				// In FixedUpdate, Time.deltaTime is the fixed step, so NitroTimer counts seconds.
				// With NitroAmmount 3 and a 0.02 step, the boost ends once the timer passes 3,
				// after about 150 steps. With NitroAmmount 0 it ends on the first step.
				NitroTimer += Time.deltaTime;
				if (NitroTimer > NitroAmmount)
				{
					NitroTimer = 0;
					NitroActive = false;
					// Ending the boost restores the torque saved by StartNitro, which undoes the
					// 1.5 factor.
					MS.MotionBlurEffect.enabled = false;
					CCV.EngineTorque = PreviousTorgue;
				}
			}
			
			// frameskip climbs to 21 before the check runs, so the constraints are updated once
			// every 21 fixed steps rather than on every step.
			frameskip++;
			if (frameskip > 20)
			{
				frameskip = 0;
				// While Vars.PopOpen is set, a car outside the garage is locked in both position
				// and rotation. Otherwise, and only when not paused, all constraints are lifted,
				// which also undoes the pause freeze below.
				if ((Vars.PopOpen && IsGarageCar == false) )
				{
					rigidbody.constraints = RigidbodyConstraints.FreezePositionX | 
											RigidbodyConstraints.FreezePositionY | 
											RigidbodyConstraints.FreezePositionZ | 
											RigidbodyConstraints.FreezeRotationX | 
											RigidbodyConstraints.FreezeRotationY | 
											RigidbodyConstraints.FreezeRotationZ;
				}
				else if (!Vars.Pause && rigidbody != null)
				{
					rigidbody.constraints = RigidbodyConstraints.None;

				}
			}
		}
		else if (Vars.Pause && rigidbody != null && IsGarageCar == false && !Vars.Finish && !Vars.Failed)
		{
			// Reached when the car is not active or the game is paused. During a pause outside the
			// garage, and not after a finish or failure, the rigidbody is frozen on every step,
			// inactive cars included.
			rigidbody.constraints = RigidbodyConstraints.FreezePositionX | 
									RigidbodyConstraints.FreezePositionY | 
									RigidbodyConstraints.FreezePositionZ | 
									RigidbodyConstraints.FreezeRotationX | 
									RigidbodyConstraints.FreezeRotationY | 
									RigidbodyConstraints.FreezeRotationZ;
		}
	}

    /// <summary>
    /// Copies the Original selections back and redraws them. Nothing is saved, so PlayerPrefs keeps
    /// whatever SaveCar last wrote.
    /// </summary>
    public void BackToOriginal()
    {
        SelectedPaint = OriginalSelectedPaint;
        SelectedDecals = OriginalSelectedDecals;
        SelectedWheels = OriginalSelectedWheels;
        SelectedWheelsColor = OriginalSelectedWheelsColor;
        SelectedGlass = OriginalSelectedGlass;
        SelectedNeon = OriginalSelectedNeon;
        SetCarCustomization();
    }
	
	/// <summary>
	/// The NitroActive guard stops a second press from storing the already raised torque as
	/// PreviousTorgue. Without it, that raised value would be what FixedUpdate restores when the
	/// boost ends. For example, a torque of 400 becomes 600 and is set back to 400.
	/// </summary>
	public void StartNitro()
	{
		if (!NitroActive)
		{
			NitroSource.PlayOneShot(NitroSound);
			PreviousTorgue = CCV.EngineTorque;
			CCV.EngineTorque = CCV.EngineTorque * 1.5f;
			if (MS != null)
			{
				MS.MotionBlurEffect.enabled = true;
			}
			NitroActive = true;	
		}
	}

	/// <summary>
	/// Each level adds a tenth of the current value: maxSpeed 200 with Upgrade_Speed 3 becomes 200
	/// + 20 * 3 = 260. The additions build on whatever the values are at the call, so a second call
	/// raises them again. Start calls it once, after LoadCar.
	/// </summary>
	public void ApplyUpgrades()
	{
		CCV.maxSpeed += CCV.maxSpeed / 10 * Upgrade_Speed;
		CCV.HighSpeedSteerAngle += (CCV.HighSpeedSteerAngle / 10 * Upgrade_Handling);
		CCV.EngineTorque += CCV.EngineTorque / 10 * Upgrade_Acceleration;
		NitroAmmount += Upgrade_Nitro;

	}

    /// <summary>
    /// Loads every texture under Resources/Decals/Car_&lt;id&gt; and places each in the slot given
    /// by the last two characters of its name. A texture whose name ends in 03 lands in slot 3 and
    /// is shown when SelectedDecals is 4. The suffixes must parse as 00 to 13. At least one texture
    /// must exist, because slot 0 is first filled from the first texture loaded.
    /// </summary>
    public void FindDecals(int TCarID)
	{
        Debug.Log("DECAL ID FOR SEARCHING: " + TCarID);
		 LoadedDecals = Resources.LoadAll<Texture2D>("Decals/Car_" + TCarID);
		TempCarDecals = new Texture2D[14];
		TempCarDecals[0] = LoadedDecals[0];
		for (int i = 0; i < LoadedDecals.Length; i++)
		{
			TempCarDecals[int.Parse(LoadedDecals[i].name.Substring(LoadedDecals[i].name.Length - 2))] = LoadedDecals[i];
		}
	}

	/// <summary>
	/// Only cars have the WheelTransforms child holding Wheel_1 to Wheel_4. For other types the
	/// Wheel fields are left as they were.
	/// </summary>
	public void FindWheels()
	{
	    if (CarType == 1)
	    {
            Transform WheelTr = transform.FindChild("WheelTransforms");
            Wheel_1 = WheelTr.FindChild("Wheel_1").gameObject;
            Wheel_2 = WheelTr.FindChild("Wheel_2").gameObject;
            Wheel_3 = WheelTr.FindChild("Wheel_3").gameObject;
            Wheel_4 = WheelTr.FindChild("Wheel_4").gameObject;
	    }
	}
/// <summary>
/// For each of the four wheels, the children named Wheel_1 up to Wheel_(childCount - 1) are stored
/// in that wheel's list and hidden. A wheel with 15 children therefore yields variants Wheel_1 to
/// Wheel_14 in slots 0 to 13. Does nothing when ManualCustomized is set.
/// </summary>
public void DeactivateWheels()
	{
		if (!ManualCustomized)
		{
            if (CarType == 1)
            {
                for (int i = 1; i <= 4; i++)
                {
                    GameObject CurWheel = (GameObject)GetType().GetField("Wheel_" + i).GetValue(this);
                    for (int j = 1; j <= CurWheel.transform.childCount - 1; j++)
                    {
                        if (i == 1) WheelList1[j - 1] = CurWheel.transform.FindChild(
                                                                                      "Wheel_" + j).gameObject;
                        if (i == 2) WheelList2[j - 1] = CurWheel.transform.FindChild(
                                                                                      "Wheel_" + j).gameObject;
                        if (i == 3) WheelList3[j - 1] = CurWheel.transform.FindChild(
                                                                                      "Wheel_" + j).gameObject;
                        if (i == 4) WheelList4[j - 1] = CurWheel.transform.FindChild(
                                                                                      "Wheel_" + j).gameObject;
                        CurWheel.transform.FindChild("Wheel_" + j).gameObject.SetActive(false);
                    }
                }
            }
		}
	}

	/// <summary>
	/// Redraws the whole look from the Selected values, and does nothing when ManualCustomized is
	/// set. The wheel lists are rebuilt and every variant is hidden first, so only the selected
	/// variant ends up visible.
	/// </summary>
	public void SetCarCustomization()
	{	
		if (!ManualCustomized)
		{
		    FindWheels ();
            DeactivateWheels();
			GameObject CurrentWheel;
		
			// Renderer.materials returns a copy of the array, so the edited array has to be
			// assigned back below before the body changes.
			Material[] materials = Body.GetComponent<MeshRenderer>().materials;
		    if (CarType == 1)
		    {
                materials[BodyShaderNum] = Resources.Load<Material>("Materials/Body_" + SelectedPaint);
                materials[GlassShaderNum] = Resources.Load<Material>("Materials/Glass_" + SelectedGlass);
                // The decal slot is reset to the alpha0 texture so that a previous decal does not
                // remain. SelectedDecals 1 keeps alpha0, and a higher n uses TempCarDecals[n - 1].
                materials[BodyShaderNum].SetTexture("_DecalMap", null);
                materials[BodyShaderNum].SetTexture("_DecalMap",
                                                    Resources.Load<Texture2D>("Decals/alpha0"));
                if (SelectedDecals - 1 > 0)
                    materials[BodyShaderNum].SetTexture("_DecalMap", TempCarDecals[SelectedDecals - 1]);
                // The reflection cubemap is flagged stale here and rebuilt by Regenerate at the
                // end, once the new materials are in place.
                Body.GetComponent<RenderCubemapReflection>().CubeMapCreated = false;              
                Body.GetComponent<MeshRenderer>().materials = materials;
                for (int i = 1; i <= 4; i++)
                {
                    // A neon value of 1 means no neon, and the four NeonLight renderers are
                    // hidden. Any higher value loads Materials/Neon_n onto them.
                    if (SelectedNeon > 1)
                    {
                        transform.FindChild("NeonLight_" + i).gameObject.GetComponent<MeshRenderer>().enabled = true;
                        transform.FindChild("NeonLight_" + i).gameObject.GetComponent<MeshRenderer>().material =
                            Resources.Load<Material>("Materials/Neon_" + SelectedNeon);
                    }
                    else
                    {
                        transform.FindChild("NeonLight_" + i).gameObject.GetComponent<MeshRenderer>().enabled = false;
                    }
                }
                for (int i = 1; i <= 4; i++)
                {
                    CurrentWheel = null;
                    // SelectedWheels n shows variant n, from slot n - 1, on all four wheels, so it
                    // must lie between 1 and 14.
                    if (i == 1) CurrentWheel = WheelList1[SelectedWheels - 1];
                    if (i == 2) CurrentWheel = WheelList2[SelectedWheels - 1];
                    if (i == 3) CurrentWheel = WheelList3[SelectedWheels - 1];
                    if (i == 4) CurrentWheel = WheelList4[SelectedWheels - 1];

                    CurrentWheel.SetActive(true);
                    CurrentWheel.GetComponent<MeshRenderer>().material = Resources.Load<Material>(
                                                                                                           "Materials/Wheel_" + SelectedWheelsColor);
                    // Wheels take the fixed StaticWheelCubemap rather than a regenerated one.
                    CurrentWheel.GetComponent<MeshRenderer>().material.SetTexture("_Cube", StaticWheelCubemap);	
                }
            }

            // Trucks skip the regeneration. Forklifts run it even though none of their materials
            // were changed.
            if (CarType != 2)
                Body.GetComponent<RenderCubemapReflection>().Regenerate();
		
		}
	}

	/// <summary>
	/// Keys join the ID and the field name without a separator, so CarID 7 gives "Car_7Speed".
	/// LoadCar must read the same strings.
	/// </summary>
	public void SaveUpgrades()
	{
		PlayerPrefs.SetInt("Car_" + CarID +"Strength", Upgrade_Strength);
		PlayerPrefs.SetInt("Car_" + CarID +"Speed", Upgrade_Speed);
		PlayerPrefs.SetInt("Car_" + CarID +"Handling", Upgrade_Handling);
		PlayerPrefs.SetInt("Car_" + CarID +"Nitro", Upgrade_Nitro);
		PlayerPrefs.SetInt("Car_" + CarID +"Acceleration", Upgrade_Acceleration);
	}

	/// <summary>
	/// Writes the selections, the upgrade levels and every ownership flag, as 1 or 0, under keys
	/// such as "Car_7SelectedPaint" and "Car_7Bought_Paint_3".
	/// </summary>
	public void SaveCar()
	{
		PlayerPrefs.SetInt("Car_" + CarID + "SelectedPaint", SelectedPaint);
		PlayerPrefs.SetInt("Car_" + CarID + "SelectedDecals", SelectedDecals);
		PlayerPrefs.SetInt("Car_" + CarID + "SelectedWheels", SelectedWheels);
		PlayerPrefs.SetInt("Car_" + CarID + "SelectedWheelsColor", SelectedWheelsColor);
		PlayerPrefs.SetInt("Car_" + CarID + "SelectedGlass", SelectedGlass);
		PlayerPrefs.SetInt("Car_" + CarID + "SelectedNeon", SelectedNeon);
		
		SaveUpgrades();
		
		for (int i = 1; i <= 10; i++)
		{
			PlayerPrefs.SetInt("Car_" + CarID + "Bought_Paint_" + i, (bool)GetType().GetField("Bought_Paint_" + i).GetValue(this) ? 1 : 0);
		}
		for (int i = 1; i <= 14; i++)
		{
			PlayerPrefs.SetInt("Car_" + CarID + "Bought_Decals_" + i, (bool)GetType().GetField("Bought_Decals_" + i).GetValue(this) ? 1 : 0);
		}
		for (int i = 1; i <= 14; i++)
		{
			PlayerPrefs.SetInt("Car_" + CarID + "Bought_Wheels_" + i, (bool)GetType().GetField("Bought_Wheels_" + i).GetValue(this) ? 1 : 0);
		}
		for (int i = 1; i <= 10; i++)
		{
			PlayerPrefs.SetInt("Car_" + CarID + "Bought_WheelsColor_" + i, (bool)GetType().GetField("Bought_WheelsColor_" + i).GetValue(this) ? 1 : 0);
		}
		for (int i = 1; i <= 10; i++)
		{
			PlayerPrefs.SetInt("Car_" + CarID + "Bought_Glass_" + i, (bool)GetType().GetField("Bought_Glass_" + i).GetValue(this) ? 1 : 0);
		}
		for (int i = 1; i <= 10; i++)
		{
			PlayerPrefs.SetInt("Car_" + CarID + "Bought_Neon_" + i, (bool)GetType().GetField("Bought_Neon_" + i).GetValue(this) ? 1 : 0);
		}
	}

	/// <summary>
	/// Reads back what SaveCar wrote. A key never written reads as 0, which leaves a selection at 0
	/// and a flag false, since only a stored 1 counts as owned.
	/// </summary>
	public void LoadCar()
	{
        
		SelectedPaint = PlayerPrefs.GetInt("Car_" + CarID + "SelectedPaint");
		SelectedDecals = PlayerPrefs.GetInt("Car_" + CarID + "SelectedDecals");
		SelectedWheels = PlayerPrefs.GetInt("Car_" + CarID + "SelectedWheels");
		SelectedWheelsColor = PlayerPrefs.GetInt("Car_" + CarID + "SelectedWheelsColor");
		SelectedGlass = PlayerPrefs.GetInt("Car_" + CarID + "SelectedGlass");
		SelectedNeon = PlayerPrefs.GetInt("Car_" + CarID + "SelectedNeon");
		
		Upgrade_Strength =	PlayerPrefs.GetInt("Car_" + CarID +"Strength");
		Upgrade_Speed =		PlayerPrefs.GetInt("Car_" + CarID +"Speed");
		Upgrade_Handling =	PlayerPrefs.GetInt("Car_" + CarID +"Handling");
		Upgrade_Nitro =		PlayerPrefs.GetInt("Car_" + CarID +"Nitro");
		Upgrade_Acceleration = PlayerPrefs.GetInt("Car_" + CarID +"Acceleration");

		Bought_Paint_1 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Paint_1") == 1 ? true : false;
		Bought_Paint_2 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Paint_2") == 1 ? true : false;
		Bought_Paint_3 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Paint_3") == 1 ? true : false;
		Bought_Paint_4 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Paint_4") == 1 ? true : false;
		Bought_Paint_5 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Paint_5") == 1 ? true : false;
		Bought_Paint_6 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Paint_6") == 1 ? true : false;
		Bought_Paint_7 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Paint_7") == 1 ? true : false;
		Bought_Paint_8 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Paint_8") == 1 ? true : false;
		Bought_Paint_9 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Paint_9") == 1 ? true : false;
		Bought_Paint_10 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Paint_10") == 1 ? true : false;
		Bought_Decals_1 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Decals_1") == 1 ? true : false;
		Bought_Decals_2 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Decals_2") == 1 ? true : false;
		Bought_Decals_3 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Decals_3") == 1 ? true : false;
		Bought_Decals_4 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Decals_4") == 1 ? true : false;
		Bought_Decals_5 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Decals_5") == 1 ? true : false;
		Bought_Decals_6 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Decals_6") == 1 ? true : false;
		Bought_Decals_7 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Decals_7") == 1 ? true : false;
		Bought_Decals_8 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Decals_8") == 1 ? true : false;
		Bought_Decals_9 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Decals_9") == 1 ? true : false;
		Bought_Decals_10 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Decals_10") == 1 ? true : false;
		Bought_Decals_11 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Decals_11") == 1 ? true : false;
		Bought_Decals_12 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Decals_12") == 1 ? true : false;
		Bought_Decals_13 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Decals_13") == 1 ? true : false;
		Bought_Decals_14 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Decals_14") == 1 ? true : false;
		Bought_Wheels_1 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Wheels_1") == 1 ? true : false;
		Bought_Wheels_2 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Wheels_2") == 1 ? true : false;
		Bought_Wheels_3 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Wheels_3") == 1 ? true : false;
		Bought_Wheels_4 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Wheels_4") == 1 ? true : false;
		Bought_Wheels_5 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Wheels_5") == 1 ? true : false;
		Bought_Wheels_6 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Wheels_6") == 1 ? true : false;
		Bought_Wheels_7 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Wheels_7") == 1 ? true : false;
		Bought_Wheels_8 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Wheels_8") == 1 ? true : false;
		Bought_Wheels_9 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Wheels_9") == 1 ? true : false;
		Bought_Wheels_10 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Wheels_10") == 1 ? true : false;
		Bought_Wheels_11 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Wheels_11") == 1 ? true : false;
		Bought_Wheels_12 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Wheels_12") == 1 ? true : false;
		Bought_Wheels_13 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Wheels_13") == 1 ? true : false;
		Bought_Wheels_14 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Wheels_14") == 1 ? true : false;
		Bought_WheelsColor_1 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_WheelsColor_1") == 1 ? true : false;
		Bought_WheelsColor_2 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_WheelsColor_2") == 1 ? true : false;
		Bought_WheelsColor_3 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_WheelsColor_3") == 1 ? true : false;
		Bought_WheelsColor_4 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_WheelsColor_4") == 1 ? true : false;
		Bought_WheelsColor_5 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_WheelsColor_5") == 1 ? true : false;
		Bought_WheelsColor_6 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_WheelsColor_6") == 1 ? true : false;
		Bought_WheelsColor_7 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_WheelsColor_7") == 1 ? true : false;
		Bought_WheelsColor_8 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_WheelsColor_8") == 1 ? true : false;
		Bought_WheelsColor_9 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_WheelsColor_9") == 1 ? true : false;
		Bought_WheelsColor_10 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_WheelsColor_10") == 1 ? true : false;
		Bought_Glass_1 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Glass_1") == 1 ? true : false;
		Bought_Glass_2 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Glass_2") == 1 ? true : false;
		Bought_Glass_3 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Glass_3") == 1 ? true : false;
		Bought_Glass_4 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Glass_4") == 1 ? true : false;
		Bought_Glass_5 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Glass_5") == 1 ? true : false;
		Bought_Glass_6 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Glass_6") == 1 ? true : false;
		Bought_Glass_7 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Glass_7") == 1 ? true : false;
		Bought_Glass_8 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Glass_8") == 1 ? true : false;
		Bought_Glass_9 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Glass_9") == 1 ? true : false;
		Bought_Glass_10 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Glass_10") == 1 ? true : false;
		Bought_Neon_1 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Neon_1") == 1 ? true : false;
		Bought_Neon_2 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Neon_2") == 1 ? true : false;
		Bought_Neon_3 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Neon_3") == 1 ? true : false;
		Bought_Neon_4 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Neon_4") == 1 ? true : false;
		Bought_Neon_5 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Neon_5") == 1 ? true : false;
        Bought_Neon_6 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Neon_6") == 1 ? true : false;
        Bought_Neon_7 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Neon_7") == 1 ? true : false;
        Bought_Neon_8 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Neon_8") == 1 ? true : false;
        Bought_Neon_9 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Neon_9") == 1 ? true : false;
        Bought_Neon_10 = PlayerPrefs.GetInt("Car_" + CarID + "Bought_Neon_10") == 1 ? true : false;
	}

	/// <summary>
	/// Type must be one of "Paint", "Glass", "Decal", "Wheel", "WheelsColor" or "Neon", with ID in
	/// that kind's range. Anything else sets no flag but still saves. The save writes the current
	/// selections and upgrade levels too, and the reload reads those same values back.
	/// </summary>
	public void UnlockItem(string Type, int ID)
	{
		if (Type == "Paint")
		{
			if (ID == 1) Bought_Paint_1 = true;
			if (ID == 2) Bought_Paint_2 = true;
			if (ID == 3) Bought_Paint_3 = true;
			if (ID == 4) Bought_Paint_4 = true;
			if (ID == 5) Bought_Paint_5 = true;
			if (ID == 6) Bought_Paint_6 = true;
			if (ID == 7) Bought_Paint_7 = true;
			if (ID == 8) Bought_Paint_8 = true;
			if (ID == 9) Bought_Paint_9 = true;
			if (ID == 10)Bought_Paint_10 = true;
		}
		if (Type == "Glass")
		{
			if (ID == 1) Bought_Glass_1 = true;
			if (ID == 2) Bought_Glass_2 = true;
			if (ID == 3) Bought_Glass_3 = true;
			if (ID == 4) Bought_Glass_4 = true;
			if (ID == 5) Bought_Glass_5 = true;
			if (ID == 6) Bought_Glass_6 = true;
			if (ID == 7) Bought_Glass_7 = true;
			if (ID == 8) Bought_Glass_8 = true;
			if (ID == 9) Bought_Glass_9 = true;
			if (ID == 10)Bought_Glass_10 = true;
		}
		if (Type == "Decal")
		{
			if (ID == 1) 	Bought_Decals_1 = true;
			if (ID == 2) 	Bought_Decals_2 = true;
			if (ID == 3) 	Bought_Decals_3 = true;
			if (ID == 4) 	Bought_Decals_4 = true;
			if (ID == 5) 	Bought_Decals_5 = true;
			if (ID == 6) 	Bought_Decals_6 = true;
			if (ID == 7) 	Bought_Decals_7 = true;
			if (ID == 8) 	Bought_Decals_8 = true;
			if (ID == 9) 	Bought_Decals_9 = true;
			if (ID == 10) 	Bought_Decals_10 = true;
			if (ID == 11) 	Bought_Decals_11 = true;
			if (ID == 12) 	Bought_Decals_12 = true;
			if (ID == 13) 	Bought_Decals_13 = true;
			if (ID == 14) 	Bought_Decals_14 = true;
		}
		if (Type == "Wheel")
		{
			if (ID == 1) 	Bought_Wheels_1 = true;
			if (ID == 2) 	Bought_Wheels_2 = true;
			if (ID == 3) 	Bought_Wheels_3 = true;
			if (ID == 4) 	Bought_Wheels_4 = true;
			if (ID == 5) 	Bought_Wheels_5 = true;
			if (ID == 6) 	Bought_Wheels_6 = true;
			if (ID == 7) 	Bought_Wheels_7 = true;
			if (ID == 8) 	Bought_Wheels_8 = true;
			if (ID == 9) 	Bought_Wheels_9 = true;
			if (ID == 10) 	Bought_Wheels_10 = true;
			if (ID == 11) 	Bought_Wheels_11 = true;
			if (ID == 12) 	Bought_Wheels_12 = true;
			if (ID == 13) 	Bought_Wheels_13 = true;
			if (ID == 14) 	Bought_Wheels_14 = true;
		}
		if (Type == "WheelsColor")
		{
			if (ID == 1) Bought_WheelsColor_1 = true;
			if (ID == 2) Bought_WheelsColor_2 = true;
			if (ID == 3) Bought_WheelsColor_3 = true;
			if (ID == 4) Bought_WheelsColor_4 = true;
			if (ID == 5) Bought_WheelsColor_5 = true;
			if (ID == 6) Bought_WheelsColor_6 = true;
			if (ID == 7) Bought_WheelsColor_7 = true;
			if (ID == 8) Bought_WheelsColor_8 = true;
			if (ID == 9) Bought_WheelsColor_9 = true;
			if (ID == 10) Bought_WheelsColor_10 = true;
		}
		if (Type == "Neon")
		{
			if (ID == 1) Bought_Neon_1 = 	true;
			if (ID == 2) Bought_Neon_2 = 	true;
			if (ID == 3) Bought_Neon_3 = 	true;
			if (ID == 4) Bought_Neon_4 = 	true;
			if (ID == 5) Bought_Neon_5 = 	true;
			if (ID == 6) Bought_Neon_6 = 	true;
			if (ID == 7) Bought_Neon_7 = 	true;
			if (ID == 8) Bought_Neon_8 = 	true;
			if (ID == 9) Bought_Neon_9 = 	true;
			if (ID == 10) Bought_Neon_10 = 	true;
		}
		SaveCar();
		LoadCar();
	}

	/// <summary>
	/// Picks a random look and draws it without saving, and ignores ManualCustomized. Unity's
	/// integer Random.Range excludes its upper bound. So paint, wheel colour, glass and neon come
	/// from 1 to 10, wheels from 1 to 13, and decals from 1 to one less than the number of decal
	/// textures loaded.
	/// </summary>
	public void RandomizeCar()
	{
		Material[] materials = Body.GetComponent<MeshRenderer>().materials;
		GameObject CurrentWheel;
		int num;
		// The ID is parsed as in Start, but a failed one-character parse leaves num at 0 from
		// TryParse, so CarID becomes 0.
		if (int.TryParse(gameObject.name.Substring(4, 2), out num))
			CarID = num;
		else
		{
			int.TryParse(gameObject.name.Substring(4, 1), out num);
			CarID = num;
		}
		FindDecals(CarID);
		SelectedPaint = Random.Range(1, 11);
		SelectedDecals = Random.Range(1, LoadedDecals.Length);
		SelectedWheels = Random.Range(1, 14);
		SelectedWheelsColor =	Random.Range(1, 11);
		SelectedGlass = Random.Range(1, 11);
		SelectedNeon = Random.Range(1, 11);

		materials[BodyShaderNum] = Resources.Load<Material>("Materials/Body_" + SelectedPaint);
		materials[GlassShaderNum] = Resources.Load<Material>("Materials/Glass_" + SelectedGlass);
        materials[BodyShaderNum].SetTexture("_DecalMap", null);
        materials[BodyShaderNum].SetTexture("_DecalMap", Resources.Load<Texture2D>("Decals/alpha0"));	

		// As in SetCarCustomization, 1 keeps alpha0 and a higher n reads slot n - 1.
		if (SelectedDecals - 1 > 0)
			materials[BodyShaderNum].SetTexture("_DecalMap", TempCarDecals[SelectedDecals - 1]);
		Body.GetComponent<RenderCubemapReflection>().CubeMapCreated = false;
		Body.GetComponent<MeshRenderer>().materials = materials;
		for (int i = 1; i <= 4; i++)
		{
			
			// Unlike in SetCarCustomization, the neon material is loaded even when a neon value of
			// 1 keeps the lights hidden.
			transform.FindChild("NeonLight_" + i).gameObject.GetComponent<MeshRenderer>().enabled = SelectedNeon > 1;
			transform.FindChild("NeonLight_" + i).gameObject.GetComponent<MeshRenderer>().material = Resources.Load<Material>("Materials/Neon_" + SelectedNeon);
		}
		FindWheels();
		DeactivateWheels();
		WheelList1[SelectedWheels - 1].SetActive(true);
		WheelList2[SelectedWheels - 1].SetActive(true);
		WheelList3[SelectedWheels - 1].SetActive(true);
		WheelList4[SelectedWheels - 1].SetActive(true);
		for (int i = 1; i <= 4; i++)
		{
			CurrentWheel = null;
			if (i == 1) CurrentWheel = WheelList1[SelectedWheels - 1];
			if (i == 2) CurrentWheel = WheelList2[SelectedWheels - 1];
			if (i == 3) CurrentWheel = WheelList3[SelectedWheels - 1];
			if (i == 4) CurrentWheel = WheelList4[SelectedWheels - 1];

			CurrentWheel.GetComponent<MeshRenderer>().material = Resources.Load<Material>("Materials/Wheel_" + SelectedWheelsColor);
			// Here each wheel regenerates its own reflection instead of using StaticWheelCubemap.
			CurrentWheel.GetComponent<RenderCubemapReflection>().enabled = true;
			CurrentWheel.GetComponent<RenderCubemapReflection>().Regenerate();
		}
		// The loaded decal array is dropped once used, while TempCarDecals still holds the
		// textures.
		LoadedDecals = null;
		
	}

	public void LightSwitch()
	{

	}

	
	/// <summary>
	/// Maps the class letters E, D, C, B and A to multipliers 1, 1.2, 1.4, 1.6 and 1.8 and to ranks
	/// 1 to 5, so "C" gives 1.4 and 3. Any other string leaves both fields unchanged.
	/// </summary>
	public void CheckCarClass()
	{
		if (Class == "E") 
		{
			CarClass = 1; ClassInt = 1;
		}
		if (Class == "D")
		{
			CarClass = 1.2f; ClassInt = 2;
		}
		if (Class == "C")
		{
			CarClass = 1.4f; ClassInt = 3;
		}
		if (Class == "B")
		{
			CarClass = 1.6f; ClassInt = 4;
		}
		if (Class == "A")
		{
			CarClass = 1.8f; ClassInt = 5;
		}
	}
}
