/*
 * Runs the garage screen where the player picks a car, changes its parts, buys items and upgrades
 * stats. Start spawns a preview car from Resources into TempCar. Every frame, Update raycasts
 * mouse clicks against UI colliders and dispatches on the hit object's name to the Change*,
 * Unlock* and upgrade code, then eases a camera rig toward the preset of the panel in use.
 * Ownership is read by reflection from bool fields named "Bought_<Kind>_<n>": on Vars for cars, on
 * the car's CarUserControl for parts. CheckCorrect folds those flags into CarCorrect, which gates
 * leaving the screen, switching panels and starting a race. Panel switches go through ChangeMenu,
 * which resets everything through SetupMenus and then sets the flags that SetIcons, CheckIcons and
 * the click handlers branch on.
 */
using UnityEngine;
using System.Collections;

public class CustomizeMenu : MonoBehaviour
{
		/// <summary>
		/// Shared game-state component. It supplies money, the selected car, the player name and
		/// the "Bought_Car_&lt;n&gt;" flags, and this class writes changes back through its
		/// SaveGame, DecreaseMoney and UnlockItem.
		/// </summary>
		public Vars Vars;
		//==========================
		//VARIABLES
		//==========================
		//Global
		public int TotalCarAmmount = 1;
		/// <summary>
		/// The Total*Ammount counts are the 1-based wrap limits for the Change* methods and the
		/// paging limits for SetIcons. They must not exceed the number of btn&lt;kind&gt;&lt;n&gt;
		/// texture fields or Bought_&lt;Kind&gt;_&lt;n&gt; fields, because both kinds of field are
		/// fetched by name.
		/// </summary>
		public int TotalWheelAmmount = 1;
		public int TotalPaintAmmount = 1;
		public int TotalDecalAmmount = 1;
		public int TotalNeonAmmount = 1;
		public int TotalGlassAmmount = 1;

		//Menu car
		public int SelectedCar = 1;
		/// <summary>
		/// Set by CheckCorrect whenever the shown car is owned, so it always holds the last owned
		/// car index. Escape and Back restore it when the player leaves while viewing a car they
		/// have not bought.
		/// </summary>
		[HideInInspector]
		public int OriginalSelectedCar = 1;

		//Menu wheels
		public int SelectedWheels = 1;

		//Menu paint
		public int SelectedPaint = 1;

		//Menu decals
		public int SelectedDecals = 1;

		//Menu glass
		public int SelectedGlass = 1;

		//Menu Wheel color
		public int SelectedWheelColor = 1;

		//Menu body
		public int SelectedBody = 1;

		//Costs
		//Car
		public int Car_Cost_1 = 100;
		/// <summary>
		/// Read by reflection as "Car_Cost_" + SelectedCar in UnlockCar and CheckCorrect. A field
		/// must therefore exist for every car index up to TotalCarAmmount; twenty are declared
		/// here.
		/// </summary>
		public int Car_Cost_2 = 100;
		public int Car_Cost_3 = 100;
		public int Car_Cost_4 = 100;
		public int Car_Cost_5 = 100;
		public int Car_Cost_6 = 100;
		public int Car_Cost_7 = 100;
		public int Car_Cost_8 = 100;
		public int Car_Cost_9 = 100;
		public int Car_Cost_10 = 100;
		public int Car_Cost_11 = 100;
		public int Car_Cost_12 = 100;
		public int Car_Cost_13 = 100;
		public int Car_Cost_14 = 100;
		public int Car_Cost_15 = 100;
		public int Car_Cost_16 = 100;
		public int Car_Cost_17 = 100;
		public int Car_Cost_18 = 100;
		public int Car_Cost_19 = 100;
		public int Car_Cost_20 = 100;

		/// <summary>
		/// Flat prices for single parts. Unlike the stat upgrades in Update, these are not scaled
		/// by the car's class.
		/// </summary>
		public int PaintCost = 100;
		public int WheelCost = 100;
		public int GlassCost = 100;
		public int NeonCost = 100;
		public int WheelColorCost = 100;
		public int DecalsCost = 100;
		/// <summary>
		/// Replaces DecalsCost for decal index 14 and above, both in the price ChangeDecal shows
		/// and in the charge UnlockDecal takes.
		/// </summary>
		public int FullSkinCost = 1000;

		//LicensePlate
		public int LicensePlateCost = 100;

		//Sort order

		public string cps1 = "Car Order in Garage";
	
		//Where car is located in car menu
		public int Car_1_Position = 1;

		/// <summary>
		/// True only when the car and every selected part are owned. CheckCorrect recomputes it,
		/// and most exit and navigation handlers call CheckCorrect right before they read it.
		/// </summary>
		public bool CarCorrect;

		#region Customization Menus

		/// <summary>
		/// Hidden on the select panel and shown on every other panel by ChangeMenu.
		/// </summary>
		public GameObject DoneB;
		//NMM
		public GameObject NMM;
		/// <summary>
		/// SearchCarParts shows this text when the spawned car's ClassInt is above
		/// Vars.ClassesUnlocked. UnlockCar also refuses the purchase in that case.
		/// </summary>
		public GameObject ClassUnlockText;
		/// <summary>
		/// Update swaps SpinBtn between these two textures. It decides which one is showing by
		/// comparing the texture name with "BTN_SPIN_OFF", so the SpinOFF asset must have that name
		/// or the blink never alternates.
		/// </summary>
		public Texture2D SpinON;

		public Texture2D SpinOFF;
		public Texture2D APzero;
		GameObject Cars;
		[HideInInspector]
		public GameObject TempCar;
		GameObject LicensePlateFront;
		GameObject LicensePlateBack;
		public GameObject LicensePlateInput;
		public UILabel Up1;
		public UILabel Up2;
		public UILabel Up3;
		public UILabel Up4;
		public UILabel Up5;

		public UITexture SpinBtn;
		/// <summary>
		/// Seconds gathered since the spin button last toggled. It is reset to zero at each toggle,
		/// giving one swap about every half second.
		/// </summary>
		float spinbtntim;
		/// <summary>
		/// Fraction of the remaining gap the camera closes each frame, so the approach slows down
		/// and depends on frame rate. Example: from 0 to a target of 100 degrees the angle goes 15,
		/// 27.75, and so on; 0.85^n drops below 0.01 after about 29 frames, which is when it comes
		/// within the 1-degree tolerance.
		/// </summary>
		float CamSpeed = 0.15f;
		[HideInInspector]
		public bool EditCar = true;
		/// <summary>
		/// For each preset, x, y and z are the local Euler angles for CustomCam, and w is the local
		/// z position of its "Main Camera" child, which sets the viewing distance.
		/// </summary>
		Vector4 PosEditWheels = new Vector4(56, 192, 7, -4);
		Vector4 PosEditPaint = new Vector4(68, 169, 352, -6);
		Vector4 PosEditLicensePlate = new Vector4(15, -94, 34, -4.5f);
		Vector4 PosEditGlass = new Vector4(66, 221, 26, -4);
		Vector4 PosEditCar = new Vector4(61, 219, 25, -6);
		/// <summary>
		/// Looked up again each frame inside whichever Edit block runs.
		/// </summary>
		GameObject CamChild;

		//Icons
		public GameObject CustomCam;
		/// <summary>
		/// Buy button. Its "CostLabel" child shows a price formatted by TurnIntToString. The
		/// Change* methods show or hide it for the item just picked, and CheckCorrect shows it
		/// whenever anything on the car is unowned.
		/// </summary>
		public GameObject Icon_Unlock;
		public GameObject PlateUnlock;
		public GameObject PlateLock;
		public GameObject Icon_Left;
		public GameObject Icon_Right;
		/// <summary>
		/// Icon slots are also fetched by the name "Icon_" + n through reflection. The loops in
		/// SetupMenus, SetIcons and CheckIcons visit only slots 1 to 5, while the click handler
		/// also accepts Icon_6.
		/// </summary>
		public GameObject Icon_1;
		public GameObject Icon_2;
		public GameObject Icon_3;
		public GameObject Icon_4;
		public GameObject Icon_5;
		public GameObject Icon_6;
	
		//Icon Textures
		public Texture2D btncar1;
		/// <summary>
		/// Slot textures are fetched by reflection as prefix + index. The index is also read back
		/// from the asset's name (its last one or two characters), so every asset name must end in
		/// its index for the paging and lock overlays to stay in step.
		/// </summary>
		public Texture2D btncar2;
		public Texture2D btncar3;
		public Texture2D btncar4;
		public Texture2D btncar5;
		public Texture2D btncar6;
		public Texture2D btncar7;
		public Texture2D btncar8;
		public Texture2D btncar9;
		public Texture2D btncar10;
		public Texture2D btncar11;
		public Texture2D btncar12;
		public Texture2D btncar13;
		public Texture2D btncar14;
		public Texture2D btncar15;
		public Texture2D btncar16;
		public Texture2D btncar17;
		public Texture2D btncar18;
		public Texture2D btncar19;
		public Texture2D btncar20;
		/// <summary>
		/// Fourteen decal textures are declared. ChangeDecal and UnlockDecal price index 14 and
		/// above at FullSkinCost.
		/// </summary>
		public Texture2D btndecail1;
		public Texture2D btndecail2;
		public Texture2D btndecail3;
		public Texture2D btndecail4;
		public Texture2D btndecail5;
		public Texture2D btndecail6;
		public Texture2D btndecail7;
		public Texture2D btndecail8;
		public Texture2D btndecail9;
		public Texture2D btndecail10;
		public Texture2D btndecail11;
		public Texture2D btndecail12;
		public Texture2D btndecail13;
		public Texture2D btndecail14;
		public Texture2D btnglass1;
		public Texture2D btnglass2;
		public Texture2D btnglass3;
		public Texture2D btnglass4;
		public Texture2D btnglass5;
		public Texture2D btnglass6;
		public Texture2D btnglass7;
		public Texture2D btnglass8;
		public Texture2D btnglass9;
		public Texture2D btnglass10;

		public Texture2D btnneon1;
		public Texture2D btnneon2;
		public Texture2D btnneon3;
		public Texture2D btnneon4;
		public Texture2D btnneon5;
		public Texture2D btnneon6;
		public Texture2D btnneon7;
		public Texture2D btnneon8;
		public Texture2D btnneon9;
		public Texture2D btnneon10;

		public Texture2D btnpaint1;
		public Texture2D btnpaint2;
		public Texture2D btnpaint3;
		public Texture2D btnpaint4;
		public Texture2D btnpaint5;
		public Texture2D btnpaint6;
		public Texture2D btnpaint7;
		public Texture2D btnpaint8;
		public Texture2D btnpaint9;
		public Texture2D btnpaint10;
		public Texture2D btnwheel1;
		public Texture2D btnwheel2;
		public Texture2D btnwheel3;
		public Texture2D btnwheel4;
		public Texture2D btnwheel5;
		public Texture2D btnwheel6;
		public Texture2D btnwheel7;
		public Texture2D btnwheel8;
		public Texture2D btnwheel9;
		public Texture2D btnwheel10;
		public Texture2D btnwheel11;
		public Texture2D btnwheel12;
		public Texture2D btnwheel13;
		public Texture2D btnwheel14;

		//Selection
		[HideInInspector]
		public bool EditWheels;
		/// <summary>
		/// Each Edit flag picks the camera preset Update eases toward. ChangeMenu sets one of them,
		/// and the Update block for a flag clears it once the rig has arrived.
		/// </summary>
		[HideInInspector]
		public bool EditPaint;
		[HideInInspector]
		public bool EditGlass;
		[HideInInspector]
		public bool EditLicensePlate;

		//Menus
		public GameObject PaintMenu;
		/// <summary>
		/// SetupMenus hides these panels and ChangeMenu shows the ones for the chosen name. Glass
		/// and neon mode both activate NeonMenu and GlassMenu together.
		/// </summary>
		public GameObject WheelMenu;
		public GameObject NeonMenu;
		public GameObject CarMenu;
		public GameObject LicensePlateMenu;
		public GameObject GlassMenu;
		public GameObject SelectMenu;
		public GameObject IconHolder;
		#endregion

		#region Accessories modifiers

		//Storing which menu
		[HideInInspector]
		public bool GlassMenuActive;
		/// <summary>
		/// These flags tell apart two modes that share one panel: paint or decal on PaintMenu,
		/// wheel or wheel colour on WheelMenu, glass or neon on GlassMenu. SetupMenus does not
		/// touch them; ChangeMenu and the Done, Back and Escape paths set them.
		/// </summary>
		[HideInInspector]
		public bool NeonMenuActive;
		[HideInInspector]
		public bool PaintMenuActive;
		[HideInInspector]
		public bool DecalMenuActive;
		[HideInInspector]
		public bool WheelMenuActive;
		[HideInInspector]
		public bool WheelColorMenuActive;

		#endregion

		#region Sounds
		public AudioClip ClickSound;
		public AudioClip BuySound;
		public AudioClip EditSound;
		public AudioClip PaintSound;
		public AudioClip TransitionSound;
		/// <summary>
		/// Each source is made in Start by SetUpEngineAudioSource. The handlers pass the clip again
		/// to PlayOneShot, so the clip stored on the source does not decide what plays.
		/// </summary>
		[HideInInspector]
		public AudioSource ClickSoundSource;
		[HideInInspector]
		public AudioSource EditSoundSource;
		[HideInInspector]
		public AudioSource PaintSoundSource;
		[HideInInspector]
		public AudioSource BuySoundSource;
		#endregion
	
		/// <summary>
		/// Adds a new AudioSource to Camera.main on each call, so Start leaves four sources on that
		/// camera. The scene therefore needs a camera tagged MainCamera. The defaults give a
		/// non-looping, half-volume source with Doppler turned off.
		/// </summary>
		AudioSource SetUpEngineAudioSource (AudioClip clip, float vol = 0.5f)
		{
				//Make a new game object
				AudioSource newAudio = Camera.main.gameObject.AddComponent<AudioSource> ();
				//Setup the AudioSource
				newAudio.clip = clip;
				newAudio.volume = vol;
				newAudio.loop = false;
				newAudio.minDistance = 5;
				newAudio.dopplerLevel = 0;
				return newAudio;
		}

		/// <summary>
		/// Hides the buy button. ChangeCar calls it after spawning a new car, before CheckCorrect
		/// decides whether the button returns.
		/// </summary>
		public void ResetVars ()
		{
				Icon_Unlock.SetActive (false);
		}
	
