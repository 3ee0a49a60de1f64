/*
 * A daily prize wheel. Start adds one spin per new day of the year, stored in PlayerPrefs, and
 * shows the count. Update records a click and FixedUpdate consumes it by raycasting from the UI
 * camera; hitting the spin button spends a spin and starts the wheel. While it spins, each fixed
 * step advances a timer, and RotateNow lights the next piece once that piece's holding time
 * divided by a falling speed has passed. When the speed drops below zero, StopSpin pays the lit
 * piece through CheckPrice and refreshes the button, while three star objects blink in turn as
 * decoration.
 */
using UnityEngine;

public class WheelOfFortune : MonoBehaviour {
	public Vars Vars;
	// Total pieces on the wheel
	public int TotalPieces = 10;
	
	// Holding times
	public float Piece_1_HoldingTime = 0.2f;
	public float Piece_2_HoldingTime = 0.2f;
	public float Piece_3_HoldingTime = 0.2f;
	public float Piece_4_HoldingTime = 0.2f;
	public float Piece_5_HoldingTime = 0.2f;
	public float Piece_6_HoldingTime = 0.2f;
	public float Piece_7_HoldingTime = 0.2f;
	public float Piece_8_HoldingTime = 0.2f;
	public float Piece_9_HoldingTime = 0.2f;
	public float Piece_10_HoldingTime = 0.2f;
	
	private float RotatingTimer = 0f;
	/// <summary>
	/// StartSpin sets this between 3 and 6, and it falls once per fixed step, not per second;
	/// starting at 4.5 with a decrease of 0.007, it reaches zero after about 643 steps, roughly
	/// 12.9 s at a 0.02 s step.
	/// </summary>
	public float RotatingSpeed = 1f;
	private float RotatingSpeedDecrease = 1f;
	
	/// <summary>
	/// This is the 1-based index of the lit piece and is also the prize index that CheckPrice
	/// reads.
	/// </summary>
	private int ActivatedPiece = 1;
	private bool Spinning = false;
	public bool AllowSpin = false;
	
	/// <summary>
	/// The three blink blocks in FixedUpdate share this timer, so when more than one of them runs
	/// in a step, each one adds time to it.
	/// </summary>
	private float StarTimer = 0f;
	
	public GameObject Stars_1;
	public GameObject Stars_2;
	public GameObject Stars_3;
	public Texture2D SpinActivate;
	public Texture2D SpinDeactivate;
	
	private bool Finished = false;
	private float BackTim = 0f;
	
	/// <summary>
	/// Start fills these from the children named LightPiece_n; they are public so that RotateNow's
	/// lookup by name can find them.
	/// </summary>
	[HideInInspector]
	public GameObject WheelPiece_1;
	[HideInInspector]
	public GameObject WheelPiece_2;
	[HideInInspector]
	public GameObject WheelPiece_3;
	[HideInInspector]
	public GameObject WheelPiece_4;
	[HideInInspector]
	public GameObject WheelPiece_5;
	[HideInInspector]
	public GameObject WheelPiece_6;
	[HideInInspector]
	public GameObject WheelPiece_7;
	[HideInInspector]
	public GameObject WheelPiece_8;
	[HideInInspector]
	public GameObject WheelPiece_9;
	[HideInInspector]
	public GameObject WheelPiece_10;
	
	public AudioClip WheelOfFortuneSound;
	public AudioClip WheelOfFortuneFinishSound;
	public AudioSource WheelOfFortuneSource;
	
	GameObject SpinsLeftTXT;
	GameObject WinTXT;
	Camera MyCam;
	bool Clicked = false;

