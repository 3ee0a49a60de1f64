/*
 * Runs the race clock and checkpoint count for the car in every scene except the Garage. Start
 * finds the controls, main script and labels, then SetupGameModeSettings picks the starting time
 * by RaceType. Update moves the clock each unpaused frame once gas has first been pressed, and
 * redraws the timer and speed labels. Checkpoint triggers feed CheckCheckpoint and NextCheckpoint,
 * which pass bonus, failure and finish decisions back to MainScript.
 */
using UnityEngine;

public class CarController : MonoBehaviour {

	public Vars Vars;
	public MainScript MainScript;
	public MobileControls MC;
	public CarControllerV2 CC;
	public float RaceTime;
	public int RacePosition;
	public int Checkpoint = 1;
	private int FrameSkip;
	public UILabel CheckpointLabel;
	public UILabel RaceTimerLabel;
	public UILabel CarSpeedLabel;
	
	void Awake()
	{
		// In the Garage scene the component switches itself off, so Update never runs there.
		if(Application.loadedLevelName == "Garage") this.enabled = false;
	}
	
	// Use this for initialization
	void Start () 
	{
		Debug.Log(Application.loadedLevelName);
		if(Application.loadedLevelName != "Garage")
		{
			MC = GameObject.Find("UI Root").GetComponent<MobileControls>();
			MainScript = GameObject.Find("MainObject").GetComponent<MainScript>();
			CarSpeedLabel = GameObject.Find("CarSpeedLabel").GetComponent<UILabel>();
			CC = this.GetComponent<CarControllerV2>();
			
			SetupGameModeSettings ();
		}else this.enabled = false;
	}

	public void SetupGameModeSettings()
	{
		if(CheckpointLabel == null)
			CheckpointLabel = GameObject.Find("RaceCheckpointLabel").GetComponent<UILabel>();
		if(RaceTimerLabel == null)
			RaceTimerLabel = GameObject.Find("RaceTimerLabel").GetComponent<UILabel>();
		
		// RaceType 1 counts up from zero. RaceType 2 counts down from StartCheckpointTimer unless
		// TRACKAVERAGEMODE is on, in which case RaceTime keeps its current value.
		if(MainScript.RaceType == 1)
		{
			RaceTime = 0;
			CheckpointLabel.text = "";	
		}else if(MainScript.RaceType == 2 && !MainScript.TRACKAVERAGEMODE)
		{
			RaceTime = MainScript.StartCheckpointTimer;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
			if(!Vars.Pause)
			{
				if(MainScript == null)
					MainScript = GameObject.Find("MainObject").GetComponent<MainScript>();
				if(MainScript.RaceType == 1)
				{
					if(MC.GasPressedFirstTime) RaceTime += Time.deltaTime;	
				}else if(MainScript.RaceType == 2)
				{
					if(MC.GasPressedFirstTime) RaceTime -= Time.deltaTime;	
				}
				// Only the countdown can drop below zero; when it does, MainScript.Failed is
				// called and the clock is clamped to zero.
				if(RaceTime < 0)
				{
					MainScript.Failed();
					RaceTime = 0;
				}
				RaceTimerLabelUpdate();
			}
	}
	bool CheckCheckpoint(string CheckpointName)
	{
		int result;
		int number;
		
		// The trigger name ends in a one- or two-digit number. "Checkpoint_12" parses "12", while
		// "Checkpoint__7" fails on "_7" and falls back to "7". A trigger counts only when its
		// number equals the next expected Checkpoint.
		if(int.TryParse(CheckpointName.Substring(CheckpointName.Length - 2),out result)) number = result;
		else number = int.Parse(CheckpointName.Substring(CheckpointName.Length - 1));

		if(number == Checkpoint) return true;
		else return false;
	}
	
	void RaceTimerLabelUpdate()
	{
		CarSpeedLabel.text = Mathf.CeilToInt(CC.Speed).ToString();
		
		// For 75.5 s this gives minutes 1, seconds 15 and hundredths 7550 % 100 = 50, shown as
		// "01:15.50". The extra "0" pads the minutes only below 600 s.
		if(RaceTime < 600)
		RaceTimerLabel.text = "0" + string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(RaceTime / 60), Mathf.Floor(RaceTime) % 60, Mathf.Floor(RaceTime * 100) % 100);
		else
		RaceTimerLabel.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(RaceTime / 60), Mathf.Floor(RaceTime) % 60, Mathf.Floor(RaceTime * 100) % 100);
	}
	
	string CheckpointLabelUpdate()
	{
		string Labeltext;
		
		// Checkpoint is the next one expected, so Checkpoint - 1 is the count passed; Checkpoint 4
		// with FinalCheckpoint 12 reads "03/12".
		if(Checkpoint < 10)
		{
			if(MainScript.FinalCheckpoint < 10)
				Labeltext = "0" + (Checkpoint - 1) + "/0" + MainScript.FinalCheckpoint;
			else
				Labeltext = "0" + (Checkpoint - 1) + "/" + MainScript.FinalCheckpoint;
		}else
		{
			if(MainScript.FinalCheckpoint < 10)
				Labeltext = (Checkpoint - 1) + "/0" + MainScript.FinalCheckpoint;
			else
				Labeltext = (Checkpoint - 1) + "/" + MainScript.FinalCheckpoint;
		}
		
		return Labeltext;
	}
	
	void NextCheckpoint()
	{
		Checkpoint++;
		if(MainScript.TRACKAVERAGEMODE) MainScript.AddAverageToScript();
		if(MainScript.RaceType == 2)
		{
			CheckpointLabel.text = CheckpointLabelUpdate();
			if(Checkpoint - 1 < MainScript.FinalCheckpoint)
				RaceTime += MainScript.CheckpointBonus;
		}
		
		if(Checkpoint - 1 >= MainScript.FinalCheckpoint) MainScript.Finish();
	}
	
	void OnTriggerEnter(Collider Other)
	{
		if(Other.name.Length == 13)
		if(Other.name.Substring(0, 10) == "Checkpoint")
		if(CheckCheckpoint(Other.name))
		NextCheckpoint();
	}
}