		/// <summary>
		/// Formats prices and money with a dot as the thousands separator for values of four to
		/// seven digits; other lengths are returned unchanged, so 999 stays "999".
		/// </summary>
		string TurnIntToString (int Number)
		{
				string ConvertedNumber = Number.ToString ();

				// The dot goes after the digits that come before the last three. For example,
				// "1500" becomes "1.500", "25000" becomes "25.000" and "250000" becomes "250.000".
				if (ConvertedNumber.Length == 4) {
						ConvertedNumber = ConvertedNumber.Insert (1, ".");
				} else if (ConvertedNumber.Length == 5) {
						ConvertedNumber = ConvertedNumber.Insert (2, ".");
				} else if (ConvertedNumber.Length == 6) {
						ConvertedNumber = ConvertedNumber.Insert (3, ".");
				} else if (ConvertedNumber.Length == 7) {
						// The second dot goes at index 5 because the first insert made the string
						// one character longer: "1234567" becomes "1.234567" and then "1.234.567".
						ConvertedNumber = ConvertedNumber.Insert (1, ".");
						ConvertedNumber = ConvertedNumber.Insert (5, ".");
				}
		
				return ConvertedNumber;
		}

		/// <summary>
		/// The order matters. Audio sources come first because the handlers play them. The car
		/// index is read from Vars before SetCar spawns TempCar. SetupMenus and ChangeMenu come
		/// after that because the icon and ownership checks read TempCar's CarUserControl.
		/// </summary>
		void Start ()
		{
				ClickSoundSource = SetUpEngineAudioSource (ClickSound);
				EditSoundSource = SetUpEngineAudioSource (EditSound);
				PaintSoundSource = SetUpEngineAudioSource (PaintSound);
				BuySoundSource = SetUpEngineAudioSource (BuySound);

				// Starts the screen on the car stored in Vars, so the player returns to the car
				// they last chose.
				SelectedCar = Vars.SelectedCar;
				//Set data
				PlayerPrefs.SetInt ("PopOpen", 0);
				SetCar ();
				SetupMenus ();
		
				// Opens the top-level panel and sets EditCar, so the camera eases to the car
				// preset.
				ChangeMenu ("SelectMenu");

				//Set label to your money
				GameObject MoneyLabel = GameObject.Find ("MoneyLabel");
				// Plain ToString here; UpdateUpgradePrices, which runs later in Start, rewrites
				// this label with dot separators.
				MoneyLabel.GetComponent<UILabel> ().text = Vars.Money.ToString ();

				// The name input gets the stored name both as its placeholder and as its value,
				// and the label shows it too.
				GameObject.Find ("ChangeNameButton").GetComponent<UIInput> ().defaultText = Vars.PlayerName;
				GameObject.Find ("ChangeNameButton").GetComponent<UIInput> ().value = Vars.PlayerName;
				GameObject.Find ("ChangePlayerNameLabel").GetComponent<UILabel> ().text = Vars.PlayerName;

				// Without the name unlock, the label is hidden and the unlock button stays. That
				// button then writes reward code 2 when clicked.
				if (Vars.PlayerNameUnlocked) {
						GameObject.Find ("UnlockNameButton").SetActive (false);
				} else {
						GameObject.Find ("ChangePlayerNameLabel").GetComponent<UILabel> ().enabled = false;
				}

				// Fills the five upgrade price labels for the car SetCar just spawned.
				UpdateUpgradePrices ();

				// May open the rating popup and disable this component. Update then stops running
				// until something enables the component again.
				AskForRating ();
		
		}

