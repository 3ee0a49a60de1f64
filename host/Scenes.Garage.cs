using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// The garage: the orbit camera, the UI camera CustomizeMenu and WheelOfFortune raycast
		/// from, the top bar, the select menu (categories, upgrades, name, play) and one panel per
		/// category with its arrows, the icon strip, the no-money pop-up and the house ad. Each hit
		/// target sits under the panel that shows it, so what a player can tap follows what is shown.
		/// </summary>
		static void Garage ()
		{
			// The car's view: CustomizeMenu turns CustomCam and zooms its child camera.
			GameObject customCam = Build.Obj ("CustomCam");
			Build.Script<TouchCameraOrbit> (customCam);
			GameObject mainCam = Build.Obj ("Main Camera", customCam);
			mainCam.tag = "MainCamera";
			mainCam.AddComponent<Camera> ();
			mainCam.transform.localPosition = new Vector3 (0, 0, -6);

			GameObject uiRoot = Build.Obj ("UI Root");
			GameObject uiCam = Build.Obj ("UICamera", uiRoot);
			uiCam.AddComponent<Camera> ();

			GameObject menuGo = Build.Obj ("CustomizeMenuScript", uiRoot);
			CustomizeMenu cm = menuGo.AddComponent<CustomizeMenu> ();
			// Update blinks the spin button by comparing the shown texture's name with this one.
			cm.SpinOFF = Build.Tex ("BTN_SPIN_OFF");
			cm.SpinON = Build.Tex ("BTN_SPIN_ON");
			Build.Fill (cm);
			cm.CustomCam = customCam;
			GarageTotals (cm);

			// The top bar, always there.
			Build.Label (uiRoot, "MoneyLabel");
			Build.Hit (uiRoot, "BackButton");
			Build.Hit (uiRoot, "Shop_btn");
			GameObject wof = Build.Hit (uiRoot, "WOF_Btn");
			cm.SpinBtn = wof.AddComponent<UITexture> ();
			cm.SpinBtn.mainTexture = cm.SpinOFF;
			Build.Hit (uiRoot, "more_btn");
			Build.Hit (uiRoot, "OfferAdsButton");
			Build.Hit (uiRoot, "RewardAdsButton");

			// The house ad fetches its banner from the house-ads stand-in; a tap opens its link.
			GameObject housead = Build.Hit (uiRoot, "housead");
			Build.Script<houseadnew> (housead);

			cm.ClassUnlockText = Build.Label (uiRoot, "ClassUnlockText", "Class locked: win a season to unlock the next class").gameObject;
			cm.ClassUnlockText.SetActive (false);

			// Done shows in every panel but the select menu (ChangeMenu switches it).
			cm.DoneB = Build.Hit (uiRoot, "DoneButton");

			GarageSelectMenu (cm, uiRoot);
			GaragePanels (cm, uiRoot);
			GarageIcons (cm, uiRoot);

			// The no-money pop-up: closed until a purchase falls short.
			cm.NMM = Build.Obj ("NMM", uiRoot);
			cm.NMM.AddComponent<UILabel> ().text = "Not enough money: buy coins?";
			Build.Hit (cm.NMM, "Money_No");
			Build.Hit (cm.NMM, "Money_Yes");
			cm.NMM.SetActive (false);

			// The stand the car shows on: nothing on it may fall or be pushed, so it loses any rigidbody.
			Build.Obj ("Turntable").AddComponent<RemoveRigidBody> ();

			LoadingScreen (uiRoot);
		}

		/// <summary>
		/// The counts the registry holds, and car prices rising with the class (car 1 is owned
		/// from the start). Wheel colour costs what paint costs: the icon shows PaintCost.
		/// </summary>
		static void GarageTotals (CustomizeMenu cm)
		{
			cm.TotalCarAmmount = Prefabs.CarCount;
			cm.TotalPaintAmmount = 10;
			cm.TotalGlassAmmount = 10;
			cm.TotalNeonAmmount = 10;
			cm.TotalWheelAmmount = 14;
			cm.TotalDecalAmmount = 13;

			cm.Car_Cost_1 = 0;
			cm.Car_Cost_2 = 10000;
			cm.Car_Cost_3 = 25000;
			cm.Car_Cost_4 = 45000;
			cm.Car_Cost_5 = 70000;

			cm.PaintCost = 500;
			cm.WheelColorCost = 500;
			cm.DecalsCost = 700;
			cm.FullSkinCost = 3000;
			cm.WheelCost = 800;
			cm.GlassCost = 400;
			cm.NeonCost = 600;
		}

		/// <summary>
		/// The garage's home panel: the category buttons, the five upgrades with their prices and
		/// bars, the player name (a UIInput whose label SelectPlay reads) and Play.
		/// </summary>
		static void GarageSelectMenu (CustomizeMenu cm, GameObject uiRoot)
		{
			GameObject select = Build.Obj ("SelectMenu", uiRoot);
			cm.SelectMenu = select;
			Build.Hit (select, "SelectCarMenu");
			Build.Hit (select, "SelectPaintMenu");
			Build.Hit (select, "SelectDecalMenu");
			Build.Hit (select, "SelectWheelMenu");
			Build.Hit (select, "SelectGlassMenu");
			Build.Hit (select, "SelectLicensePlateMenu");

			for (int i = 1; i <= 5; i++) {
				GameObject button = Build.Hit (select, "UpgradeBtn" + i);
				typeof(CustomizeMenu).GetField ("Up" + i).SetValue (cm, Build.Label (button, "Up" + i));

				// The bar grows 0.2 a level from its left edge (full width 200 at scale 1).
				GameObject bar = Build.Obj ("UpgradeBar" + i, select);
				GarageUpgradeScript upgrade = bar.AddComponent<GarageUpgradeScript> ();
				upgrade.Upgradenum = i;
				upgrade.ScaleX_1 = 0.2f;
				upgrade.PosX_1 = -80;
				upgrade.PosX_2 = -60;
				upgrade.PosX_3 = -40;
				upgrade.PosX_4 = -20;
				upgrade.PosX_5 = 0;
				Build.Texture (bar, "FullBar", Build.Tex ("FullBar"));
			}

			// Typing sets the input's value, which NGUI copies into its label.
			GameObject nameButton = Build.Hit (select, "ChangeNameButton");
			UIInput input = nameButton.AddComponent<UIInput> ();
			input.label = Build.Label (nameButton, "ChangePlayerNameLabel");
			Build.Hit (select, "UnlockNameButton");

			Build.Hit (select, "SelectPlay");
		}

		/// <summary>
		/// One panel per category with its arrows and tabs. Paint and decals share PaintMenu,
		/// wheels and wheel colours WheelMenu, glass and neon GlassMenu with NeonMenu.
		/// </summary>
		static void GaragePanels (CustomizeMenu cm, GameObject uiRoot)
		{
			cm.CarMenu = Build.Obj ("CarMenu", uiRoot);
			Build.Hit (cm.CarMenu, "PreviousCar");
			Build.Hit (cm.CarMenu, "NextCar");

			cm.PaintMenu = Build.Obj ("PaintMenu", uiRoot);
			Build.Hit (cm.PaintMenu, "SelectedBody_1");
			Build.Hit (cm.PaintMenu, "SelectDecalsMenu");
			Build.Hit (cm.PaintMenu, "PreviousPaint");
			Build.Hit (cm.PaintMenu, "NextPaint");
			Build.Hit (cm.PaintMenu, "PreviousDecal");
			Build.Hit (cm.PaintMenu, "NextDecal");

			cm.WheelMenu = Build.Obj ("WheelMenu", uiRoot);
			Build.Hit (cm.WheelMenu, "SelectWheelB");
			Build.Hit (cm.WheelMenu, "SelectWheelColorB");
			Build.Hit (cm.WheelMenu, "PreviousWheel");
			Build.Hit (cm.WheelMenu, "NextWheel");
			Build.Hit (cm.WheelMenu, "PreviousWheelColor");
			Build.Hit (cm.WheelMenu, "NextWheelColor");

			cm.GlassMenu = Build.Obj ("GlassMenu", uiRoot);
			Build.Hit (cm.GlassMenu, "SelectGlassB");
			Build.Hit (cm.GlassMenu, "PreviousGlass");
			Build.Hit (cm.GlassMenu, "NextGlass");

			cm.NeonMenu = Build.Obj ("NeonMenu", uiRoot);
			Build.Hit (cm.NeonMenu, "SelectNeonB");

			// ChangeMenu never shows it: its button only brings up the icon strip.
			cm.LicensePlateMenu = Build.Obj ("LicensePlateMenu", uiRoot);
			cm.LicensePlateMenu.SetActive (false);
		}

		/// <summary>
		/// The icon strip of the sub-menus: paging arrows, the unlock button with its price, and
		/// the slots, each with its Background (the texture whose trailing number is the item) and
		/// Locked. The scripts fill slots 1 to 5 only, so slot 6 stays hidden.
		/// </summary>
		static void GarageIcons (CustomizeMenu cm, GameObject uiRoot)
		{
			cm.IconHolder = Build.Obj ("IconHolder", uiRoot);
			cm.Icon_Left = Build.Hit (cm.IconHolder, "Icon_Left");
			cm.Icon_Right = Build.Hit (cm.IconHolder, "Icon_Right");
			for (int i = 1; i <= 6; i++) {
				GameObject icon = Build.Hit (cm.IconHolder, "Icon_" + i);
				Build.Texture (icon, "Background", (Texture2D)typeof(CustomizeMenu).GetField ("btncar" + i).GetValue (cm));
				Build.Label (icon, "Locked", "Icon_" + i + " locked");
				typeof(CustomizeMenu).GetField ("Icon_" + i).SetValue (cm, icon);
			}
			cm.Icon_6.SetActive (false);

			cm.Icon_Unlock = Build.Hit (cm.IconHolder, "Icon_Unlock");
			Build.Label (cm.Icon_Unlock, "CostLabel");
			cm.Icon_Unlock.SetActive (false);
		}
	}
}