	void Start () {
		// This replaces any source set in the Inspector with a new component on the main camera.
		WheelOfFortuneSource = SetUpEngineAudioSource(WheelOfFortuneSound);

		SpinsLeftTXT = GameObject.Find("SpinsLeft");
		WinTXT = GameObject.Find("WinText");
		
		if (!PlayerPrefs.HasKey("SpinsLeft")) {
			PlayerPrefs.SetInt("SpinsLeft", 1);
		}
		// On first launch the missing key reads as 0, which matches no day of the year, so a new
		// player starts with 1 + 1 = 2 spins; unused spins carry over without any cap.
		if (PlayerPrefs.GetInt("LastDayOfSpin") != System.DateTime.Now.DayOfYear) {
			PlayerPrefs.SetInt("LastDayOfSpin", System.DateTime.Now.DayOfYear);
			PlayerPrefs.SetInt("SpinsLeft", PlayerPrefs.GetInt("SpinsLeft")+1);
		}
		SpinsLeftTXT.GetComponent<UILabel>().text = "" + PlayerPrefs.GetInt("SpinsLeft");
		
		// transform.Find searches only direct children, and a missing child throws here when
		// .gameObject is read.
		WheelPiece_1 = transform.Find("LightPiece_1").gameObject;
		WheelPiece_2 = transform.Find("LightPiece_2").gameObject;
		WheelPiece_3 = transform.Find("LightPiece_3").gameObject;
		WheelPiece_4 = transform.Find("LightPiece_4").gameObject;
		WheelPiece_5 = transform.Find("LightPiece_5").gameObject;
		WheelPiece_6 = transform.Find("LightPiece_6").gameObject;
		WheelPiece_7 = transform.Find("LightPiece_7").gameObject;
		WheelPiece_8 = transform.Find("LightPiece_8").gameObject;
		WheelPiece_9 = transform.Find("LightPiece_9").gameObject;
		WheelPiece_10 = transform.Find("LightPiece_10").gameObject;
		
		// All the lights stay off until the first RotateNow lights piece 2.
		WheelPiece_1.SetActive(false);
		WheelPiece_2.SetActive(false);
		WheelPiece_3.SetActive(false);
		WheelPiece_4.SetActive(false);
		WheelPiece_5.SetActive(false);
		WheelPiece_6.SetActive(false);
		WheelPiece_7.SetActive(false);
		WheelPiece_8.SetActive(false);
		WheelPiece_9.SetActive(false);
		WheelPiece_10.SetActive(false);
		
		WinTXT.GetComponent<UILabel>().text = "";
	}
	
	private AudioSource SetUpEngineAudioSource(AudioClip clip) 
	{
		// Each call adds another AudioSource component to the camera's object.
		AudioSource source = Camera.main.gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = .5f;
		source.loop = false;
		source.minDistance = 5;
		source.dopplerLevel = 0;

		return source;
	}
		

	// Check if the player has the right to spin
	public void CheckForSpin() {
		// This recomputes AllowSpin from the stored count; turning Stars_1 on gives the blink
		// cycle a starting point, because each cycle step only moves on from a star that is
		// already active.
		AllowSpin = false;
		
		if (PlayerPrefs.GetInt("SpinsLeft") > 0) {
			AllowSpin = true;
			Stars_1.SetActive(true);
			GameObject.Find("SpinNow_bg").GetComponent<UITexture>().mainTexture = SpinActivate;
		} else {
			GameObject.Find("SpinNow_bg").GetComponent<UITexture>().mainTexture = SpinDeactivate;
			Stars_1.SetActive(false);
			Stars_2.SetActive(false);
			Stars_3.SetActive(false);
		}
	}
	
	// Close casino pressed
	void CloseCasino() {
		Debug.Log("CLOSE CASINO");
		// Leaving is refused while the wheel turns, so a started spin always finishes and pays.
		if (!Spinning) {
			PlayerPrefs.SetInt("LoadSceneNumber", 2);
			StartCoroutine(LoadMaster.instance.LoadSceneFunction(false, true));
		}
	}
		
	// Turns int into price text (Ex. 1000 -> 1.000)
	private string TurnIntToString(int Number) {
		string str = Number.ToString();
		
		if (str.Length == 4) {
			str = str.Insert(1, ".");
		} else if (str.Length == 5) {
			str = str.Insert(2, ".");
		} else if (str.Length == 6) {
			str = str.Insert(3, ".");
		} else if (str.Length == 7) {
			str = str.Insert(1, ".");
			str = str.Insert(5, ".");
		}
		
		return str;
	}
	
	private void StartSpin() {
		RotatingTimer = 0f;
		ActivatedPiece = 1;
		
		// RotatingSpeed and RotatingSpeedDecrease together set how long the spin lasts, and so
		// which piece it stops on.
		RotatingSpeed = Random.Range(3f, 6f);
		RotatingSpeedDecrease = Random.Range(0.005f, 0.009f);
		
		WheelOfFortuneSource.loop = true;
		WheelOfFortuneSource.volume = 0.4f;
		WheelOfFortuneSource.clip = WheelOfFortuneSound;
		WheelOfFortuneSource.Play();

		Spinning = true;
	}
	