		/// <summary>
		/// Handles four jobs each frame, in this order: the spin button blink, the Escape key,
		/// mouse clicks on named colliders, and camera easing toward the active preset.
		/// </summary>
		void Update ()
		{
				// The button blinks only while spins are left; when they run out, it keeps
				// whichever texture it showed last.
				if (Vars.SpinsLeft > 0) {

						spinbtntim += Time.deltaTime;

						if (spinbtntim > 0.5f) {
								spinbtntim = 0;
								// Compares by asset name rather than by reference, so the check
								// depends on the OFF texture being named "BTN_SPIN_OFF".
								if (SpinBtn.mainTexture.name == "BTN_SPIN_OFF") {
										SpinBtn.mainTexture = SpinON;
								} else {
										SpinBtn.mainTexture = SpinOFF;
								}
						}
				}



				// Escape follows the same logic as BackButton. If the NMM panel is open, it closes
				// it. If the car is valid, it leaves the scene from the select panel or returns to
				// the select panel from a sub-panel. Otherwise it undoes unowned choices instead
				// of leaving.
				if (Input.GetKeyDown (KeyCode.Escape)) {

						ClickSoundSource.PlayOneShot (ClickSound);
						// Refreshes CarCorrect so the decision below sees the car as it looks now.
						CheckCorrect ();

						if (NMM.activeSelf) {

								NMM.SetActive (false);

						} else if (CarCorrect) {

								if (SelectMenu.activeSelf) {
										// The loader coroutine gets only two flags, so the target
										// is stored under LoadSceneNumber just before it starts.
										PlayerPrefs.SetInt ("LoadSceneNumber", 1);
										StartCoroutine (LoadMaster.instance.LoadSceneFunction (false, false));
				
								} else {

										//Get rid of extra crap
										DecalMenuActive = false;
										// Clears the secondary modes before returning to the
										// select panel. This matters because some click branches
										// test these flags without checking which panel is shown;
										// for example, the paint paging branch fires whenever
										// WheelColorMenuActive is set.
										WheelColorMenuActive = false;
										NeonMenuActive = false;

										ChangeMenu ("SelectMenu");
																
								}

						} else {

								// If the shown car itself is not owned, the player goes back to
								// the last owned car. If the car is owned, it is some part that is
								// unowned, and that is reset through BackToOriginal. The
								// reflection lookup needs a Bought_Car_ field on Vars for
								// SelectedCar.
								if (!(bool)(Vars.GetType ().GetField ("Bought_Car_" + SelectedCar).GetValue (Vars))) {
										//Revert changes
										SelectedCar = OriginalSelectedCar;
										Vars.SelectedCar = SelectedCar;
										// ChangeCar destroys the preview and spawns the restored
										// car again, so the part selections come back from that
										// prefab.
										ChangeCar ();

										// Recomputes ownership after the revert so the buy button
										// and the lock overlays match the restored car.
										CheckCorrect ();
										CheckIcons ();
								} else {
										//Revert changes
										TempCar.GetComponent<CarUserControl> ().BackToOriginal ();

										// CheckCorrect stores each owned part index in the
										// Original* fields of CarUserControl, and those are the
										// restore points BackToOriginal has available.
										CheckCorrect ();
										CheckIcons ();
								}

						}
				}



				// Buttons are found by raycasting from the UICamera and comparing the hit
				// transform's name. Renaming a button object in the scene silently disconnects its
				// handler below.
				Camera cam = GameObject.Find ("UICamera").camera;
				RaycastHit hit;
				Ray ray = cam.ScreenPointToRay (Input.mousePosition);

				// Each handler below is a separate if, not an else-if, so a single hit is tested
				// against every name and mode check in turn.
				if (Input.GetMouseButtonDown (0)) {

						if (Physics.Raycast (ray, out hit)) {
								// Logs the name of every clicked collider.
								print (hit.transform.name);

								// The two ad buttons only write a code (3 or 1) under
								// SupersonicReward; this component does nothing else with the
								// click.
								if (hit.transform.name == "OfferAdsButton") {
										ClickSoundSource.PlayOneShot (ClickSound);

										PlayerPrefs.SetInt ("SupersonicReward", 3);
								}

								if (hit.transform.name == "RewardAdsButton") {
										ClickSoundSource.PlayOneShot (ClickSound);

										PlayerPrefs.SetInt ("SupersonicReward", 1);
								}

								// Opens the casino overlay only when the car is valid. Otherwise
								// it reverts parts through BackToOriginal. It uses CarCorrect from
								// the last check, because no CheckCorrect call comes first here.
								if (hit.transform.name == "WOF_Btn") {
										if (CarCorrect) {

												// GameObject.Find returns only active objects, so
												// "housead" must still be active when this runs.
												GameObject.Find ("housead").SetActive (false);

												Vars.SaveGame ();

												// The overlay is parented to the UICamera with a
												// fixed local offset and scale. The shop and level
												// popups further down go under "UI Root" at the
												// origin instead.
												GameObject p = (GameObject)GameObject.Instantiate (Resources.Load ("Menus/Casino", typeof(GameObject)));
												p.transform.parent = GameObject.Find ("UICamera").transform;
												p.transform.localPosition = new Vector3 (23f, 13.126f, 0);
												p.transform.localScale = new Vector3 (0.9310214f, 0.9310214f, 0.9310214f);
						
												// Disabling this component stops Update, so clicks
												// that reach colliders behind the overlay are
												// ignored until the component is enabled again.
												this.enabled = false;
										} else {
												TempCar.GetComponent<CarUserControl> ().BackToOriginal ();
										}
								}

								// Shop button: same flow as the casino button, but it rechecks
								// ownership first and opens the shop popup under UI Root.
								if (hit.transform.name == "Shop_btn") {
					
										ClickSoundSource.PlayOneShot (ClickSound);

										CheckCorrect ();

					
										if (CarCorrect) {

												GameObject.Find ("housead").SetActive (false);

												Vars.SaveGame ();
						
												// Saving before spawning the popup keeps the owned
												// state on disk while this screen is paused.
												GameObject p = (GameObject)GameObject.Instantiate (Resources.Load ("Menus/POP_SHOP", typeof(GameObject)));
												p.transform.parent = GameObject.Find ("UI Root").transform;
												p.transform.localPosition = new Vector3 (0f, 0f, 0);
												p.transform.localScale = new Vector3 (1f, 1f, 1f);
						
												this.enabled = false;
										} else {
												TempCar.GetComponent<CarUserControl> ().BackToOriginal ();
										}
								}

								// Only forwards to Vars.MoreGames; nothing on this screen changes.
								if (hit.transform.name == "more_btn") {

										ClickSoundSource.PlayOneShot (ClickSound);

										Vars.MoreGames ();

								}
				

								if (hit.transform.name == "PreviousCar") {
										ClickSoundSource.PlayOneShot (ClickSound);
										// The Change* calls take an absolute index, so the arrows pass
										// the neighbour of the current one, wrapped into range.
										StartChangingCar (SelectedCar - 1);
								}
								if (hit.transform.name == "NextCar") {
										ClickSoundSource.PlayOneShot (ClickSound);
										// StartChangingCar wraps an index that is out of range.
										// With TotalCarAmmount 8, moving back from car 1 passes 0,
										// which becomes 8, and moving forward from car 8 passes 9,
										// which becomes 1.
										StartChangingCar (SelectedCar + 1);
								}
								if (hit.transform.name == "PreviousWheel") {
										ClickSoundSource.PlayOneShot (ClickSound);
										// Maps a 1-based index to the previous one with
										// wraparound. With TotalWheelAmmount 14, wheel 1 gives
										// (1+12)%14+1 = 14 and wheel 5 gives 17%14+1 = 4.
										ChangeWheel ((TempCar.GetComponent<CarUserControl> ().SelectedWheels + TotalWheelAmmount - 2) % TotalWheelAmmount + 1);
								}
								if (hit.transform.name == "NextWheel") {
										ClickSoundSource.PlayOneShot (ClickSound);
										// The next 1-based index with wraparound: w % N + 1, so
										// with 14 wheels, 14 goes to 1 and 5 goes to 6.
										ChangeWheel (TempCar.GetComponent<CarUserControl> ().SelectedWheels % TotalWheelAmmount + 1);
								}
								if (hit.transform.name == "NextPaint") {
										ClickSoundSource.PlayOneShot (ClickSound);
										ChangePaint (TempCar.GetComponent<CarUserControl> ().SelectedPaint % TotalPaintAmmount + 1);
								}
								if (hit.transform.name == "PreviousPaint") {
										ClickSoundSource.PlayOneShot (ClickSound);
										ChangePaint ((TempCar.GetComponent<CarUserControl> ().SelectedPaint + TotalPaintAmmount - 2) % TotalPaintAmmount + 1);
								}
								if (hit.transform.name == "NextDecal") {
										ClickSoundSource.PlayOneShot (ClickSound);
										// Decals cycle over TotalDecalAmmount + 1 indices, one
										// more than the other kinds. With 14 decals, next from 14
										// gives 15 and next from 15 gives 15%15+1 = 1.
										ChangeDecal (TempCar.GetComponent<CarUserControl> ().SelectedDecals % (TotalDecalAmmount + 1) + 1);
								}
								if (hit.transform.name == "PreviousDecal") {
										ClickSoundSource.PlayOneShot (ClickSound);
										// The previous decal on that wider range. With 14 decals,
										// decal 1 gives (1+13)%15+1 = 15 and decal 15 gives
										// 28%15+1 = 14.
										ChangeDecal ((TempCar.GetComponent<CarUserControl> ().SelectedDecals + TotalDecalAmmount - 1) % (TotalDecalAmmount + 1) + 1);
								}
								if (hit.transform.name == "NextWheelColor") {
										ClickSoundSource.PlayOneShot (ClickSound);
										// Wheel colours cycle over TotalPaintAmmount, the same
										// range and textures as paint.
										ChangeWheelColor (TempCar.GetComponent<CarUserControl> ().SelectedWheelsColor % TotalPaintAmmount + 1);
								}
								if (hit.transform.name == "PreviousWheelColor") {
										ClickSoundSource.PlayOneShot (ClickSound);
										ChangeWheelColor ((TempCar.GetComponent<CarUserControl> ().SelectedWheelsColor + TotalPaintAmmount - 2) % TotalPaintAmmount + 1);
								}
								if (hit.transform.name == "PreviousGlass") {
										ClickSoundSource.PlayOneShot (ClickSound);
										ChangeGlass ((TempCar.GetComponent<CarUserControl> ().SelectedGlass + TotalGlassAmmount - 2) % TotalGlassAmmount + 1);
								}
								if (hit.transform.name == "NextGlass") {
										ClickSoundSource.PlayOneShot (ClickSound);
										ChangeGlass (TempCar.GetComponent<CarUserControl> ().SelectedGlass % TotalGlassAmmount + 1);
								}


								// Writes reward code 2 only while the name is still locked; once
								// it is unlocked, the button does nothing here.
								if (hit.transform.name == "UnlockNameButton") {
										if (!Vars.PlayerNameUnlocked) {
												PlayerPrefs.SetInt ("SupersonicReward", 2);
										}
								}
								// Starting a race requires a valid car and the select panel. On
								// other panels a valid click only saves the name.
								if (hit.transform.name == "SelectPlay") {
										ClickSoundSource.PlayOneShot (ClickSound);

										// Rechecks ownership so a race can never start with an
										// unowned selection.
										CheckCorrect ();
										if (CarCorrect) {
												if (Vars.PlayerNameUnlocked) {
														// The label holds the edited name; it is taken as
														// the player name only once the name is unlocked.
														Vars.PlayerName = GameObject.Find ("ChangePlayerNameLabel").GetComponent<UILabel> ().text;

														// Catches an empty string, one or two spaces and the
														// placeholder "Insert name"; three or more spaces,
														// or other whitespace, pass through unchanged.
														if (Vars.PlayerName == string.Empty || Vars.PlayerName == " " || Vars.PlayerName == "  " || Vars.PlayerName == "Insert name") {
																Vars.PlayerName = "Player";
														}
					
														Vars.SaveName (Vars.PlayerName);
												}
				
												if (SelectMenu.activeSelf) {

														//Remove ads for a while
														GameObject.Find ("housead").SetActive (false);

														// The owned parts on show are the car's choice for the race.
														TempCar.GetComponent<CarUserControl> ().SaveCar ();
														// Stores the car's Class in Vars before saving, so
														// the level popup and the race that follows see the
														// class of the car just chosen.
														Vars.RaceClass = TempCar.GetComponent<CarUserControl> ().Class;
														Vars.SaveGame ();

														// The level popup replaces this screen's input: the
														// component is disabled right after it is spawned.
														GameObject p = (GameObject)GameObject.Instantiate (Resources.Load ("Menus/POP_LVL", typeof(GameObject)));
														p.transform.parent = GameObject.Find ("UI Root").transform;
														p.transform.localPosition = new Vector3 (0f, 0f, 0);
														p.transform.localScale = new Vector3 (1f, 1f, 1f);
						
														// Stops Update while the level popup is open.
														this.enabled = false;
												}
										}
								}
				
				
								// Same decision tree as the Escape handler.
								if (hit.transform.name == "BackButton") {
										ClickSoundSource.PlayOneShot (ClickSound);

										CheckCorrect ();
					
										// Closing the NMM panel takes priority over every other
										// back action.
										if (NMM.activeSelf) {
						
												NMM.SetActive (false);
						
										} else if (CarCorrect) {
					
												if (SelectMenu.activeSelf) {
														PlayerPrefs.SetInt ("LoadSceneNumber", 1);
														StartCoroutine (LoadMaster.instance.LoadSceneFunction (false, false));
						
												} else {

														//Get rid of extra crap
														DecalMenuActive = false;
														WheelColorMenuActive = false;
														NeonMenuActive = false;
							
														ChangeMenu ("SelectMenu");
															
												}
					
										} else {
					
												// If the car is unowned, the player goes back to the
												// last owned car. Otherwise unowned parts go back to
												// their restore points.
												if (!(bool)(Vars.GetType ().GetField ("Bought_Car_" + SelectedCar).GetValue (Vars))) {
							//Revert changes
							SelectedCar = OriginalSelectedCar;
							Vars.SelectedCar = SelectedCar;
							ChangeCar ();
							
							CheckCorrect ();
							CheckIcons ();
												} else {
							//Revert changes
							TempCar.GetComponent<CarUserControl> ().BackToOriginal ();
							
							CheckCorrect ();
							CheckIcons ();
												}
													
										}
				
								}
				
				
								// Done returns to the select panel only with a valid car. Unlike
								// Back, it never closes NMM and never changes the car; it always
								// reverts parts through BackToOriginal.
								if (hit.transform.name == "DoneButton") {
										ClickSoundSource.PlayOneShot (ClickSound);

										CheckCorrect ();
					
										// The same flags are cleared as on the other return paths,
										// so no secondary-mode handler can fire on the select
										// panel.
										if (CarCorrect) {

												//Get rid of extra crap
												DecalMenuActive = false;
												WheelColorMenuActive = false;
												NeonMenuActive = false;
					
												ChangeMenu ("SelectMenu");
							
										} else {
					
												//Revert changes
												TempCar.GetComponent<CarUserControl> ().BackToOriginal ();
					
												// Refreshes CarCorrect and the lock overlays after
												// the revert.
												CheckCorrect ();
												CheckIcons ();
										}
								}
				
// UNLOCK!
								if (hit.transform.name == "Icon_Unlock") {
				
										// The buy button buys whatever the open panel's mode
										// points at. Because the mode flags are set in pairs by
										// ChangeMenu, at most one of these pairs should be true at
										// a time.
										if (PaintMenu.activeSelf && PaintMenuActive) {
												UnlockPaint ();
										}
										if (PaintMenu.activeSelf && DecalMenuActive) {
												UnlockDecal ();
										}
										// The car panel has a single mode, so no extra flag is
										// checked here.
										if (CarMenu.activeSelf) {
												UnlockCar ();
										}
										if (WheelMenu.activeSelf && WheelMenuActive) {
												UnlockWheel ();
										}
										if (WheelMenu.activeSelf && WheelColorMenuActive) {
												UnlockWheelColor ();
										}
										if (GlassMenu.activeSelf && GlassMenuActive) {
												UnlockGlass ();
										}
										if (GlassMenu.activeSelf && NeonMenuActive) {
												UnlockNeon ();
										}
								}
// MAIN CATEGORIES
					
								if (hit.transform.name == "SelectCarMenu" && CarCorrect) {
										ClickSoundSource.PlayOneShot (ClickSound);
										ChangeMenu ("CarMenu");
								}
								// Category buttons, including the car one above, only work with a
								// valid car, so the player cannot carry an unowned choice into
								// another panel.
								if (hit.transform.name == "SelectLicensePlateMenu" && CarCorrect) {
										ClickSoundSource.PlayOneShot (ClickSound);
										// ChangeMenu has no branch for "LicensePlateMenu", so this
										// leaves every panel hidden except IconHolder and the Done
										// button.
										ChangeMenu ("LicensePlateMenu");
								}
								if (hit.transform.name == "SelectGlassMenu" && CarCorrect) {
										ClickSoundSource.PlayOneShot (ClickSound);
										ChangeMenu ("GlassMenu");
								}
								if (hit.transform.name == "SelectPaintMenu" && CarCorrect) {
										ClickSoundSource.PlayOneShot (ClickSound);
										ChangeMenu ("PaintMenu");
								}
								if (hit.transform.name == "SelectDecalMenu" && CarCorrect) {
										ClickSoundSource.PlayOneShot (ClickSound);
										ChangeMenu ("DecalMenu");
								}
								if (hit.transform.name == "SelectWheelMenu" && CarCorrect) {
										ClickSoundSource.PlayOneShot (ClickSound);
										ChangeMenu ("WheelMenu");
								}
								// Both "SelectDecalsMenu" and "SelectDecalMenu" open decal mode.
								if (hit.transform.name == "SelectDecalsMenu" && CarCorrect) {
										ClickSoundSource.PlayOneShot (ClickSound);
										ChangeMenu ("DecalMenu");
								}
								// Paint mode for body 1. ChangeMenu("PaintMenu") sets SelectedBody
								// to 1 as well.
								if (hit.transform.name == "SelectedBody_1" && CarCorrect) {
										ClickSoundSource.PlayOneShot (ClickSound);

										SelectedBody = 1;

										ChangeMenu ("PaintMenu");
								}
				
					
								// These buttons switch between the paired modes inside a panel.
								// The flags are set again after ChangeMenu so the chosen mode is
								// certain.
								if (hit.transform.name == "SelectWheelB" && CarCorrect) {
										ClickSoundSource.PlayOneShot (ClickSound);
										ChangeMenu ("WheelMenu");
									
										WheelMenuActive = true;
										WheelColorMenuActive = false;
								}
								// Wheel colour mode reuses WheelMenu and shows paint textures.
								if (hit.transform.name == "SelectWheelColorB" && CarCorrect) {
										ClickSoundSource.PlayOneShot (ClickSound);
										ChangeMenu ("WheelColorMenu");
									
										WheelColorMenuActive = true;
										WheelMenuActive = false;
								}
								if (hit.transform.name == "SelectGlassB" && CarCorrect) {
										ClickSoundSource.PlayOneShot (ClickSound);
										ChangeMenu ("GlassMenu");
								}
								if (hit.transform.name == "SelectNeonB" && CarCorrect) {
										ClickSoundSource.PlayOneShot (ClickSound);
										ChangeMenu ("NeonMenu");
								}
				

								// The paging arrows move five slots at a time through the item
								// kind of the current mode. In decal mode they page the decal
								// textures.
								if (DecalMenuActive) {
										if (hit.transform.name == "Icon_Left") {
												
												ClickSoundSource.PlayOneShot (ClickSound);
												SetIcons ("btndecail", -1, "btndecail");
										}
										if (hit.transform.name == "Icon_Right") {
												
												ClickSoundSource.PlayOneShot (ClickSound);
												SetIcons ("btndecail", 1, "btndecail");
										}
										
								}

								// Paint paging also runs in wheel-colour mode, because wheel
								// colours use the paint textures and the paint count.
								if ((!DecalMenuActive && PaintMenu.activeSelf) || WheelColorMenuActive) {
										if (hit.transform.name == "Icon_Left") {
												
												ClickSoundSource.PlayOneShot (ClickSound);
												SetIcons ("btnpaint", -1, "btnpaint");
										}
										if (hit.transform.name == "Icon_Right") {
												
												ClickSoundSource.PlayOneShot (ClickSound);
												SetIcons ("btnpaint", 1, "btnpaint");
										}
								}
			
				// Wheel paging is skipped in wheel-colour mode, so the arrows there page paint
				// textures only.
				if (WheelMenu.activeSelf && !WheelColorMenuActive) {
										if (hit.transform.name == "Icon_Left") {
												
												ClickSoundSource.PlayOneShot (ClickSound);
												SetIcons ("btnwheel", -1, "btnwheel");
										}
										if (hit.transform.name == "Icon_Right") {
												
												ClickSoundSource.PlayOneShot (ClickSound);
												SetIcons ("btnwheel", 1, "btnwheel");
										}
								}

								if (GlassMenu.activeSelf && GlassMenuActive) {
										if (hit.transform.name == "Icon_Left") {
												
												ClickSoundSource.PlayOneShot (ClickSound);
												SetIcons ("btnglass", -1, "btnglass");
										}
										if (hit.transform.name == "Icon_Right") {
												
												ClickSoundSource.PlayOneShot (ClickSound);
												SetIcons ("btnglass", 1, "btnglass");
										}
								}
								// Glass and neon share GlassMenu, so the mode flag decides which
								// textures the arrows page.
								if (GlassMenu.activeSelf && NeonMenuActive) {
										if (hit.transform.name == "Icon_Left") {
												
												ClickSoundSource.PlayOneShot (ClickSound);
												SetIcons ("btnneon", -1, "btnneon");
										}
										if (hit.transform.name == "Icon_Right") {
												
												ClickSoundSource.PlayOneShot (ClickSound);
												SetIcons ("btnneon", 1, "btnneon");
										}
								}
								// Car paging. The car panel has no second mode.
								if (CarMenu.activeSelf) {
										if (hit.transform.name == "Icon_Left") {
												
												ClickSoundSource.PlayOneShot (ClickSound);
												SetIcons ("btncar", -1, "btncar");
										}
										if (hit.transform.name == "Icon_Right") {
												
												ClickSoundSource.PlayOneShot (ClickSound);
												SetIcons ("btncar", 1, "btncar");
										}
								}
				
								//Icons
				
				
								if (hit.transform.name == "Icon_1" || hit.transform.name == "Icon_2" || hit.transform.name == "Icon_3" || hit.transform.name == "Icon_4" || hit.transform.name == "Icon_5" || hit.transform.name == "Icon_6") {
										// The clicked slot's item index is read from the end of
										// its texture name. The last two characters are used if
										// they parse as a number, otherwise the last character:
										// "btnpaint12" gives 12, while "btnpaint7" fails on "t7"
										// and falls back to 7.
										int i = 0;
										if (hit.transform.FindChild ("Background").GetComponent<UITexture> ().mainTexture.name.Length > 1 && int.TryParse (hit.transform.FindChild ("Background").GetComponent<UITexture> ().mainTexture.name.Substring ((hit.transform.FindChild ("Background").GetComponent<UITexture> ().mainTexture.name.Length - 2)), out i)) {
						
										} else {
												// A name that does not end in a digit makes
												// int.Parse throw a FormatException, so every slot
												// texture must end in its index.
												i = int.Parse (hit.transform.FindChild ("Background").GetComponent<UITexture> ().mainTexture.name.Substring
								((hit.transform.FindChild ("Background").GetComponent<UITexture> ().mainTexture.name.Length - 1)));
										}

					
										// The first mode that matches wins, because this chain
										// uses else-if. Paint, decal and wheel colour picks play
										// the paint sound; car, wheel, glass and neon picks play
										// the edit sound.
										if (PaintMenu.activeSelf && PaintMenuActive) {
												PaintSoundSource.PlayOneShot (PaintSound);
												
												ChangePaint (i);
										} else if (PaintMenu.activeSelf && DecalMenuActive) {
												PaintSoundSource.PlayOneShot (PaintSound);
												
												ChangeDecal (i);
										} else if (CarMenu.activeSelf) {
												// StartChangingCar respawns the preview, so part
												// choices made on the previous car are not carried
												// over.
												EditSoundSource.PlayOneShot (EditSound);
												StartChangingCar (i);
										} else if (WheelMenu.activeSelf && WheelMenuActive) {
												EditSoundSource.PlayOneShot (EditSound);
												ChangeWheel (i);
										} else if (WheelMenu.activeSelf && WheelColorMenuActive) {
												PaintSoundSource.PlayOneShot (PaintSound);
												ChangeWheelColor (i);
										} else if (GlassMenu.activeSelf && GlassMenuActive) {
												EditSoundSource.PlayOneShot (EditSound);
												ChangeGlass (i);
										} else if (GlassMenu.activeSelf && NeonMenuActive) {
												EditSoundSource.PlayOneShot (EditSound);
												ChangeNeon (i);
										}
								}


								// The NMM panel's buttons: No closes it, and Yes goes to the shop
								// through the same checks as Shop_btn.
								if (NMM.activeSelf) {
										if (hit.transform.name == "Money_No") {
												ClickSoundSource.PlayOneShot (ClickSound);
												NMM.SetActive (false);
										}
										// Yes opens the shop only when the car is valid; otherwise
										// it reverts parts through BackToOriginal.
										if (hit.transform.name == "Money_Yes") {
												ClickSoundSource.PlayOneShot (ClickSound);
												CheckCorrect ();
												
												if (CarCorrect) {
					
														GameObject.Find ("housead").SetActive (false);
														Vars.SaveGame ();
														
														GameObject p = (GameObject)GameObject.Instantiate (Resources.Load ("Menus/POP_SHOP", typeof(GameObject)));
														p.transform.parent = GameObject.Find ("UI Root").transform;
														p.transform.localPosition = new Vector3 (0f, 0f, 0);
														p.transform.localScale = new Vector3 (1f, 1f, 1f);
														
														this.enabled = false;
												} else {
					
														TempCar.GetComponent<CarUserControl> ().BackToOriginal ();
					
												}
										}
				
								}
			
			
			
								//Upgrade buttons under car in car customize scene
								if (hit.transform.name == "UpgradeBtn1") {
										ClickSoundSource.PlayOneShot (ClickSound);
				
										// Each stat has five paid tiers, and level 5 is the cap.
										// The price of the next tier is the stat's step × (level +
										// 1) × CarClass; strength uses a step of 1000. Example:
										// CarClass 1.5 at strength level 2 costs 3000 × 1.5 =
										// 4500.
										if (TempCar.GetComponent<CarUserControl> ().Upgrade_Strength < 5) {
												if (TempCar.GetComponent<CarUserControl> ().Upgrade_Strength == 0 && Vars.Money >= 1000 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							// The check compares money with the unrounded product, while the
							// charge uses CeilToInt, so a fractional price is rounded up when it
							// is taken.
							Vars.DecreaseMoney (Mathf.CeilToInt (1000 * TempCar.GetComponent<CarUserControl> ().CarClass));
							TempCar.GetComponent<CarUserControl> ().Upgrade_Strength += 1;
							TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												} else if (TempCar.GetComponent<CarUserControl> ().Upgrade_Strength == 1 && Vars.Money >= 2000 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							Vars.DecreaseMoney (Mathf.CeilToInt (2000 * TempCar.GetComponent<CarUserControl> ().CarClass));
														TempCar.GetComponent<CarUserControl> ().Upgrade_Strength += 1;
														TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												} else if (TempCar.GetComponent<CarUserControl> ().Upgrade_Strength == 2 && Vars.Money >= 3000 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							Vars.DecreaseMoney (Mathf.CeilToInt (3000 * TempCar.GetComponent<CarUserControl> ().CarClass));
														TempCar.GetComponent<CarUserControl> ().Upgrade_Strength += 1;
														TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												} else if (TempCar.GetComponent<CarUserControl> ().Upgrade_Strength == 3 && Vars.Money >= 4000 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							Vars.DecreaseMoney (Mathf.CeilToInt (4000 * TempCar.GetComponent<CarUserControl> ().CarClass));
														TempCar.GetComponent<CarUserControl> ().Upgrade_Strength += 1;
														TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												} else if (TempCar.GetComponent<CarUserControl> ().Upgrade_Strength == 4 && Vars.Money >= 5000 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							Vars.DecreaseMoney (Mathf.CeilToInt (5000 * TempCar.GetComponent<CarUserControl> ().CarClass));
														TempCar.GetComponent<CarUserControl> ().Upgrade_Strength += 1;
														TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												}
										}
										// Runs whether or not anything was bought. A refused
										// upgrade gives no feedback other than the unchanged
										// labels, and NMM is not opened.
										UpdateUpgradePrices ();
								}
								if (hit.transform.name == "UpgradeBtn2") {
										ClickSoundSource.PlayOneShot (ClickSound);
				
										// Speed uses a step of 500: tiers cost 500, 1000, 1500,
										// 2000 and 2500, each times CarClass.
										if (TempCar.GetComponent<CarUserControl> ().Upgrade_Speed < 5) {
												if (TempCar.GetComponent<CarUserControl> ().Upgrade_Speed == 0 && Vars.Money >= 500 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							Vars.DecreaseMoney (Mathf.CeilToInt (500 * TempCar.GetComponent<CarUserControl> ().CarClass));
							TempCar.GetComponent<CarUserControl> ().Upgrade_Speed += 1;
							TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												} else if (TempCar.GetComponent<CarUserControl> ().Upgrade_Speed == 1 && Vars.Money >= 1000 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							Vars.DecreaseMoney (Mathf.CeilToInt (1000 * TempCar.GetComponent<CarUserControl> ().CarClass));
														TempCar.GetComponent<CarUserControl> ().Upgrade_Speed += 1;
														TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												} else if (TempCar.GetComponent<CarUserControl> ().Upgrade_Speed == 2 && Vars.Money >= 1500 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							Vars.DecreaseMoney (Mathf.CeilToInt (1500 * TempCar.GetComponent<CarUserControl> ().CarClass));
														TempCar.GetComponent<CarUserControl> ().Upgrade_Speed += 1;
														TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												} else if (TempCar.GetComponent<CarUserControl> ().Upgrade_Speed == 3 && Vars.Money >= 2000 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							Vars.DecreaseMoney (Mathf.CeilToInt (2000 * TempCar.GetComponent<CarUserControl> ().CarClass));
														TempCar.GetComponent<CarUserControl> ().Upgrade_Speed += 1;
														TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												} else if (TempCar.GetComponent<CarUserControl> ().Upgrade_Speed == 4 && Vars.Money >= 2500 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							Vars.DecreaseMoney (Mathf.CeilToInt (2500 * TempCar.GetComponent<CarUserControl> ().CarClass));
														TempCar.GetComponent<CarUserControl> ().Upgrade_Speed += 1;
														TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												}
										}
										UpdateUpgradePrices ();
								}
								if (hit.transform.name == "UpgradeBtn3") {
										ClickSoundSource.PlayOneShot (ClickSound);
				
										// Handling uses the same ladder as strength: 1000 to 5000
										// in steps of 1000, times CarClass.
										if (TempCar.GetComponent<CarUserControl> ().Upgrade_Handling < 5) {
												if (TempCar.GetComponent<CarUserControl> ().Upgrade_Handling == 0 && Vars.Money >= 1000 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							Vars.DecreaseMoney (Mathf.CeilToInt (1000 * TempCar.GetComponent<CarUserControl> ().CarClass));
							TempCar.GetComponent<CarUserControl> ().Upgrade_Handling += 1;
							TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												} else if (TempCar.GetComponent<CarUserControl> ().Upgrade_Handling == 1 && Vars.Money >= 2000 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							Vars.DecreaseMoney (Mathf.CeilToInt (2000 * TempCar.GetComponent<CarUserControl> ().CarClass));
														TempCar.GetComponent<CarUserControl> ().Upgrade_Handling += 1;
														TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												} else if (TempCar.GetComponent<CarUserControl> ().Upgrade_Handling == 2 && Vars.Money >= 3000 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							Vars.DecreaseMoney (Mathf.CeilToInt (3000 * TempCar.GetComponent<CarUserControl> ().CarClass));
														TempCar.GetComponent<CarUserControl> ().Upgrade_Handling += 1;
														TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												} else if (TempCar.GetComponent<CarUserControl> ().Upgrade_Handling == 3 && Vars.Money >= 4000 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							Vars.DecreaseMoney (Mathf.CeilToInt (4000 * TempCar.GetComponent<CarUserControl> ().CarClass));
														TempCar.GetComponent<CarUserControl> ().Upgrade_Handling += 1;
														TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												} else if (TempCar.GetComponent<CarUserControl> ().Upgrade_Handling == 4 && Vars.Money >= 5000 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							Vars.DecreaseMoney (Mathf.CeilToInt (5000 * TempCar.GetComponent<CarUserControl> ().CarClass));
														TempCar.GetComponent<CarUserControl> ().Upgrade_Handling += 1;
														TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												}
										}
										UpdateUpgradePrices ();
								}
								if (hit.transform.name == "UpgradeBtn4") {
										ClickSoundSource.PlayOneShot (ClickSound);
				
										// Acceleration uses a step of 1200: 1200 to 6000, times
										// CarClass.
										if (TempCar.GetComponent<CarUserControl> ().Upgrade_Acceleration < 5) {
												if (TempCar.GetComponent<CarUserControl> ().Upgrade_Acceleration == 0 && Vars.Money >= 1200 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							Vars.DecreaseMoney (Mathf.CeilToInt (1200 * TempCar.GetComponent<CarUserControl> ().CarClass));
							TempCar.GetComponent<CarUserControl> ().Upgrade_Acceleration += 1;
							TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												} else if (TempCar.GetComponent<CarUserControl> ().Upgrade_Acceleration == 1 && Vars.Money >= 2400 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							Vars.DecreaseMoney (Mathf.CeilToInt (2400 * TempCar.GetComponent<CarUserControl> ().CarClass));
														TempCar.GetComponent<CarUserControl> ().Upgrade_Acceleration += 1;
														TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												} else if (TempCar.GetComponent<CarUserControl> ().Upgrade_Acceleration == 2 && Vars.Money >= 3600 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							Vars.DecreaseMoney (Mathf.CeilToInt (3600 * TempCar.GetComponent<CarUserControl> ().CarClass));
														TempCar.GetComponent<CarUserControl> ().Upgrade_Acceleration += 1;
														TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												} else if (TempCar.GetComponent<CarUserControl> ().Upgrade_Acceleration == 3 && Vars.Money >= 4800 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							Vars.DecreaseMoney (Mathf.CeilToInt (4800 * TempCar.GetComponent<CarUserControl> ().CarClass));
														TempCar.GetComponent<CarUserControl> ().Upgrade_Acceleration += 1;
														TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												} else if (TempCar.GetComponent<CarUserControl> ().Upgrade_Acceleration == 4 && Vars.Money >= 6000 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							Vars.DecreaseMoney (Mathf.CeilToInt (6000 * TempCar.GetComponent<CarUserControl> ().CarClass));
														TempCar.GetComponent<CarUserControl> ().Upgrade_Acceleration += 1;
														TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												}
										}
										UpdateUpgradePrices ();
								}
								if (hit.transform.name == "UpgradeBtn5") {
										ClickSoundSource.PlayOneShot (ClickSound);
				
										// Nitro uses a step of 800: 800 to 4000, times CarClass.
										if (TempCar.GetComponent<CarUserControl> ().Upgrade_Nitro < 5) {
												if (TempCar.GetComponent<CarUserControl> ().Upgrade_Nitro == 0 && Vars.Money >= 800 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							Vars.DecreaseMoney (Mathf.CeilToInt (800 * TempCar.GetComponent<CarUserControl> ().CarClass));
							TempCar.GetComponent<CarUserControl> ().Upgrade_Nitro += 1;
							TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												} else if (TempCar.GetComponent<CarUserControl> ().Upgrade_Nitro == 1 && Vars.Money >= 1600 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							Vars.DecreaseMoney (Mathf.CeilToInt (1600 * TempCar.GetComponent<CarUserControl> ().CarClass));
														TempCar.GetComponent<CarUserControl> ().Upgrade_Nitro += 1;
														TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												} else if (TempCar.GetComponent<CarUserControl> ().Upgrade_Nitro == 2 && Vars.Money >= 2400 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							Vars.DecreaseMoney (Mathf.CeilToInt (2400 * TempCar.GetComponent<CarUserControl> ().CarClass));
														TempCar.GetComponent<CarUserControl> ().Upgrade_Nitro += 1;
														TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												} else if (TempCar.GetComponent<CarUserControl> ().Upgrade_Nitro == 3 && Vars.Money >= 3200 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							Vars.DecreaseMoney (Mathf.CeilToInt (3200 * TempCar.GetComponent<CarUserControl> ().CarClass));
														TempCar.GetComponent<CarUserControl> ().Upgrade_Nitro += 1;
														TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												} else if (TempCar.GetComponent<CarUserControl> ().Upgrade_Nitro == 4 && Vars.Money >= 4000 * TempCar.GetComponent<CarUserControl> ().CarClass) {
							Vars.DecreaseMoney (Mathf.CeilToInt (4000 * TempCar.GetComponent<CarUserControl> ().CarClass));
														TempCar.GetComponent<CarUserControl> ().Upgrade_Nitro += 1;
														TempCar.GetComponent<CarUserControl> ().SaveUpgrades ();
												}
										}
										UpdateUpgradePrices ();
								}
						}
				}
		

		
		
		
		
		
				//Edit menu icons
				if (EditCar) {

						// Each Edit block blends CustomCam's local Euler angles with LerpAngle,
						// which takes the short way across 0/360, and the child camera's local z
						// with Lerp. Each frame closes CamSpeed of the remaining gap.
						CamChild = CustomCam.transform.Find ("Main Camera").gameObject;

						// Clears the other flags so only one preset is pursued. If two flags are
						// set, the block that comes first in Update (car, paint, wheels, glass,
						// license plate) clears the others that frame.
						EditWheels = false;
						EditPaint = false;
						EditLicensePlate = false;
						EditGlass = false;
			
						// Euler angles are written as a whole vector each frame, so the x, y and z
						// components ease together.
						CustomCam.transform.localEulerAngles = new Vector3 (Mathf.LerpAngle (CustomCam.transform.localEulerAngles.x, PosEditCar.x, CamSpeed), Mathf.LerpAngle (CustomCam.transform.localEulerAngles.y, PosEditCar.y, CamSpeed), Mathf.LerpAngle (CustomCam.transform.localEulerAngles.z, PosEditCar.z, CamSpeed));
						// The child's x and y are forced to 0, so it always sits on the rig's
						// local z axis.
						CamChild.transform.localPosition = new Vector3 (0, 0, Mathf.Lerp (CamChild.transform.localPosition.z, PosEditCar.w, CamSpeed));
			
						// The raw readback of localEulerAngles, which lies between 0 and 360, is
						// compared with the target values. The flag clears only when all four
						// components are within 1 unit.
						if (RoughlyEqual (CustomCam.transform.localEulerAngles.x, PosEditCar.x)) {
								if (RoughlyEqual (CustomCam.transform.localEulerAngles.y, PosEditCar.y)) {
										if (RoughlyEqual (CustomCam.transform.localEulerAngles.z, PosEditCar.z)) {
												if (RoughlyEqual (CamChild.transform.localPosition.z, PosEditCar.w)) {
					// Easing stops where the camera is, less than 1 unit from the target; it is
					// not snapped onto it.
					EditCar = false;
												}
										}
								}
						}
				}
				// Paint preset, used by paint mode. Decal mode sets no Edit flag, so the camera
				// stays where it was.
				if (EditPaint) {

						CamChild = CustomCam.transform.Find ("Main Camera").gameObject;

						EditWheels = false;
						EditLicensePlate = false;
						EditGlass = false;
						EditCar = false;

						CustomCam.transform.localEulerAngles = new Vector3 (Mathf.LerpAngle (CustomCam.transform.localEulerAngles.x, PosEditPaint.x, CamSpeed), Mathf.LerpAngle (CustomCam.transform.localEulerAngles.y, PosEditPaint.y, CamSpeed), Mathf.LerpAngle (CustomCam.transform.localEulerAngles.z, PosEditPaint.z, CamSpeed));
						CamChild.transform.localPosition = new Vector3 (0, 0, Mathf.Lerp (CamChild.transform.localPosition.z, PosEditPaint.w, CamSpeed));

						if (RoughlyEqual (CustomCam.transform.localEulerAngles.x, PosEditPaint.x)) {
								if (RoughlyEqual (CustomCam.transform.localEulerAngles.y, PosEditPaint.y)) {
										if (RoughlyEqual (CustomCam.transform.localEulerAngles.z, PosEditPaint.z)) {
												if (RoughlyEqual (CamChild.transform.localPosition.z, PosEditPaint.w)) {
														EditPaint = false;
												}
										}
								}
						}
				}
				// Wheel preset, shared by wheel and wheel-colour modes.
				if (EditWheels) {

						CamChild = CustomCam.transform.Find ("Main Camera").gameObject;

						EditPaint = false;
						EditLicensePlate = false;
						EditGlass = false;
						EditCar = false;

						CustomCam.transform.localEulerAngles = new Vector3 (Mathf.LerpAngle (CustomCam.transform.localEulerAngles.x, PosEditWheels.x, CamSpeed), Mathf.LerpAngle (CustomCam.transform.localEulerAngles.y, PosEditWheels.y, CamSpeed), Mathf.LerpAngle (CustomCam.transform.localEulerAngles.z, PosEditWheels.z, CamSpeed));
						CamChild.transform.localPosition = new Vector3 (0, 0, Mathf.Lerp (CamChild.transform.localPosition.z, PosEditWheels.w, CamSpeed));

						if (RoughlyEqual (CustomCam.transform.localEulerAngles.x, PosEditWheels.x)) {
								if (RoughlyEqual (CustomCam.transform.localEulerAngles.y, PosEditWheels.y)) {
										if (RoughlyEqual (CustomCam.transform.localEulerAngles.z, PosEditWheels.z)) {
												if (RoughlyEqual (CamChild.transform.localPosition.z, PosEditWheels.w)) {
														EditWheels = false;
												}
										}
								}
						}
				}
				// Glass preset, shared by glass and neon modes.
				if (EditGlass) {

						CamChild = CustomCam.transform.Find ("Main Camera").gameObject;

						EditWheels = false;
						EditPaint = false;
						EditLicensePlate = false;
						EditCar = false;

						CustomCam.transform.localEulerAngles = new Vector3 (Mathf.LerpAngle (CustomCam.transform.localEulerAngles.x, PosEditGlass.x, CamSpeed), Mathf.LerpAngle (CustomCam.transform.localEulerAngles.y, PosEditGlass.y, CamSpeed), Mathf.LerpAngle (CustomCam.transform.localEulerAngles.z, PosEditGlass.z, CamSpeed));
						CamChild.transform.localPosition = new Vector3 (0, 0, Mathf.Lerp (CamChild.transform.localPosition.z, PosEditGlass.w, CamSpeed));

						if (RoughlyEqual (CustomCam.transform.localEulerAngles.x, PosEditGlass.x)) {
								if (RoughlyEqual (CustomCam.transform.localEulerAngles.y, PosEditGlass.y)) {
										if (RoughlyEqual (CustomCam.transform.localEulerAngles.z, PosEditGlass.z)) {
												if (RoughlyEqual (CamChild.transform.localPosition.z, PosEditGlass.w)) {
														EditGlass = false;
												}
										}
								}
						}
				}
				// License plate preset. It runs only while EditLicensePlate is set, and none of
				// the handlers here set it.
				if (EditLicensePlate) {

						CamChild = CustomCam.transform.Find ("Main Camera").gameObject;

						EditWheels = false;
						EditPaint = false;
						EditGlass = false;
						EditCar = false;

						CustomCam.transform.localEulerAngles = new Vector3 (Mathf.LerpAngle (CustomCam.transform.localEulerAngles.x, PosEditLicensePlate.x, CamSpeed), Mathf.LerpAngle (CustomCam.transform.localEulerAngles.y, PosEditLicensePlate.y, CamSpeed), Mathf.LerpAngle (CustomCam.transform.localEulerAngles.z, PosEditLicensePlate.z, CamSpeed));
						CamChild.transform.localPosition = new Vector3 (0, 0, Mathf.Lerp (CamChild.transform.localPosition.z, PosEditLicensePlate.w, CamSpeed));

						if (RoughlyEqual (CustomCam.transform.localEulerAngles.x, PosEditLicensePlate.x)) {
								if (RoughlyEqual (CustomCam.transform.localEulerAngles.y, PosEditLicensePlate.y)) {
										if (RoughlyEqual (CustomCam.transform.localEulerAngles.z, PosEditLicensePlate.z)) {
												if (RoughlyEqual (CamChild.transform.localPosition.z, PosEditLicensePlate.w)) {
														EditLicensePlate = false;
												}
										}
								}
						}
				}
		}
	
