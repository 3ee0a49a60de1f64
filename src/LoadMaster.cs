/*
 * Keeps one persistent loader that shows loading and black overlays and switches scenes by the
 * number stored under the LoadSceneNumber preference. Each scene-loading coroutine starts an
 * overlay coroutine first and then loads at once. The overlay keeps running through the load
 * because this object is kept across scenes.
 */
using UnityEngine;
using System.Collections;

public class LoadMaster : MonoBehaviour {
	public static LoadMaster instance;
	public GameObject loadingScreen, blackScreen;

	int testInt;
	void Awake(){
		// The first loader stays the instance, and the overlay methods always act on it. A copy
		// that comes with a reloaded scene is dropped.
		if(instance != null && instance != this){
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(instance);
		StartCoroutine(ShowAdStartup());
	}
	/// <summary>
	/// Startup shows the loading screen for about three seconds: one second here, then two more
	/// inside ShowLoading, which closes it.
	/// </summary>
	IEnumerator ShowAdStartup(){
		ShowLoadingScreen();
		yield return new WaitForSeconds(1);
		StartCoroutine(ShowLoading());
	}

	public void LoadSceneButton(bool loadAd = false){
		StartCoroutine(LoadSceneFunction(loadAd));
	}
	/// <summary>
	/// loadAd wins when both flags are true. Values 1 to 5 pick a fixed scene and 10 reloads the
	/// current one. Any other value, including an unset key read as 0, loads nothing.
	/// </summary>
	public IEnumerator LoadSceneFunction(bool loadAd = false, bool loadTransition = false){
		if(loadAd){
			StartCoroutine(ShowAdvertisement());
		}else if(loadTransition){
			StartCoroutine(ShowLoading());
		}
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
		yield return new WaitForSeconds(0);
	}
	
	/// <summary>
	/// Behaves like LoadSceneFunction called with loadAd true.
	/// </summary>
	public IEnumerator LoadSceneFunctionAd(){
		StartCoroutine(ShowAdvertisement());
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
		yield return new WaitForSeconds(0);
	}

	public void ShowLoadingScreen(){
		instance.loadingScreen.SetActive(true);
	}
	
	public void CloseLoadingScreen(){
		instance.loadingScreen.SetActive(false);
	}

	public void ShowBlackScreen(){
		instance.blackScreen.SetActive(true);
	}

	public void CloseBlackScreen(){
		instance.blackScreen.SetActive(false);
	}

	/// <summary>
	/// The whole run takes about three seconds. The loading screen shows alone for 1.5 s, the black
	/// screen is then added while an ad is requested, and both close after another 1.5 s.
	/// DisableAds set to 1 skips only the ad request, and an exception from the ad call is
	/// swallowed so the overlays still close.
	/// </summary>
	public IEnumerator ShowAdvertisement(){
		ShowLoadingScreen();
		yield return new WaitForSeconds(1.5f);
		ShowBlackScreen();
		try{
		if(PlayerPrefs.GetInt("DisableAds") != 1){
		AdsHandler.Instance.LoadAd();
		}
		}catch{}
		yield return new WaitForSeconds(1.5f);
		CloseLoadingScreen();
		CloseBlackScreen();
	}
	
	public IEnumerator ShowLoading(){
		ShowLoadingScreen();
		yield return new WaitForSeconds(2);
		CloseLoadingScreen();
	}
}
