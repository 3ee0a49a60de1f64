/*
 * Drives a two-panel curtain that slides apart to reveal a scene and slides shut before loading
 * the next one, with a line texture that fades out before the curtain opens. OpenClose sets the
 * state flags and a random hint, and FixedUpdate then advances the animation one fixed step at a
 * time. Opening fades the line first and only then moves the panels. Closing moves the panels at
 * once and ends by loading the scene named by the LoadSceneNumber preference.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour {

	public MainScript MS;
	public AudioClip TransitionSound;
	public AudioSource TransitionSoundSource;

	float Speed = 16;
	/// <summary>
	/// SetPositionAndSize replaces these initial stopping positions with 0 and -234.
	/// </summary>
	int UpperScreenStoppingPosition = 1100;
	int LowerScreenStoppingPosition = 225;
	private bool set0, setlightout, setlighton;
	private GameObject flareshow;
	public GameObject UpperScreen;
	public GameObject LowerScreen;
	private bool Closing, Opening;
	private bool PlayOneSound;
	
	private bool FadeLine;
	private bool LineDone;
	
	public UILabel HintText;
	public string Hint_1 = "";
	public string Hint_2 = "";
	public string Hint_3 = "";
	public string Hint_4 = "";
	public string Hint_5 = "";
	public string Hint_6 = "";
	public string Hint_7 = "";
	public string Hint_8 = "";
	public string Hint_9 = "";
	public string Hint_10 = "";
	/// <summary>
	/// Adds a new source to the main camera and starts the clip at volume 0, so nothing is heard
	/// until FixedUpdate raises the volume to 0.5 before each PlayOneShot.
	/// </summary>
	private AudioSource SetupAudioSource(AudioClip clip, float vol = 0.5f){
		AudioSource _source = Camera.main.gameObject.AddComponent<AudioSource>();
		_source.clip = clip;
		_source.volume = 0;
		_source.loop = false;
		_source.Play();
		_source.minDistance = 5;
		_source.dopplerLevel = 0;
		return _source;
	}
	void Start () {
		if(GameObject.Find("FlareCamera")){
			flareshow = GameObject.Find("FlareCamera"); 
			// The flare camera stays off while the curtain is shown and is turned back on once the
			// first opening finishes.
			flareshow.camera.enabled = false;
		}

		TransitionSoundSource = SetupAudioSource(TransitionSound, 0.5f);

		
		SetPositionAndSize();
		// Scenes named GameLevel or GameLevel2 do not open the curtain on load.
		if(Application.loadedLevelName != "GameLevel" && Application.loadedLevelName != "GameLevel2"){
			OpenClose(1);
		}

		if(GameObject.Find("MainObject") != null){
		MS = GameObject.Find("MainObject").GetComponent<MainScript>();
		// The flag is cleared before StartRace so each request starts the race once, and entering
		// the Garage never starts it.
		if(MS.StartRaceWhenEnterScene && Application.loadedLevelName != "Garage"){
			MS.StartRaceWhenEnterScene = false;
			MS.StartRace();
		}
		}
	}
	
	public void SetPositionAndSize(){
			UpperScreen.transform.localPosition = new Vector3(0, 0, 0);
			UpperScreen.GetComponent<UITexture>().height = 800;
			LowerScreen.transform.localPosition = new Vector3(0, -234, 0);
			LowerScreen.GetComponent<UITexture>().height = 443;
			GameObject Line = transform.Find("Line").gameObject;
			Line.GetComponent<UITexture>().height = 100;
			UpperScreenStoppingPosition = 0;
			LowerScreenStoppingPosition = -234;
	}
	
	public void OpenClose(int num){
		// Random.Range with int bounds excludes the upper bound, so one of Hint_1 to Hint_10 is
		// read by reflection; renaming these fields makes GetField return null and this line
		// throw.
		HintText.text = (string)this.GetType().GetField("Hint_" + Random.Range(1, 11)).GetValue(this);
		Closing = false;
		Opening = false;
		FadeLine = false;
		LineDone = false;
		// Each call rearms the sound so that every transition plays it once.
		PlayOneSound = true;
		
		if(num == 1){ //Open
			Opening = true;
			FadeLine = true;
		}
		if(num == 2){ //Close
			// Closing leaves FadeLine false, so the panels start moving on the next fixed step.
			Closing = true;
		}
	}

	void FixedUpdate(){
		//Opening
		if(LineDone && Opening)
		{
			if(PlayOneSound){
				PlayOneSound = false;
				TransitionSoundSource.volume = 0.5f;
				TransitionSoundSource.PlayOneShot(TransitionSound);
			}
		LowerScreen.GetComponent<UITexture>().enabled = true;
		UpperScreen.GetComponent<UITexture>().enabled = true;
		if(transform.GetComponent<UIPanel>() != null){
			transform.GetComponent<UIPanel>().enabled = true;
		}
			UpperScreen.transform.localPosition = new Vector3(0, UpperScreen.transform.localPosition.y + Speed, -1);
			LowerScreen.transform.localPosition = new Vector3(0, LowerScreen.transform.localPosition.y - Speed, -1);
			// From y 0, the upper panel passes 1100 after 69 steps (69 × 16 = 1104). It is then
			// clamped to 1100, and the textures and panel are hidden.
			if(UpperScreen.transform.localPosition.y > 1100){
				UpperScreen.transform.localPosition = new Vector3(0, 1100, -1);
				LowerScreen.GetComponent<UITexture>().enabled = false;
				UpperScreen.GetComponent<UITexture>().enabled = false;
				if(transform.GetComponent<UIPanel>() != null){
					transform.GetComponent<UIPanel>().enabled = false;
				}
				if(!setlighton){
					if(flareshow!=null){
						flareshow.camera.enabled = true;
					}
					setlighton = true;
				}
			Opening = false;
			}
		}
		
		//Closing
		if(Closing && !FadeLine){
			if(transform.GetComponent<UIPanel>() != null){
				transform.GetComponent<UIPanel>().enabled = true;
			}
			LowerScreen.GetComponent<UITexture>().enabled = true;
			UpperScreen.GetComponent<UITexture>().enabled = true;
			if(!setlightout)
			{
				if(flareshow!=null){
					flareshow.camera.enabled = false;
				}
				setlightout = true;
			}
			
			if(PlayOneSound){
				PlayOneSound = false;
				TransitionSoundSource.volume = 0.5f;
				TransitionSoundSource.PlayOneShot(TransitionSound);
			}
			UpperScreen.transform.localPosition = new Vector3(0, UpperScreen.transform.localPosition.y - Speed, -1);
			LowerScreen.transform.localPosition = new Vector3(0, LowerScreen.transform.localPosition.y + Speed, -1);
			// Closing from 1100 also takes 69 steps and ends at -4. Both panels then snap to their
			// stopping positions before the scene loads.
			if(UpperScreen.transform.localPosition.y < UpperScreenStoppingPosition){
				UpperScreen.transform.localPosition = new Vector3(0, UpperScreenStoppingPosition, -1);
				LowerScreen.transform.localPosition = new Vector3(0, LowerScreenStoppingPosition, -1);
				LoadSceneFunction();
			}
		}
		
		if(FadeLine){
			GameObject Line = transform.Find("Line").gameObject;
			
			if(transform.GetComponent<UIPanel>() != null){
				transform.GetComponent<UIPanel>().enabled = true;
			}
			Line.GetComponent<UITexture>().enabled = true;
			Color alpha = Line.GetComponent<UITexture>().color;
			if(Opening){
				// At 0.04 per step, a line starting at alpha 1 takes about 25 fixed steps to fade,
				// after which LineDone lets the opening branch move the panels.
				alpha.a = alpha.a - 0.04f;
				Line.GetComponent<UITexture>().color = alpha;
				if(Line.GetComponent<UITexture>().color.a <= 0){
					LineDone = true;
					FadeLine = false;
					Line.GetComponent<UITexture>().enabled = false;
				}
			}
			else if(Closing)
			{
				alpha.a = alpha.a + 0.04f;
				Line.GetComponent<UITexture>().color = alpha;
				if(Line.GetComponent<UITexture>().color.a >= 1){
					LineDone = true;
					FadeLine = false;

					LoadSceneFunction();
				}
			}
		}
	}
	
	/// <summary>
	/// Uses the same LoadSceneNumber mapping as LoadMaster: 1 to 5 choose a scene, 10 reloads the
	/// current one, and any other value does nothing.
	/// </summary>
	void LoadSceneFunction(){
		//this function will only load the level
		if(PlayerPrefs.GetInt("LoadSceneNumber") == 1){
			Application.LoadLevel("MainMenu");
		}else if(PlayerPrefs.GetInt("LoadSceneNumber") == 2){
			Application.LoadLevel("Garage");
		}else if(PlayerPrefs.GetInt("LoadSceneNumber") == 3){
			Application.LoadLevel("Shop");
		}else if(PlayerPrefs.GetInt("LoadSceneNumber") == 4){
			Application.LoadLevel("LevelSelection");
		}else if(PlayerPrefs.GetInt("LoadSceneNumber") == 5){
			Application.LoadLevel("GameScene");
		}else if(PlayerPrefs.GetInt("LoadSceneNumber") == 10){
			Application.LoadLevel(Application.loadedLevelName);
		}
	}
}