		/// <summary>
		/// Returns the screen to a neutral state. It hides every listed panel and the icon holder,
		/// then gives slots 1 to 5 the textures btncar1 to btncar5. Those names end in 1 to 5,
		/// which SetIcons later reads as the starting indices of any panel.
		/// </summary>
		public void SetupMenus ()
		{
				IconHolder.SetActive (false);

				PaintMenu.SetActive (false);
				WheelMenu.SetActive (false);
				NeonMenu.SetActive (false);
				GlassMenu.SetActive (false);
				CarMenu.SetActive (false);
				SelectMenu.SetActive (false);

				// A reset with empty strings matches none of the conditions in SetIcons, so this
				// call leaves the slots unchanged.
				SetIcons (string.Empty, 0, string.Empty, true);


				// Resetting the slot textures makes the next SetIcons with dir 0 show items 1 to
				// 5. For example, a slot holding btncar3 becomes btnpaint3 when paint mode opens.
				for (int i = 1; i <= 5; i++) {
						GameObject CarIcon = (GameObject)this.GetType ().GetField ("Icon_" + i).GetValue (this);
						// Needs a btncar<n> field for each of the five slots, even when there are
						// fewer cars.
						CarIcon.transform.FindChild ("Background").GetComponent<UITexture> ().mainTexture = (Texture2D)this.GetType ().GetField ("btncar" + i).GetValue (this);
				}

		}
	
