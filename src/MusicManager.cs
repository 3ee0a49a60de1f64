/*
 * Keeps two looping music sources on an object that survives scene loads. Both tracks play all the
 * time, and switching only changes their volumes, so neither track restarts. PlayerPrefs MuteMusic
 * equal to 1 silences both.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour 
{
	public AudioClip MenuSong;
	public AudioClip GameSong;

	public AudioSource MenuMusicSource;
	public AudioSource GameMusicSource;

	// The first manager is the one kept; Find could answer with either copy.
	static MusicManager Instance;

	void Awake ()
	{
		DontDestroyOnLoad (MenuMusicSource);
		DontDestroyOnLoad (GameMusicSource);
		DontDestroyOnLoad (gameObject);

		
		if (Instance != null && Instance != this) {
			Destroy (gameObject);
		} else {
			Instance = this;
		}		
	}

	/// <summary>
	/// Both sources start playing at volume 0. SwitchToMenuMusic then sets the audible levels.
	/// </summary>
	void Start ()
	{
		MenuMusicSource = gameObject.AddComponent<AudioSource> ();
		MenuMusicSource.clip = MenuSong;
		MenuMusicSource.volume = 0;
		MenuMusicSource.loop = true;
		MenuMusicSource.Play ();
		MenuMusicSource.minDistance = 5;
		MenuMusicSource.dopplerLevel = 0.0f;

		GameMusicSource = gameObject.AddComponent<AudioSource> ();
		GameMusicSource.clip = GameSong;
		GameMusicSource.volume = 0;
		GameMusicSource.loop = true;
		GameMusicSource.Play ();
		GameMusicSource.minDistance = 5;
		GameMusicSource.dopplerLevel = 0.0f;

		SwitchToMenuMusic ();

	}

	public void SwitchToMenuMusic ()
	{
		if (PlayerPrefs.GetInt ("MuteMusic") == 1) {
			MenuMusicSource.volume = 0;
			GameMusicSource.volume = 0;
		} else {
			MenuMusicSource.volume = 0.2f;
			GameMusicSource.volume = 0;
		}
	}

	public void SwitchToGameMusic ()
	{
		if (PlayerPrefs.GetInt ("MuteMusic") == 1) {
			MenuMusicSource.volume = 0;
			GameMusicSource.volume = 0;
		} else {
			MenuMusicSource.volume = 0;
			GameMusicSource.volume = 0.3f;
		}
	}
}