	private void StopSpin() {
		// StopSpin switches from the looping spin sound to a single finish sound at full volume.
		WheelOfFortuneSource.loop = false;
		WheelOfFortuneSource.Stop();
		
		WheelOfFortuneSource.volume = 1f;
		WheelOfFortuneSource.PlayOneShot(WheelOfFortuneFinishSound);
		
		Spinning = false;
		
		// CheckPrice must run before anything changes ActivatedPiece; CheckForSpin then updates
		// the button and AllowSpin for the remaining count.
		CheckPrice();
		Finished = true;
		CheckForSpin();
	}
	
	// A click is kept until the next fixed step takes it, as a frame may hold several steps or
	// none.
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			Clicked = true;
		}
	}

	void FixedUpdate () {
		if (Finished) {
			// Inside FixedUpdate, Time.deltaTime returns the fixed step, so the stars here blink
			// every 0.25 s for 6 s after a win.
			BackTim += Time.deltaTime;
			if (BackTim > 6f) {
				BackTim = 0f;
				Finished = false;
			}
			
			StarTimer += Time.deltaTime;
			if (StarTimer > 0.25f) {
				StarTimer = 0f;
				if (Stars_1.activeSelf) {
					Stars_1.SetActive(false);
					Stars_2.SetActive(true);
					Stars_3.SetActive(false);
				} else if (Stars_2.activeSelf) {
					Stars_1.SetActive(false);
					Stars_3.SetActive(true);
					Stars_2.SetActive(false);
				} else if (Stars_3.activeSelf) {
					Stars_2.SetActive(false);
					Stars_1.SetActive(true);
					Stars_3.SetActive(false);
				}
			}
		}
		
		// The camera is found lazily and cached, because a ray is built every step.
		if (MyCam == null) {
			MyCam = GameObject.Find("UICamera").GetComponent<Camera>();
		}
		
		RaycastHit hit = new RaycastHit();
		Ray ray = MyCam.ScreenPointToRay(Input.mousePosition);
		
		if (Clicked){
			// The click is cleared even when the ray hits nothing, so a missed tap does not fire
			// later.
			Clicked = false;
			if (Physics.Raycast(ray, out hit)) {
				Debug.Log(hit.transform.name);

				// A tap while the wheel turns is ignored, so each spin stops and pays.
				if (hit.transform.name == "SpinNow_Btn" && !Spinning) {
					// The count is checked again right before a spin is spent.
					CheckForSpin();
					
					if (AllowSpin) {
						// The decrement is saved before the spin starts, so leaving mid-spin still
						// costs the spin.
						PlayerPrefs.SetInt("SpinsLeft", PlayerPrefs.GetInt("SpinsLeft")-1);
						SpinsLeftTXT.GetComponent<UILabel>().text = "" + PlayerPrefs.GetInt("SpinsLeft");
						StartSpin();
					}
				}
				
				if (hit.transform.name == "ExitCasino_Btn") {
					CloseCasino();
				}
			}
		}
		
		// While spins remain, the stars blink more slowly, every 0.5 s.
		if (AllowSpin) {
			StarTimer += Time.deltaTime;
			if (StarTimer > 0.5f) {
				StarTimer = 0f;
				if (Stars_1.activeSelf) {
					Stars_1.SetActive(false);
					Stars_2.SetActive(true);
					Stars_3.SetActive(false);
				} else if (Stars_2.activeSelf) {
					Stars_1.SetActive(false);
					Stars_3.SetActive(true);
					Stars_2.SetActive(false);
				} else if (Stars_3.activeSelf) {
					Stars_2.SetActive(false);
					Stars_1.SetActive(true);
					Stars_3.SetActive(false);
				}
			}
		}

		if (Spinning) {
			RotatingTimer += Time.deltaTime;
			// The delay uses the holding time of the piece currently lit; for example, piece 3 at
			// 0.2 with speed 2 steps after 0.1 s.
			if (RotatingTimer > (float)GetType().GetField("Piece_"+ActivatedPiece+"_HoldingTime").GetValue(this)/RotatingSpeed) {
				RotatingTimer = 0f;
				RotateNow();
			}
			
			RotatingSpeed -= RotatingSpeedDecrease;
			if (RotatingSpeed < 0f) {
				RotatingSpeed = 0f;
				// StopSpin sets Spinning to false, so from the next step on this block no longer
				// runs.
				StopSpin();
			}
			
			StarTimer += Time.deltaTime;
			if (StarTimer > 0.25f) {
				StarTimer = 0f;
				if (Stars_1.activeSelf) {
					Stars_1.SetActive(false);
					Stars_2.SetActive(true);
					Stars_3.SetActive(false);
				} else if (Stars_2.activeSelf) {
					Stars_1.SetActive(false);
					Stars_3.SetActive(true);
					Stars_2.SetActive(false);
				} else if (Stars_3.activeSelf) {
					Stars_2.SetActive(false);
					Stars_1.SetActive(true);
					Stars_3.SetActive(false);
				}
			}
		}
	}
	
	private void RotateNow() {
		// The index wraps from TotalPieces back to 1, and every piece is visited so that exactly
		// one stays lit.
		ActivatedPiece++;
		if (ActivatedPiece > TotalPieces) {
			ActivatedPiece = 1;
		}
		
		for (int i = 1; i <= TotalPieces; i++){
			GameObject PieceToLight;
			
			PieceToLight = (GameObject)GetType().GetField("WheelPiece_"+i).GetValue(this);
			
			if (i == ActivatedPiece) {
				PieceToLight.SetActive(true);
			} else {
				PieceToLight.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// The amounts paid and the message texts are written separately for each piece, so a change to
	/// one prize must edit both; an index outside 1 to 10 pays nothing and keeps the old text.
	/// </summary>
	public void CheckPrice() {
		if (ActivatedPiece == 1) {
			Debug.Log("Price: " + ActivatedPiece);
			this.Vars.AddMoney(4000);
			WinTXT.GetComponent<UILabel>().text = "You have won 4.000 coins!";
		}
		if (ActivatedPiece == 2) {
			Debug.Log("Price: " + ActivatedPiece);
			this.Vars.AddMoney(3500);
			WinTXT.GetComponent<UILabel>().text = "You have won 3.500 coins!";
		}
		if (ActivatedPiece == 3) {
			Debug.Log("Price: " + ActivatedPiece);
			this.Vars.AddMoney(3000);
			WinTXT.GetComponent<UILabel>().text = "You have won 3.000 coins!";
		}
		if (ActivatedPiece == 4) {
			Debug.Log("Price: " + ActivatedPiece);
			this.Vars.AddMoney(2000);
			WinTXT.GetComponent<UILabel>().text = "You have won 2.000 coins!";
		}
		if (ActivatedPiece == 5) {
			Debug.Log("Price: " + ActivatedPiece);
			this.Vars.AddMoney(2500);
			WinTXT.GetComponent<UILabel>().text = "You have won 2.500 coins!";
		}
		
		if (ActivatedPiece == 6) {
			Debug.Log("Price: " + ActivatedPiece);
			this.Vars.AddMoney(3000);
			WinTXT.GetComponent<UILabel>().text = "You have won 3.000 coins!";
		}
		if (ActivatedPiece == 7) {
			Debug.Log("Price: " + ActivatedPiece);
			this.Vars.AddMoney(15000);
			WinTXT.GetComponent<UILabel>().text = "You have won 15.000 coins!";
		}
		if (ActivatedPiece == 8) {
			Debug.Log("Price: " + ActivatedPiece);
			this.Vars.AddMoney(3000);
			WinTXT.GetComponent<UILabel>().text = "You have won 3.000 coins!";
		}
		if (ActivatedPiece == 9) {
			Debug.Log("Price: " + ActivatedPiece);
			this.Vars.AddMoney(1000);
			WinTXT.GetComponent<UILabel>().text = "You have won 1.000 coins!";
		}
		if (ActivatedPiece == 10) {
			Debug.Log("Price: " + ActivatedPiece);
			this.Vars.AddMoney(6000);
			WinTXT.GetComponent<UILabel>().text = "You have won 6.000 coins!";
		}
		
		// After paying, the money label is rebuilt from Vars.Money with dot grouping.
		GameObject MoneyLabel = GameObject.Find("MoneyLabel");
		MoneyLabel.GetComponent<UILabel>().text = TurnIntToString(this.Vars.Money);
	}
}