		//Change menu
		public void ChangeMenu (string Name)
		{						
				//Setup icons
				SetupMenus ();

				// ChangeMenu always starts with SetupMenus, and every name then shows IconHolder
				// and the Done button. The select panel hides both again, and an unknown name
				// leaves only these two visible.
				IconHolder.SetActive (true);
				DoneB.SetActive (true);
	
	
				//Show Paint menu
				if (Name == "PaintMenu") {
						// The mode flags are set before the panel is shown and set again after it,
						// so SetIcons and CheckIcons see paint mode.
						PaintMenuActive = true;
						DecalMenuActive = false;

						PaintMenu.SetActive (true);
	
						PaintMenuActive = true;
						DecalMenuActive = false;
			
						EditPaint = true;
						// Clears EditCar so that its block, which runs first in Update, does not
						// cancel the paint preset.
						EditCar = false;
			
						// Paint purchases go through only for body 1, so paint mode always starts
						// on body 1.
						SelectedBody = 1;
						// With dir 0, each slot keeps its index and switches to the paint texture
						// of the same number; slots beyond TotalPaintAmmount are hidden.
						SetIcons ("btnpaint", 0, "btnpaint");
			
						Icon_Left.SetActive (true);
						Icon_Right.SetActive (true);
				}
				// Decal mode shares PaintMenu with paint mode but sets no Edit flag, so the camera
				// does not move.
				if (Name == "DecalMenu") {
						PaintMenuActive = false;
						DecalMenuActive = true;

						PaintMenu.SetActive (true);
	
						SetIcons ("btndecail", 0, "btndecail");
			
						Icon_Left.SetActive (true);
						Icon_Right.SetActive (true);
				}
	
				// Wheel mode eases the camera to the wheel preset and shows wheel textures.
				if (Name == "WheelMenu") {
						WheelMenuActive = true;
						WheelColorMenuActive = false;
		
						WheelMenu.SetActive (true);

						EditWheels = true;
						EditCar = false;
			
						SetIcons ("btnwheel", 0, "btnwheel");
			
						Icon_Left.SetActive (true);
						Icon_Right.SetActive (true);
				}
				// Wheel-colour mode keeps WheelMenu and the wheel camera but shows paint textures.
				// SetIcons takes its count from TotalPaintAmmount here.
				if (Name == "WheelColorMenu") {
						WheelMenuActive = false;
						WheelColorMenuActive = true;
		
						WheelMenu.SetActive (true);
	
						EditWheels = true;
						EditCar = false;
			
			// Slots show paint textures, and the wheel-colour branch of SetIcons pages them within
			// the paint count.
			SetIcons ("btnpaint", 0, "btnpaint");
			
						Icon_Left.SetActive (true);
						Icon_Right.SetActive (true);
				}
				// Glass and neon both activate NeonMenu and GlassMenu; only the mode flags differ.
				if (Name == "GlassMenu") {
			NeonMenu.SetActive (true);
						GlassMenu.SetActive (true);

						GlassMenuActive = true;
						NeonMenuActive = false;

						
						EditGlass = true;
						EditCar = false;
			
						SetIcons ("btnglass", 0, "btnglass");
			
						Icon_Left.SetActive (true);
						Icon_Right.SetActive (true);
				}
				// Neon mode uses the glass camera preset and shows neon textures.
				if (Name == "NeonMenu") {
						NeonMenu.SetActive (true);
						GlassMenu.SetActive (true);

						GlassMenuActive = false;
						NeonMenuActive = true;
						
						EditGlass = true;
						EditCar = false;
			
						SetIcons ("btnneon", 0, "btnneon");
			
						Icon_Left.SetActive (true);
						Icon_Right.SetActive (true);
				}
				// The car panel sets EditCar so the camera returns to the car preset.
				if (Name == "CarMenu") {
						CarMenu.SetActive (true);
						EditCar = true;

			
						SetIcons ("btncar", 0, "btncar");
						
						Icon_Left.SetActive (true);
						Icon_Right.SetActive (true);
			
				}
				// The select panel hides the Done button and the icon row; the select buttons live
				// on SelectMenu itself.
				if (Name == "SelectMenu") {
			DoneB.SetActive(false);
						IconHolder.SetActive (false);
						SelectMenu.SetActive (true);
						EditCar = true;
				}
		}
	
		//Set icons on/and show them, 
		public void SetIcons (string Menu, int dir, string IconPrefix, bool Reset = false)
		{
				// Shifts each of slots 1 to 5 by dir (-1, 0 or +1). The slot's current index is
				// read from its texture name, and the slot then gets the field IconPrefix + (index
				// + dir). Menu only sets the slot size and the entry test; which count limits
				// paging is decided by the active panel and mode flags. Example with ten paints:
				// moving forward turns slots 1–5 into 2–6, and it stops once slot 1 shows 6,
				// because 6 + 5 > 10.
				int i = 0;

				// Only the known prefixes, or a reset with a non-blank IconPrefix, run the loop.
				// SetupMenus resets with empty strings, so that reset does nothing here.
				if (Menu == "btnpaint" || Menu == "btndecail" || Menu == "btnneon" || Menu == "btnwheel" || Menu == "btnglass" || Menu == "btncar" || (Reset == true && IconPrefix != string.Empty && IconPrefix != " ")) {
						// A break leaves the remaining slots as they are, but CheckIcons after the
						// loop still runs for all five slots.
						for (int ib = 1; ib <= 5; ib++) {
								GameObject Icon = (GameObject)this.GetType ().GetField ("Icon_" + ib).GetValue (this);
				// The slot is turned back on first, and hidden again below if its position is past
				// the item count.
				Icon.transform.FindChild ("Background").GetComponent<UITexture> ().enabled = true;
				// Slot size in UI pixels depends on the kind: wheel and neon 90×90, paint 110×85,
				// decal 148×108, and every other kind (car, glass) 137×137.
				if (Menu == "btnwheel" || Menu == "btnneon") {
					Icon.transform.FindChild ("Background").GetComponent<UITexture> ().width = 90;
					Icon.transform.FindChild ("Background").GetComponent<UITexture> ().height = 90;
				} else if (Menu == "btnpaint") {
										Icon.transform.FindChild ("Background").GetComponent<UITexture> ().width = 110;
										Icon.transform.FindChild ("Background").GetComponent<UITexture> ().height = 85;
								} else if (Menu == "btndecail") {
					Icon.transform.FindChild ("Background").GetComponent<UITexture> ().width = 148;
					Icon.transform.FindChild ("Background").GetComponent<UITexture> ().height = 108;
								} else {
										Icon.transform.FindChild ("Background").GetComponent<UITexture> ().width = 137;
										Icon.transform.FindChild ("Background").GetComponent<UITexture> ().height = 137;
								}

								//Reset
								if (Reset == true) {
										// The reset path puts the car textures back, as SetupMenus
										// does.
										Icon.transform.FindChild ("Background").GetComponent<UITexture> ().mainTexture = (Texture2D)this.GetType ().GetField ("btncar" + ib).GetValue (this);
					
								} else {
					// Same index parsing as the click handler: the last two characters if numeric,
					// otherwise the last one, so "btnglass10" gives 10 and "btnglass4" gives 4.
					if (Icon.transform.FindChild ("Background").GetComponent<UITexture> ().mainTexture.name.Length > 1 && int.TryParse (Icon.transform.FindChild ("Background").GetComponent<UITexture> ().mainTexture.name.Substring ((Icon.transform.FindChild ("Background").GetComponent<UITexture> ().mainTexture.name.Length - 2)), out i)) {
					} else {
											// Throws a FormatException if the texture name does
											// not end in a digit.
											i = int.Parse (Icon.transform.FindChild ("Background").GetComponent<UITexture> ().mainTexture.name.Substring ((Icon.transform.FindChild ("Background").GetComponent<UITexture> ().mainTexture.name.Length - 1)));
									}

						// Moving back stops once slot 1 shows index 1 or lower, so the first page
						// is never shifted below 1.
						if (dir == -1 && ib == 1 && i <= 1) {
							break;
						}
						// The branches test the panel and mode flags, not Menu. A Menu that does
						// not match the open panel still pages with the open panel's count.
						if (CarMenu.activeSelf) {
											// With five or fewer items everything fits on one
											// page, so forward paging stops at once.
											if (dir == 1 && TotalCarAmmount <= 5) {
													break;
											}
						// Forward paging stops on the last page. With 12 cars and slot 1 on 8, 8 +
						// 5 = 13 > 12, so the row stays at 8–12.
						if (dir == 1 && ib == 1 && i + 5 > TotalCarAmmount) {
							break;
						}

						// Hides slots past the count. With 3 cars, slots 4 and 5 are disabled; the
						// others shift normally.
						if (ib > TotalCarAmmount) {
							Icon.transform.FindChild ("Background").GetComponent<UITexture> ().enabled = false;
						} else {
							// Shifts this slot by dir, so a field named IconPrefix + (i + dir) must
							// exist for every reachable index.
							Icon.transform.FindChild ("Background").GetComponent<UITexture> ().mainTexture = (Texture2D)this.GetType ().GetField (IconPrefix + string.Empty + (i + dir)).GetValue (this);
							}						
										} else if (WheelMenu.activeSelf && WheelMenuActive) {
											// Wheel mode uses the same paging rules as the car
											// branch, limited by TotalWheelAmmount.
											if (dir == 1 && TotalWheelAmmount <= 5) {
													break;
							}
						if (dir == 1 && ib == 1 && i + 5 > TotalWheelAmmount) {
							break;
						}

						if (ib > TotalWheelAmmount) {
							Icon.transform.FindChild ("Background").GetComponent<UITexture> ().enabled = false;
						} else {
							Icon.transform.FindChild ("Background").GetComponent<UITexture> ().mainTexture = (Texture2D)this.GetType ().GetField (IconPrefix + string.Empty + (i + dir)).GetValue (this);
							}						
										} else if (WheelMenu.activeSelf && WheelColorMenuActive) {
											// Wheel-colour mode pages within TotalPaintAmmount, to
											// match the paint textures it shows.
											if (dir == 1 && TotalPaintAmmount <= 5) {
													break;
							}
						if (dir == 1 && ib == 1 && i + 5 > TotalPaintAmmount) {
							break;
						}

						if (ib > TotalPaintAmmount) {
							Icon.transform.FindChild ("Background").GetComponent<UITexture> ().enabled = false;
						} else {
							Icon.transform.FindChild ("Background").GetComponent<UITexture> ().mainTexture = (Texture2D)this.GetType ().GetField (IconPrefix + string.Empty + (i + dir)).GetValue (this);
							}						
								} else if (PaintMenu.activeSelf && !DecalMenuActive) {
											// Paint mode, meaning PaintMenu without the decal
											// flag.
											if (dir == 1 && TotalPaintAmmount <= 5) {
													break;
							}
						if (dir == 1 && ib == 1 && i + 5 > TotalPaintAmmount) {
							break;
						}

						if (ib > TotalPaintAmmount) {
							Icon.transform.FindChild ("Background").GetComponent<UITexture> ().enabled = false;
						} else {
							Icon.transform.FindChild ("Background").GetComponent<UITexture> ().mainTexture = (Texture2D)this.GetType ().GetField (IconPrefix + string.Empty + (i + dir)).GetValue (this);
							}						
								} else if (PaintMenu.activeSelf && DecalMenuActive) {
											// Decal mode pages within TotalDecalAmmount, although
											// ChangeDecal cycles over one more index than that.
											if (dir == 1 && TotalDecalAmmount <= 5) {
													break;
							}
						if (dir == 1 && ib == 1 && i + 5 > TotalDecalAmmount) {
							break;
						}

						if (ib > TotalDecalAmmount) {
							Icon.transform.FindChild ("Background").GetComponent<UITexture> ().enabled = false;
						} else {
							Icon.transform.FindChild ("Background").GetComponent<UITexture> ().mainTexture = (Texture2D)this.GetType ().GetField (IconPrefix + string.Empty + (i + dir)).GetValue (this);
							}						
								} else if (GlassMenu.activeSelf && !NeonMenuActive) {
											// Glass mode, meaning GlassMenu without the neon flag.
											if (dir == 1 && TotalGlassAmmount <= 5) {
													break;
							}
						if (dir == 1 && ib == 1 && i + 5 > TotalGlassAmmount) {
							break;
						}

						if (ib > TotalGlassAmmount) {
							Icon.transform.FindChild ("Background").GetComponent<UITexture> ().enabled = false;
						} else {
							Icon.transform.FindChild ("Background").GetComponent<UITexture> ().mainTexture = (Texture2D)this.GetType ().GetField (IconPrefix + string.Empty + (i + dir)).GetValue (this);
							}						
								} else if (GlassMenu.activeSelf && NeonMenuActive) {
											// Neon mode pages within TotalNeonAmmount.
											if (dir == 1 && TotalNeonAmmount <= 5) {
													break;
							}
						if (dir == 1 && ib == 1 && i + 5 > TotalNeonAmmount) {
							break;
						}

						if (ib > TotalNeonAmmount) {
							Icon.transform.FindChild ("Background").GetComponent<UITexture> ().enabled = false;
						} else {
							Icon.transform.FindChild ("Background").GetComponent<UITexture> ().mainTexture = (Texture2D)this.GetType ().GetField (IconPrefix + string.Empty + (i + dir)).GetValue (this);
							}						
								}
					}
									// Refreshes the lock overlays for the indices the slots now
									// show.
									CheckIcons ();
						}
				}
		}
	
		// BUY NEW STUFF

		#region Unlock functions
		public void UnlockCar ()
		{

				// Needs both enough money for Car_Cost_<SelectedCar> and the car's class to be
				// unlocked. Failing either one opens NMM, so a class-locked car shows the NMM
				// panel even when money is enough.
				if (Vars.Money >= (int)this.GetType ().GetField ("Car_Cost_" + SelectedCar).GetValue (this) && Vars.ClassesUnlocked >= TempCar.GetComponent<CarUserControl> ().ClassInt) {
						BuySoundSource.PlayOneShot (BuySound);
						// Passes SelectedCar as both index arguments to Vars.UnlockItem.
						Vars.UnlockItem ("Car", SelectedCar, SelectedCar);
						// Money is deducted after the unlock, and SaveGame then writes both.
						Vars.DecreaseMoney ((int)this.GetType ().GetField ("Car_Cost_" + SelectedCar).GetValue (this));
						Vars.SaveGame ();

						//Set icon
						Icon_Unlock.SetActive (false);


						CheckIcons ();
						CheckCorrect ();

						//Set label to your money
						GameObject MoneyLabel = GameObject.Find ("MoneyLabel");
						MoneyLabel.GetComponent<UILabel> ().text = Vars.Money.ToString ();					

						// The purchase is reported only when the analytics object exists, using
						// the car body's name as the label.
						if(Analytics.gua != null) {
							Analytics.gua.sendEventHit("Boughtcar", TempCar.GetComponent<CarUserControl> ().Body.name, null, -1);
						}
				} else {
						NMM.SetActive (true);
				}
		}
	
		/// <summary>
		/// Buys the selected paint for PaintCost. The purchase goes through only while SelectedBody
		/// is 1; for any other body the buy sound plays but nothing is unlocked or charged.
		/// </summary>
		public void UnlockPaint ()
		{
				if (Vars.Money >= PaintCost) {
						BuySoundSource.PlayOneShot (BuySound);

						// ChangeMenu and the SelectedBody_1 button both set body 1, so opening the
						// paint panel by either route meets this condition.
						if (SelectedBody == 1) {
								TempCar.GetComponent<CarUserControl> ().UnlockItem ("Paint", TempCar.GetComponent<CarUserControl> ().SelectedPaint);

								Vars.DecreaseMoney (PaintCost);
				
								Vars.SaveGame ();

								//Set icon
								Icon_Unlock.SetActive (false);

								CheckIcons ();
								CheckCorrect ();

								//Set label to your money
								GameObject MoneyLabel = GameObject.Find ("MoneyLabel");
								MoneyLabel.GetComponent<UILabel> ().text = Vars.Money.ToString ();
						}
				} else {
						NMM.SetActive (true);
				}
		}

		public void UnlockGlass ()
		{
				if (Vars.Money >= GlassCost) {
						BuySoundSource.PlayOneShot (BuySound);

						// The part is unlocked on the preview car's CarUserControl, so ownership
						// is kept per car and not per player.
						TempCar.GetComponent<CarUserControl> ().UnlockItem ("Glass", TempCar.GetComponent<CarUserControl> ().SelectedGlass);

						Vars.DecreaseMoney (GlassCost);
			
						Vars.SaveGame ();

						//Set icon
						Icon_Unlock.SetActive (false);


						CheckIcons ();
						CheckCorrect ();

						//Set label to your money
						GameObject MoneyLabel = GameObject.Find ("MoneyLabel");
						MoneyLabel.GetComponent<UILabel> ().text = Vars.Money.ToString ();
				} else {
						NMM.SetActive (true);
				}
		}

		public void UnlockNeon ()
		{
				if (Vars.Money >= NeonCost) {
						BuySoundSource.PlayOneShot (BuySound);

						// Neon follows the same sequence: unlock on the car, charge, save, then
						// refresh the overlays and CarCorrect.
						TempCar.GetComponent<CarUserControl> ().UnlockItem ("Neon", TempCar.GetComponent<CarUserControl> ().SelectedNeon);
						Vars.DecreaseMoney (NeonCost);
			
						Vars.SaveGame ();

						//Set icon
						Icon_Unlock.SetActive (false);


						CheckIcons ();
						CheckCorrect ();

						//Set label to your money
						GameObject MoneyLabel = GameObject.Find ("MoneyLabel");
						MoneyLabel.GetComponent<UILabel> ().text = Vars.Money.ToString ();
				} else {
						NMM.SetActive (true);
				}
		}

		public void UnlockDecal ()
		{
				// Decals below index 14 cost DecalsCost; index 14 and above cost FullSkinCost.
				// This matches the price ChangeDecal shows on the buy button.
				if (TempCar.GetComponent<CarUserControl> ().SelectedDecals < 14) {
						if (Vars.Money >= DecalsCost) {
								BuySoundSource.PlayOneShot (BuySound);
				
								TempCar.GetComponent<CarUserControl> ().UnlockItem ("Decal", TempCar.GetComponent<CarUserControl> ().SelectedDecals);
								Vars.DecreaseMoney (DecalsCost);
								Vars.SaveGame ();
				
								//Set icon
								Icon_Unlock.SetActive (false);
				
				
								CheckIcons ();
								CheckCorrect ();
				
								//Set label to your money
								GameObject MoneyLabel = GameObject.Find ("MoneyLabel");
								MoneyLabel.GetComponent<UILabel> ().text = Vars.Money.ToString ();
						} else {
								NMM.SetActive (true);
						}
				} else {
						// Same steps as the branch above, but charged at FullSkinCost.
						if (Vars.Money >= FullSkinCost) {
								BuySoundSource.PlayOneShot (BuySound);

				
								TempCar.GetComponent<CarUserControl> ().UnlockItem ("Decal", TempCar.GetComponent<CarUserControl> ().SelectedDecals);
								Vars.DecreaseMoney (FullSkinCost);
								Vars.SaveGame ();
				
								//Set icon
								Icon_Unlock.SetActive (false);
				
				
								CheckIcons ();
								CheckCorrect ();
				
								//Set label to your money
								GameObject MoneyLabel = GameObject.Find ("MoneyLabel");
								MoneyLabel.GetComponent<UILabel> ().text = Vars.Money.ToString ();
						} else {
								NMM.SetActive (true);
						}
				}
		}

		public void UnlockWheel ()
		{
				// Wheels are unlocked on the car under the "Wheel" key, using the selected wheel
				// index.
				if (Vars.Money >= WheelCost) {
						BuySoundSource.PlayOneShot (BuySound);

						TempCar.GetComponent<CarUserControl> ().UnlockItem ("Wheel", TempCar.GetComponent<CarUserControl> ().SelectedWheels);
						Vars.DecreaseMoney (WheelCost);
						Vars.SaveGame ();
			
						//Set icon
						Icon_Unlock.SetActive (false);

			
						CheckIcons ();
						CheckCorrect ();

						//Set label to your money
						GameObject MoneyLabel = GameObject.Find ("MoneyLabel");
						MoneyLabel.GetComponent<UILabel> ().text = Vars.Money.ToString ();
				} else {
						NMM.SetActive (true);
				}
		}

		public void UnlockWheelColor ()
		{
				// Charges WheelColorCost and unlocks under the "WheelsColor" key.
				if (Vars.Money >= WheelColorCost) {
						BuySoundSource.PlayOneShot (BuySound);

						TempCar.GetComponent<CarUserControl> ().UnlockItem ("WheelsColor", TempCar.GetComponent<CarUserControl> ().SelectedWheelsColor);
						Vars.DecreaseMoney (WheelColorCost);
						Vars.SaveGame ();
			
						//Set icon
						Icon_Unlock.SetActive (false);

			
						CheckIcons ();
						CheckCorrect ();

						//Set label to your money
						GameObject MoneyLabel = GameObject.Find ("MoneyLabel");
						MoneyLabel.GetComponent<UILabel> ().text = Vars.Money.ToString ();
				} else {
						NMM.SetActive (true);
				}
		}
		#endregion

		//==========================
		//FUNCTIONS
		//==========================

		public void SetCar ()
		{
				// Entry point for the first car. It hides the buy button, spawns the preview and
				// then computes CarCorrect, which needs the new TempCar.
				Icon_Unlock.SetActive (false);

				// Replaces TempCar, so anything holding the old reference must read the field
				// again.
				SearchCarParts ();
				CheckCorrect ();
		}
	
		public void SearchCarParts ()
		{

				// Destroy takes effect at the end of the frame, but TempCar points at the new
				// instance right away.
				if (TempCar != null) {
						Destroy (TempCar);
				}
				// A prefab must exist at Resources/Cars/Car_<n> for every index from 1 to
				// TotalCarAmmount; a missing one leaves Instantiate with nothing to copy.
				TempCar = (GameObject)Instantiate (Resources.Load ("Cars/Car_" + SelectedCar, typeof(GameObject)));
				TempCar.transform.position = new Vector3 (0, 0, 0);

		// CheckCarClass runs first so that ClassInt, and the CarClass used for upgrade prices,
		// belong to the new car.
		TempCar.GetComponent<CarUserControl> ().CheckCarClass ();
		if (Vars.ClassesUnlocked >= TempCar.GetComponent<CarUserControl> ().ClassInt) {
			ClassUnlockText.SetActive (false);
		} else {
			ClassUnlockText.SetActive (true);
		}

				// Upgrade levels are stored on the car, so the price labels are rebuilt for each
				// car spawned.
				UpdateUpgradePrices ();
				TempCar.SetActive (true);
		}
		public void StartChangingCar (int num)
		{
				// Wraps one step out of range: an index above the count goes to 1 and an index
				// below 1 goes to the count. For the arrows and icon clicks that covers every
				// value they pass.
				SelectedCar = num;

				if (SelectedCar > TotalCarAmmount) {
						SelectedCar = 1;
				}
				if (SelectedCar < 1) {
						SelectedCar = TotalCarAmmount;
				}
		
				// Vars.SelectedCar is updated here before ChangeCar sets it again, so the shared
				// state follows the preview even if the car is unowned.
				Vars.SelectedCar = SelectedCar;
		
				// Respawning resets the parts to the new prefab's values; CheckCorrect then
				// decides the buy button.
				ChangeCar ();

				CheckCorrect ();
				CheckIcons ();
		}
	
		public void ChangeWheel (int num)
		{
				// Ownership is checked for num before wrapping, so num must already be in range
				// and have a Bought_Wheels_ field. The arrow and icon callers pass in-range
				// values.
				if ((bool)TempCar.GetComponent<CarUserControl>().GetType().GetField("Bought_Wheels_"+num).GetValue(TempCar.GetComponent<CarUserControl>())) {
				//Set icon
				Icon_Unlock.SetActive (false);
				} else {
				//Set icon
				Icon_Unlock.SetActive (true);
				Icon_Unlock.transform.FindChild ("CostLabel").GetComponent<UILabel> ().text = TurnIntToString (WheelCost);
				}
		
				// The wrap below covers only callers that pass an out-of-range index.
				TempCar.GetComponent<CarUserControl>().SelectedWheels = num;

				if (TempCar.GetComponent<CarUserControl>().SelectedWheels > TotalWheelAmmount) {
						TempCar.GetComponent<CarUserControl>().SelectedWheels = 1;
				}
				if (TempCar.GetComponent<CarUserControl>().SelectedWheels < 1) {
						TempCar.GetComponent<CarUserControl>().SelectedWheels = TotalWheelAmmount;
				}
	
				// Applies the new selection to the preview model.
				TempCar.GetComponent<CarUserControl>().SetCarCustomization ();
	
				CheckCorrect ();
				CheckIcons ();
		}

		public void ChangePaint (int num)
		{
				// Unlike the wheel version, paint stores num before the ownership lookup; the
				// lookup still uses the unwrapped num.
				TempCar.GetComponent<CarUserControl>().SelectedPaint = num;

				// Shows the buy button with PaintCost when this paint is unowned. CheckCorrect,
				// run at the end, may turn the button on again for another unowned part.
				if ((bool)TempCar.GetComponent<CarUserControl>().GetType().GetField("Bought_Paint_"+num).GetValue(TempCar.GetComponent<CarUserControl>())) {
				//Set icon
				Icon_Unlock.SetActive (false);
				} else {
				//Set icon
				Icon_Unlock.SetActive (true);
				Icon_Unlock.transform.FindChild ("CostLabel").GetComponent<UILabel> ().text = TurnIntToString (PaintCost);
				}

		
				if (TempCar.GetComponent<CarUserControl>().SelectedPaint > TotalPaintAmmount) {
						TempCar.GetComponent<CarUserControl>().SelectedPaint = 1;
				}
		
				if (TempCar.GetComponent<CarUserControl>().SelectedPaint < 1) {
						TempCar.GetComponent<CarUserControl>().SelectedPaint = TotalPaintAmmount;
				}
	
				TempCar.GetComponent<CarUserControl>().SetCarCustomization ();
				
				CheckCorrect ();
				CheckIcons ();
		}

		public void ChangeWheelColor (int num)
		{
		


				// Wheel colours are priced on the button with PaintCost, and the range check uses
				// TotalPaintAmmount.
				if ((bool)TempCar.GetComponent<CarUserControl>().GetType().GetField("Bought_WheelsColor_"+num).GetValue(TempCar.GetComponent<CarUserControl>())) {
				//Set icon
				Icon_Unlock.SetActive (false);
				} else {
				//Set icon
				Icon_Unlock.SetActive (true);
				Icon_Unlock.transform.FindChild ("CostLabel").GetComponent<UILabel> ().text = TurnIntToString (PaintCost);
				}

		
				TempCar.GetComponent<CarUserControl>().SelectedWheelsColor = num;
		
				if (TempCar.GetComponent<CarUserControl>().SelectedWheelsColor > TotalPaintAmmount) {
						TempCar.GetComponent<CarUserControl>().SelectedWheelsColor = 1;
				}
		
				if (TempCar.GetComponent<CarUserControl>().SelectedWheelsColor < 1) {
						TempCar.GetComponent<CarUserControl>().SelectedWheelsColor = TotalPaintAmmount;
				}
	
				TempCar.GetComponent<CarUserControl>().SetCarCustomization ();
	
				CheckCorrect ();
				CheckIcons ();
		}	

		public void ChangeGlass (int num)
		{
				// Glass follows the same pattern: check ownership for num, set the price label,
				// store, wrap, apply, then recheck.
				if ((bool)TempCar.GetComponent<CarUserControl>().GetType().GetField("Bought_Glass_"+num).GetValue(TempCar.GetComponent<CarUserControl>())) {
				//Set icon
				Icon_Unlock.SetActive (false);
				} else {
				//Set icon
				Icon_Unlock.SetActive (true);
				Icon_Unlock.transform.FindChild ("CostLabel").GetComponent<UILabel> ().text = TurnIntToString (GlassCost);
				}
		
				TempCar.GetComponent<CarUserControl>().SelectedGlass = num;
		
				if (TempCar.GetComponent<CarUserControl>().SelectedGlass > TotalGlassAmmount) {
						TempCar.GetComponent<CarUserControl>().SelectedGlass = 1;
				}
		
				if (TempCar.GetComponent<CarUserControl>().SelectedGlass < 1) {
						TempCar.GetComponent<CarUserControl>().SelectedGlass = TotalGlassAmmount;
				}
	
				TempCar.GetComponent<CarUserControl>().SetCarCustomization ();
	
				CheckCorrect ();
				CheckIcons ();
		}	

		public void ChangeNeon (int num)
		{
				// Neon follows the same pattern, priced at NeonCost and wrapped by
				// TotalNeonAmmount.
				if ((bool)TempCar.GetComponent<CarUserControl>().GetType().GetField("Bought_Neon_"+num).GetValue(TempCar.GetComponent<CarUserControl>())) {
				//Set icon
				Icon_Unlock.SetActive (false);
				} else {
				//Set icon
				Icon_Unlock.SetActive (true);
				Icon_Unlock.transform.FindChild ("CostLabel").GetComponent<UILabel> ().text = TurnIntToString (NeonCost);
				}
		
				TempCar.GetComponent<CarUserControl>().SelectedNeon = num;
		
				if (TempCar.GetComponent<CarUserControl>().SelectedNeon > TotalNeonAmmount) {
						TempCar.GetComponent<CarUserControl>().SelectedNeon = 1;
				}
		
				if (TempCar.GetComponent<CarUserControl>().SelectedNeon < 1) {
						TempCar.GetComponent<CarUserControl>().SelectedNeon = TotalNeonAmmount;
				}
	
				TempCar.GetComponent<CarUserControl>().SetCarCustomization ();
	
				CheckCorrect ();
				CheckIcons ();
		}	

		public void ChangeDecal (int num)
		{
				// Decals wrap over one index more than TotalDecalAmmount. With 14, decal indices
				// run from 1 to 15.
				int TotalAmmountOfStickers = TotalDecalAmmount;
		
				TotalAmmountOfStickers++;
		
				// Needs a Bought_Decals_<num> field on the car for every index the arrows reach,
				// including TotalDecalAmmount + 1.
				if ((bool)TempCar.GetComponent<CarUserControl>().GetType().GetField("Bought_Decals_"+num).GetValue(TempCar.GetComponent<CarUserControl>())) {
				//Set icon
				Icon_Unlock.SetActive (false);

				} else {
			//Set icon
			Icon_Unlock.SetActive (true);
			// Index 14 and above shows the full-skin price, matching what UnlockDecal charges.
			if (num < 14) {
				Icon_Unlock.transform.FindChild ("CostLabel").GetComponent<UILabel> ().text = TurnIntToString (DecalsCost);
			} else {
				Icon_Unlock.transform.FindChild ("CostLabel").GetComponent<UILabel> ().text = TurnIntToString (FullSkinCost);
			}

				}
		
				TempCar.GetComponent<CarUserControl>().SelectedDecals = num;
		print(num);
				print(TotalAmmountOfStickers);
				// Keeps the selection in the range 1 to TotalDecalAmmount + 1.
				if (TempCar.GetComponent<CarUserControl>().SelectedDecals > TotalAmmountOfStickers) {
						TempCar.GetComponent<CarUserControl>().SelectedDecals = 1;
				}
		
				if (TempCar.GetComponent<CarUserControl>().SelectedDecals < 1) {
						TempCar.GetComponent<CarUserControl>().SelectedDecals = TotalAmmountOfStickers;
				}
				print(TempCar.GetComponent<CarUserControl>().SelectedDecals);
				TempCar.GetComponent<CarUserControl>().SetCarCustomization ();
				
				CheckCorrect ();
				CheckIcons ();
		}
	
		/// <summary>
		/// Respawns the preview for SelectedCar and hides the buy button. It does not recompute
		/// CarCorrect, so callers run CheckCorrect afterwards.
		/// </summary>
		public void ChangeCar ()
		{
				// Also refreshes the class-lock text and the upgrade price labels for the new car.
				SearchCarParts ();
		
				ResetVars ();
				Vars.SelectedCar = SelectedCar;
		}

		/// <summary>
		/// Sets the "Locked" overlay on slots 1 to 5 from the ownership flag matching each slot's
		/// texture index in the current mode. On the select panel no branch matches, so the
		/// overlays keep their last state.
		/// </summary>
		public void CheckIcons ()
		{
				//Icons
				for (int i = 1; i <= 5; i++) {
						// Each slot's index must have a matching Bought_ field: if GetField finds
						// none it returns null, and GetValue on it throws, even when the slot's
						// texture is hidden.
						GameObject Icon = (GameObject)this.GetType ().GetField ("Icon_" + i).GetValue (this);
			int b;
			// Same trailing-digit parsing as SetIcons and the click handler: two characters when
			// numeric, otherwise one.
			if (Icon.transform.FindChild ("Background").GetComponent<UITexture> ().mainTexture.name.Length > 1 && int.TryParse (Icon.transform.FindChild ("Background").GetComponent<UITexture> ().mainTexture.name.Substring ((Icon.transform.FindChild ("Background").GetComponent<UITexture> ().mainTexture.name.Length - 2)), out b)) {
			} else {
				b = int.Parse (Icon.transform.FindChild ("Background").GetComponent<UITexture> ().mainTexture.name.Substring ((Icon.transform.FindChild ("Background").GetComponent<UITexture> ().mainTexture.name.Length - 1)));
			}

						// The branches follow the same mode priority as the icon click dispatch,
						// so the overlay and the click act on the same kind of item.
						if (PaintMenu.activeSelf && PaintMenuActive) {
								if ((bool)TempCar.GetComponent<CarUserControl>().GetType().GetField("Bought_Paint_"+b).GetValue(TempCar.GetComponent<CarUserControl>())) {
										Icon.transform.FindChild ("Locked").gameObject.SetActive (false);
								} else {
										Icon.transform.FindChild ("Locked").gameObject.SetActive (true);
								}
						} else if (PaintMenu.activeSelf && DecalMenuActive) {
								if ((bool)TempCar.GetComponent<CarUserControl>().GetType().GetField("Bought_Decals_"+b).GetValue(TempCar.GetComponent<CarUserControl>())) {
										Icon.transform.FindChild ("Locked").gameObject.SetActive (false);
								} else {
										Icon.transform.FindChild ("Locked").gameObject.SetActive (true);
								}

						} else if (CarMenu.activeSelf) {
								// Car ownership lives on Vars rather than on the preview car.
								if ((bool)Vars.GetType().GetField("Bought_Car_"+b).GetValue(Vars)) {
										Icon.transform.FindChild ("Locked").gameObject.SetActive (false);
								} else {
										Icon.transform.FindChild ("Locked").gameObject.SetActive (true);
								}

						} else if (WheelMenu.activeSelf && WheelMenuActive) {
								if ((bool)TempCar.GetComponent<CarUserControl>().GetType().GetField("Bought_Wheels_"+b).GetValue(TempCar.GetComponent<CarUserControl>())) {
										Icon.transform.FindChild ("Locked").gameObject.SetActive (false);
								} else {
										Icon.transform.FindChild ("Locked").gameObject.SetActive (true);
								}

						} else if (WheelMenu.activeSelf && WheelColorMenuActive) {
								//Set icon
								if ((bool)TempCar.GetComponent<CarUserControl>().GetType().GetField("Bought_WheelsColor_"+b).GetValue(TempCar.GetComponent<CarUserControl>())) {
										Icon.transform.FindChild ("Locked").gameObject.SetActive (false);
								} else {
										Icon.transform.FindChild ("Locked").gameObject.SetActive (true);
								}

						} else if (GlassMenu.activeSelf && GlassMenuActive) {
								//Set icon
								if ((bool)TempCar.GetComponent<CarUserControl>().GetType().GetField("Bought_Glass_"+b).GetValue(TempCar.GetComponent<CarUserControl>())) {
										Icon.transform.FindChild ("Locked").gameObject.SetActive (false);
								} else {
										Icon.transform.FindChild ("Locked").gameObject.SetActive (true);
								}
						} else if (GlassMenu.activeSelf && NeonMenuActive) {
								//Set icon
								if ((bool)TempCar.GetComponent<CarUserControl>().GetType().GetField("Bought_Neon_"+b).GetValue(TempCar.GetComponent<CarUserControl>())) {
										Icon.transform.FindChild ("Locked").gameObject.SetActive (false);
								} else {
										Icon.transform.FindChild ("Locked").gameObject.SetActive (true);
								}
						}
				}
		}

		/// <summary>
		/// Reads the seven ownership flags for the current car and its selected parts, stores each
		/// owned pick as its restore point, sets CarCorrect to the AND of all of them (the license
		/// plate always counts as correct), and shows or hides the buy button to match.
		/// </summary>
		public void CheckCorrect ()
		{
				//Cars buy check
				bool boolBought_Car = (bool)Vars.GetType().GetField("Bought_Car_"+SelectedCar).GetValue(Vars);
				//Wheels buy check
				bool boolBought_Wheels = (bool)TempCar.GetComponent<CarUserControl>().GetType().GetField("Bought_Wheels_"+TempCar.GetComponent<CarUserControl>().SelectedWheels).GetValue(TempCar.GetComponent<CarUserControl>());
				//Paints buy check
				bool boolBought_Paint = (bool)TempCar.GetComponent<CarUserControl>().GetType().GetField("Bought_Paint_"+TempCar.GetComponent<CarUserControl>().SelectedPaint).GetValue(TempCar.GetComponent<CarUserControl>());
				//Wheels paints buy check
				bool boolBought_WheelPaint = (bool)TempCar.GetComponent<CarUserControl>().GetType().GetField("Bought_WheelsColor_"+TempCar.GetComponent<CarUserControl>().SelectedWheelsColor).GetValue(TempCar.GetComponent<CarUserControl>());
				//Glass buy check
				bool boolBought_Glass = (bool)TempCar.GetComponent<CarUserControl>().GetType().GetField("Bought_Glass_"+TempCar.GetComponent<CarUserControl>().SelectedGlass).GetValue(TempCar.GetComponent<CarUserControl>());
				//Stickers buy check
				bool boolBought_Stickers = (bool)TempCar.GetComponent<CarUserControl>().GetType().GetField("Bought_Decals_"+TempCar.GetComponent<CarUserControl>().SelectedDecals).GetValue(TempCar.GetComponent<CarUserControl>());

				//Neon buy check
				bool boolBought_Neon = (bool)TempCar.GetComponent<CarUserControl>().GetType().GetField("Bought_Neon_"+TempCar.GetComponent<CarUserControl>().SelectedNeon).GetValue(TempCar.GetComponent<CarUserControl>());

				//License plates check
				bool LicensePlateCorrect = true;

				print (boolBought_Car + " | " + boolBought_Wheels + " | " + boolBought_Paint + " | " + boolBought_WheelPaint + " | " + boolBought_Glass + " | " + boolBought_Stickers + " | " + boolBought_Neon + " | " + LicensePlateCorrect);

				// Each owned pick becomes the value Escape, Back and Done revert to. An unowned
				// pick leaves the earlier owned value in place.
				if (boolBought_Car) {
						OriginalSelectedCar = SelectedCar;
				}
				if (boolBought_Wheels) {
						TempCar.GetComponent<CarUserControl>().OriginalSelectedWheels = TempCar.GetComponent<CarUserControl>().SelectedWheels;
				}
				if (boolBought_Paint) {
						TempCar.GetComponent<CarUserControl>().OriginalSelectedPaint = TempCar.GetComponent<CarUserControl>().SelectedPaint;
				}
				if (boolBought_WheelPaint) {
						TempCar.GetComponent<CarUserControl>().OriginalSelectedWheelsColor = TempCar.GetComponent<CarUserControl>().SelectedWheelsColor;
				}
				if (boolBought_Glass) {
						TempCar.GetComponent<CarUserControl>().OriginalSelectedGlass = TempCar.GetComponent<CarUserControl>().SelectedGlass;
				}
				if (boolBought_Stickers) {
						TempCar.GetComponent<CarUserControl>().OriginalSelectedDecals = TempCar.GetComponent<CarUserControl>().SelectedDecals;
				}
				if (boolBought_Neon) {
						TempCar.GetComponent<CarUserControl>().OriginalSelectedNeon = TempCar.GetComponent<CarUserControl>().SelectedNeon;
				}
		
				//If everything is bought
				if (boolBought_Car && boolBought_Wheels && boolBought_Paint && boolBought_WheelPaint && boolBought_Glass && boolBought_Stickers && boolBought_Neon && LicensePlateCorrect) {
						// A single unowned item makes the whole car invalid, which blocks leaving
						// the screen, opening other panels, the shop and casino buttons, and
						// racing.
						CarCorrect = true;
				} else {
						CarCorrect = false;
				}

				// When the car is invalid, the button is shown but only the car price is rewritten
				// here. If the car is owned, the label keeps the part price set by the last
				// Change* call.
				if (!CarCorrect) {
						Icon_Unlock.SetActive (true);
						if (!boolBought_Car) {
								// The car price is fetched by reflection as "Car_Cost_" +
								// SelectedCar and formatted with dot separators.
								Icon_Unlock.transform.FindChild ("CostLabel").GetComponent<UILabel> ().text = TurnIntToString ((int)this.GetType ().GetField ("Car_Cost_" + SelectedCar).GetValue (this));
						}
				} else {
						Icon_Unlock.SetActive (false);
				}
		}

	/// <summary>
	/// Used for the camera arrival test. The difference must be strictly less than 1, so 351.2
	/// against a target of 352 counts as equal and 351.0 does not.
	/// </summary>
	private bool RoughlyEqual(float a, float b)
	{
			float epsilon= 1.0f;
			return Mathf.Abs(a-b) < epsilon;
	}
		IEnumerator LoadingLevel (string Name)
		{
				AsyncOperation async = Application.LoadLevelAdditiveAsync (Name);
				yield return async;
				Debug.Log ("Loading complete");
		}

		/// <summary>
		/// Writes the next tier's price, or "Max" at level 5 or above, on each of the five labels,
		/// together with the formatted money label. For example, CarClass 2 at acceleration level 3
		/// shows 4800 × 2 = 9600 as "9.600".
		/// </summary>
		public void UpdateUpgradePrices ()
		{
				//Set label to your money
				GameObject.Find ("MoneyLabel").GetComponent<UILabel> ().text = TurnIntToString (Vars.Money);

				// A level below 0 matches none of the inner cases and leaves the label as it was.
				if (TempCar.GetComponent<CarUserControl>().Upgrade_Strength < 5) {
			if (TempCar.GetComponent<CarUserControl>().Upgrade_Strength == 0) {
				// CeilToInt rounds the scaled price up, as the upgrade handlers do when they
				// charge, so the label matches the amount deducted.
				Up1.text = TurnIntToString (Mathf.CeilToInt (1000 * TempCar.GetComponent<CarUserControl>().CarClass));
			} else if (TempCar.GetComponent<CarUserControl>().Upgrade_Strength == 1) {
				Up1.text = TurnIntToString (Mathf.CeilToInt (2000 * TempCar.GetComponent<CarUserControl>().CarClass));
			} else if (TempCar.GetComponent<CarUserControl>().Upgrade_Strength == 2) {
				Up1.text = TurnIntToString (Mathf.CeilToInt (3000 * TempCar.GetComponent<CarUserControl>().CarClass));
			} else if (TempCar.GetComponent<CarUserControl>().Upgrade_Strength == 3) {
				Up1.text = TurnIntToString (Mathf.CeilToInt (4000 * TempCar.GetComponent<CarUserControl>().CarClass));
			} else if (TempCar.GetComponent<CarUserControl>().Upgrade_Strength == 4) {
				Up1.text = TurnIntToString (Mathf.CeilToInt (5000 * TempCar.GetComponent<CarUserControl>().CarClass));
			}
				} else {
						Up1.text = "Max";
				}

				if (TempCar.GetComponent<CarUserControl>().Upgrade_Speed < 5) {
			if (TempCar.GetComponent<CarUserControl>().Upgrade_Speed == 0) {
				Up2.text = TurnIntToString (Mathf.CeilToInt (500 * TempCar.GetComponent<CarUserControl>().CarClass));
			} else if (TempCar.GetComponent<CarUserControl>().Upgrade_Speed == 1) {
				Up2.text = TurnIntToString (Mathf.CeilToInt (1000 * TempCar.GetComponent<CarUserControl>().CarClass));
			} else if (TempCar.GetComponent<CarUserControl>().Upgrade_Speed == 2) {
				Up2.text = TurnIntToString (Mathf.CeilToInt (1500 * TempCar.GetComponent<CarUserControl>().CarClass));
			} else if (TempCar.GetComponent<CarUserControl>().Upgrade_Speed == 3) {
				Up2.text = TurnIntToString (Mathf.CeilToInt (2000 * TempCar.GetComponent<CarUserControl>().CarClass));
			} else if (TempCar.GetComponent<CarUserControl>().Upgrade_Speed == 4) {
				Up2.text = TurnIntToString (Mathf.CeilToInt (2500 * TempCar.GetComponent<CarUserControl>().CarClass));
			}
				} else {
						Up2.text = "Max";
				}

				if (TempCar.GetComponent<CarUserControl>().Upgrade_Handling < 5) {
			if (TempCar.GetComponent<CarUserControl>().Upgrade_Handling == 0) {
				Up3.text = TurnIntToString (Mathf.CeilToInt (1000 * TempCar.GetComponent<CarUserControl>().CarClass));
			} else if (TempCar.GetComponent<CarUserControl>().Upgrade_Handling == 1) {
				Up3.text = TurnIntToString (Mathf.CeilToInt (2000 * TempCar.GetComponent<CarUserControl>().CarClass));
			} else if (TempCar.GetComponent<CarUserControl>().Upgrade_Handling == 2) {
				Up3.text = TurnIntToString (Mathf.CeilToInt (3000 * TempCar.GetComponent<CarUserControl>().CarClass));
			} else if (TempCar.GetComponent<CarUserControl>().Upgrade_Handling == 3) {
				Up3.text = TurnIntToString (Mathf.CeilToInt (4000 * TempCar.GetComponent<CarUserControl>().CarClass));
			} else if (TempCar.GetComponent<CarUserControl>().Upgrade_Handling == 4) {
				Up3.text = TurnIntToString (Mathf.CeilToInt (5000 * TempCar.GetComponent<CarUserControl>().CarClass));
			}
				} else {
						Up3.text = "Max";
				}

				if (TempCar.GetComponent<CarUserControl>().Upgrade_Acceleration < 5) {
			if (TempCar.GetComponent<CarUserControl>().Upgrade_Acceleration == 0) {
				Up4.text = TurnIntToString (Mathf.CeilToInt (1200 * TempCar.GetComponent<CarUserControl>().CarClass));
			} else if (TempCar.GetComponent<CarUserControl>().Upgrade_Acceleration == 1) {
				Up4.text = TurnIntToString (Mathf.CeilToInt (2400 * TempCar.GetComponent<CarUserControl>().CarClass));
			} else if (TempCar.GetComponent<CarUserControl>().Upgrade_Acceleration == 2) {
				Up4.text = TurnIntToString (Mathf.CeilToInt (3600 * TempCar.GetComponent<CarUserControl>().CarClass));
			} else if (TempCar.GetComponent<CarUserControl>().Upgrade_Acceleration == 3) {
				Up4.text = TurnIntToString (Mathf.CeilToInt (4800 * TempCar.GetComponent<CarUserControl>().CarClass));
			} else if (TempCar.GetComponent<CarUserControl>().Upgrade_Acceleration == 4) {
				Up4.text = TurnIntToString (Mathf.CeilToInt (6000 * TempCar.GetComponent<CarUserControl>().CarClass));
			}
				} else {
						Up4.text = "Max";
				}

				if (TempCar.GetComponent<CarUserControl>().Upgrade_Nitro < 5) {
			if (TempCar.GetComponent<CarUserControl>().Upgrade_Nitro == 0) {
				Up5.text = TurnIntToString (Mathf.CeilToInt (800 * TempCar.GetComponent<CarUserControl>().CarClass));
			} else if (TempCar.GetComponent<CarUserControl>().Upgrade_Nitro == 1) {
				Up5.text = TurnIntToString (Mathf.CeilToInt (1600 * TempCar.GetComponent<CarUserControl>().CarClass));
			} else if (TempCar.GetComponent<CarUserControl>().Upgrade_Nitro == 2) {
				Up5.text = TurnIntToString (Mathf.CeilToInt (2400 * TempCar.GetComponent<CarUserControl>().CarClass));
			} else if (TempCar.GetComponent<CarUserControl>().Upgrade_Nitro == 3) {
				Up5.text = TurnIntToString (Mathf.CeilToInt (3200 * TempCar.GetComponent<CarUserControl>().CarClass));
			} else if (TempCar.GetComponent<CarUserControl>().Upgrade_Nitro == 4) {
				Up5.text = TurnIntToString (Mathf.CeilToInt (4000 * TempCar.GetComponent<CarUserControl>().CarClass));
			}
				} else {
						Up5.text = "Max";
				}
		}

		public void AskForRating ()
		{
				// GetInt returns 0 for a missing key, so the rating flow runs by default and stops
				// only when AskForRating holds another value.
				if (PlayerPrefs.GetInt ("AskForRating") == 0 || PlayerPrefs.GetInt ("AskForRating") == 1) {
						// The visit threshold is seeded once, at 3.
						if (!PlayerPrefs.HasKey ("TimesInGarageBeforeAskForRating")) {
								PlayerPrefs.SetInt ("TimesInGarageBeforeAskForRating", 3);
						}
											
						// The counter starts at 0 and goes up on each visit below the threshold.
						// With the threshold at 3, the first three visits raise it to 1, 2 and 3,
						// and the fourth visit shows the popup and resets it, so the popup comes
						// on every fourth visit.
						if (PlayerPrefs.GetInt ("TimesInGarage") >= PlayerPrefs.GetInt ("TimesInGarageBeforeAskForRating")) {

								GameObject p = (GameObject)GameObject.Instantiate (Resources.Load ("Menus/POP_RATE", typeof(GameObject)));
								p.transform.parent = GameObject.Find ("UI Root").transform;
								p.transform.localPosition = new Vector3 (0f, 0f, 0);
								p.transform.localScale = new Vector3 (1f, 1f, 1f);
			
								// Resetting the counter restarts the cycle of visits before the
								// next prompt.
								PlayerPrefs.SetInt ("TimesInGarage", 0);
								// Disabling this component stops Update while the rating popup is
								// open.
								this.enabled = false;
						} else {
								// Only visits that do not show the popup are counted.
								PlayerPrefs.SetInt ("TimesInGarage", PlayerPrefs.GetInt ("TimesInGarage") + 1);
						}
				}
		}
}
