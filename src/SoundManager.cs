/*
 * Keeps one persistent audio object that owns the game's AudioSources and plays or stops them on
 * request. Music has its own play and stop methods, and effects are played or stopped by a string
 * key passed to PlaySound and StopSound. Other code reaches the object through the lazily found
 * Instance. On Start it reads the saved on/off flags from PlayerPrefs, sets mute on every child
 * AudioSource and subscribes to scene loads, so each new scene's SoundOnOff icon matches the
 * static soundOn flag. Music calls are gated by musicOn, while effects are silenced through the
 * mute flag that MuteUnmute sets.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour
{
	//--------MUSIC-----------
	public AudioSource buttonClick;
	public AudioSource menuMusic;
	public AudioSource gameplayMusic;
	//--------------------------
	//--------gameplay-----------
	public AudioSource nameOfGameSound;
	public AudioSource model1Name;
	public AudioSource model2Name;
	public AudioSource model3Name;
	public AudioSource tiaraRoomSound;
	public AudioSource braceletRoomSound;
	public AudioSource makeUpRoomSound;
	public AudioSource earringRoomSound;
	public AudioSource necklaceRoomSound;
	public AudioSource dressUpRoomSound;
	public AudioSource chooseNecklaceModel;
	public AudioSource chooseBraceletModel;
	public AudioSource chooseEarringModel;
	public AudioSource chooseTiaraModel;
	public AudioSource hammeringSound;
	public AudioSource weldingSound;
	public AudioSource rustRemovalSound;
	public AudioSource toolTakeSound;
	public AudioSource moveMenuSound;
	public AudioSource mainStoneIconClickSound;
	public AudioSource colorIconClickSound;
	public AudioSource colorChosenSound;
	public AudioSource returnToJewelryAfterMainStoneDecorationSound;
	public AudioSource sideStonesAndClothesChangeSound;
	public AudioSource makeUpChosenSound;
	
	/// <summary>
	/// Pool of cheer sources; PlaySound("DressUpShout") picks one of them at random.
	/// </summary>
	public System.Collections.Generic.List<AudioSource> dressUpShouts;
	private static SoundManager instance;
	/// <summary>
	/// Returns the cached instance, searching the loaded scenes with FindObjectOfType when nothing
	/// is cached or the cached object was destroyed; yields null if no SoundManager exists.
	/// </summary>
	public static SoundManager Instance
	{
		get
		{
			if (instance == null ) {
				instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
			}
			return instance;
		}
	}
	
	//help variables
	public static int musicOn = 1; //0 je muted
	/// <summary>
	/// Both flags use 1 for on and 0 for muted; being static they are shared by all callers and
	/// keep their value across scene loads.
	/// </summary>
	public static int soundOn = 1; //0 je muted
	public static bool forceTurnOff = false;
	private bool gameplayMusicFading;

	void Start()
	{
		// A copy that a reloaded scene brings removes itself, so one manager keeps playing.
		if (Instance != this)
		{
			Destroy (gameObject);
			return;
		}
		// Keeps this object, and with it every child AudioSource, alive across scene changes so
		// music is not cut off by a load.
		DontDestroyOnLoad (gameObject);
		// Saved flags are applied only when a SoundOn key exists; on a first run the defaults of 1
		// stay and nothing is muted. MusicOn, which nothing saves, reads as on when it is absent.
		if (PlayerPrefs.HasKey ("SoundOn"))
		{
			SoundManager.musicOn = PlayerPrefs.GetInt ("MusicOn", 1);
			SoundManager.soundOn = PlayerPrefs.GetInt ("SoundOn");
			if (SoundManager.soundOn == 1)
			{
				UnmuteAllSounds ();
			} else
			{
				MuteAllSounds ();
			}
		}
		// The toggle icon lives in each scene, so it must be resynced after every load; see
		// OnSceneLoad.
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneLoad;
		// Stops the device screen from dimming during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	//-------MUSIC----------
	public void Play_ButtonClick()
	{
		// Unlike PlaySound, this click checks soundOn as well as the clip, so it stays silent
		// while sound is off even without relying on the mute flag.
		if (buttonClick.clip != null && soundOn == 1) {
			buttonClick.Play ();
		}
	}

	public void Play_MenuMusic()
	{
		// AudioSource.Play restarts the clip from the beginning if it is already playing.
		if (menuMusic.clip != null && musicOn == 1) {
			menuMusic.Play ();
		}
	}
	
	public void Stop_MenuMusic()
	{
		if (menuMusic.clip != null && musicOn == 1) {
			menuMusic.Stop ();
		}
	}
	
	public void Play_GameplayMusic()
	{
		if (gameplayMusic.clip != null && musicOn == 1) {
			gameplayMusic.Play ();
		}
	}
	
	public void Stop_GameplayMusic()
	{
		if (gameplayMusic.clip != null && musicOn == 1 && !gameplayMusicFading) {
			gameplayMusicFading = true;
			// Fades instead of stopping at once: volume drops by 0.005 per frame, so from 1.0 it
			// takes 200 frames, about 3.3 seconds at 60 fps.
			StartCoroutine(FadeOut(gameplayMusic, 0.005f));
		}
	}

	//-------Sound----------
	public void PlaySound(string name)
	{
		// Each key plays its source only when it has a clip and is not already playing, so
		// repeated calls neither restart nor stack the sound; unknown keys do nothing.
		switch(name)
		{
		case "GameName":
			if (!nameOfGameSound.isPlaying && nameOfGameSound.clip != null)
			{
				nameOfGameSound.Play();
			}
			break;
		case "Model1":
			if (!model1Name.isPlaying && model1Name.clip != null)
			{
				model1Name.Play();
			}
			break;
		case "Model2":
			if (!model2Name.isPlaying && model2Name.clip != null)
			{
				model2Name.Play();
			}
			break;
		case "Model3":
			if (!model3Name.isPlaying && model3Name.clip != null)
			{
				model3Name.Play();
			}
			break;
		case "TiaraRoom":
			if (!tiaraRoomSound.isPlaying && tiaraRoomSound.clip != null)
			{
				tiaraRoomSound.Play();
			}
			break;
		case "BraceletRoom":
			if (!braceletRoomSound.isPlaying && braceletRoomSound.clip != null)
			{
				braceletRoomSound.Play();
			}
			break;
		case "MakeUpRoom":
			if (!makeUpRoomSound.isPlaying && makeUpRoomSound.clip != null)
			{
				makeUpRoomSound.Play();
			}
			break;
		case "DressUpRoom":
			if (!dressUpRoomSound.isPlaying && dressUpRoomSound.clip != null)
			{
				dressUpRoomSound.Play();
			}
			break;
		case "NecklaceRoom":
			if (!necklaceRoomSound.isPlaying && necklaceRoomSound.clip != null)
			{
				necklaceRoomSound.Play();
			}
			break;
		case "EarringsRoom":
			if (!earringRoomSound.isPlaying && earringRoomSound.clip != null)
			{
				earringRoomSound.Play();
			}
			break;
		case "ChooseBraceletModel":
			if (!chooseBraceletModel.isPlaying && chooseBraceletModel.clip != null)
			{
				chooseBraceletModel.Play();
			}
			break;
		case "ChooseTiaraModel":
			if (!chooseTiaraModel.isPlaying && chooseTiaraModel.clip != null)
			{
				chooseTiaraModel.Play();
			}
			break;
		case "ChooseNecklaceModel":
			if (!chooseNecklaceModel.isPlaying && chooseNecklaceModel.clip != null)
			{
				chooseNecklaceModel.Play();
			}
			break;
		case "ChooseEarringsModel":
			if (!chooseEarringModel.isPlaying && chooseEarringModel.clip != null)
			{
				chooseEarringModel.Play();
			}
			break;
		case "Hammering":
			if (!hammeringSound.isPlaying && hammeringSound.clip != null)
			{
				hammeringSound.Play();
			}
			break;
		case "Welding":
			if (!weldingSound.isPlaying && weldingSound.clip != null)
			{
				weldingSound.Play();
			}
			break;
		case "RustRemoval":
			if (!rustRemovalSound.isPlaying && rustRemovalSound.clip != null)
			{
				rustRemovalSound.Play();
			}
			break;
		case "ToolTake":
			if (!toolTakeSound.isPlaying && toolTakeSound.clip != null)
			{
				toolTakeSound.Play();
			}
			break;
		case "MoveMenu":
			if (!moveMenuSound.isPlaying && moveMenuSound.clip != null)
			{
				moveMenuSound.Play();
			}
			break;
		case "MainStoneIconClick":
			if (!mainStoneIconClickSound.isPlaying && mainStoneIconClickSound.clip != null)
			{
				mainStoneIconClickSound.Play();
			}
			break;
		case "ColorIconClick":
			if (!colorIconClickSound.isPlaying && colorIconClickSound.clip != null)
			{
				colorIconClickSound.Play();
			}
			break;
		case "ColorChosen":
			if (!colorChosenSound.isPlaying && colorChosenSound.clip != null)
			{
				colorChosenSound.Play();
			}
			break;
		case "MainStoneDecorationFinished":
			if (!returnToJewelryAfterMainStoneDecorationSound.isPlaying && returnToJewelryAfterMainStoneDecorationSound.clip != null)
			{
				returnToJewelryAfterMainStoneDecorationSound.Play();
			}
			break;
		case "MakeUpChosen":
			if (!makeUpChosenSound.isPlaying && makeUpChosenSound.clip != null)
			{
				makeUpChosenSound.Play();
			}
			break;
		case "SideStonesAndClothesChosen":
			if (!sideStonesAndClothesChangeSound.isPlaying && sideStonesAndClothesChangeSound.clip != null)
			{
				sideStonesAndClothesChangeSound.Play();
			}
			break;
		case "DressUpShout":
			// Random.Range with int bounds excludes the maximum, so this yields 0 to 9 and only 6
			// to 9 pass: a cheer plays on about 4 of 10 calls.
			if (Random.Range(0,10) > 5)
			{
				// Picks an index from 0 to Count - 1; for example, with 3 shouts rand is 0, 1 or
				// 2.
				int rand = Random.Range(0,dressUpShouts.Count);
				if (!dressUpShouts[rand].isPlaying && dressUpShouts[rand].clip != null)
				{
					dressUpShouts[rand].Play();
				}
			}
			break;
		}
	}

	IEnumerator stopSound(string name)
	{
		// Waits 0.2 seconds before stopping, so a sound is still heard briefly after StopSound is
		// called.
		yield return new WaitForSeconds(0.2f);
		switch(name)
		{
		case "GameName":
			if (nameOfGameSound.isPlaying && nameOfGameSound.clip != null)
			{
				nameOfGameSound.Stop();
			}
			break;
			case "Model1":
				if (model1Name.isPlaying && model1Name.clip != null)
				{
					model1Name.Stop();
				}
				break;
			case "Model2":
				if (model2Name.isPlaying && model2Name.clip != null)
				{
					model2Name.Stop();
				}
				break;
			case "Model3":
				if (model3Name.isPlaying && model3Name.clip != null)
				{
					model3Name.Stop();
				}
				break;
			case "TiaraRoom":
				if (tiaraRoomSound.isPlaying && tiaraRoomSound.clip != null)
				{
					tiaraRoomSound.Stop();
				}
			break;
			case "BraceletRoom":
				if (braceletRoomSound.isPlaying && braceletRoomSound.clip != null)
				{
					braceletRoomSound.Stop();
				}
			break;
			case "MakeUpRoom":
				if (makeUpRoomSound.isPlaying && makeUpRoomSound.clip != null)
				{
					makeUpRoomSound.Stop();
				}
			break;
			case "DressUpRoom":
				if (dressUpRoomSound.isPlaying && dressUpRoomSound.clip != null)
				{
					dressUpRoomSound.Stop();
				}
			break;
			case "NecklaceRoom":
				if (necklaceRoomSound.isPlaying && necklaceRoomSound.clip != null)
				{
					necklaceRoomSound.Stop();
				}
			break;
			case "EarringsRoom":
				if (earringRoomSound.isPlaying && earringRoomSound.clip != null)
				{
					earringRoomSound.Stop();
				}
			break;
		case "ChooseBraceletModel":
			if (chooseBraceletModel.isPlaying && chooseBraceletModel.clip != null)
			{
				chooseBraceletModel.Stop();
			}
			break;
		case "ChooseTiaraModel":
			if (chooseTiaraModel.isPlaying && chooseTiaraModel.clip != null)
			{
				chooseTiaraModel.Stop();
			}
			break;
		case "ChooseNecklaceModel":
			if (chooseNecklaceModel.isPlaying && chooseNecklaceModel.clip != null)
			{
				chooseNecklaceModel.Stop();
			}
			break;
		case "ChooseEarringsModel":
			if (chooseEarringModel.isPlaying && chooseEarringModel.clip != null)
			{
				chooseEarringModel.Stop();
			}
			break;
		case "Hammering":
			if (hammeringSound.isPlaying && hammeringSound.clip != null)
			{
				hammeringSound.Stop();
			}
			break;
		case "Welding":
			// Stopping a source that is not playing has no effect, so these two cases can skip the
			// checks used elsewhere.
			weldingSound.Stop();
			break;
		case "RustRemoval":
			rustRemovalSound.Stop();
			break;
		case "ToolTake":
			if (toolTakeSound.isPlaying && toolTakeSound.clip != null)
			{
				toolTakeSound.Stop();
			}
			break;
		case "MoveMenu":
			if (moveMenuSound.isPlaying && moveMenuSound.clip != null)
			{
				moveMenuSound.Stop();
			}
			break;
		case "MainStoneIconClick":
			if (mainStoneIconClickSound.isPlaying && mainStoneIconClickSound.clip != null)
			{
				mainStoneIconClickSound.Stop();
			}
			break;
		case "ColorIconClick":
			if (colorIconClickSound.isPlaying && colorIconClickSound.clip != null)
			{
				colorIconClickSound.Stop();
			}
			break;
		case "ColorChosen":
			if (colorChosenSound.isPlaying && colorChosenSound.clip != null)
			{
				colorChosenSound.Stop();
			}
			break;
		case "MainStoneDecorationFinished":
			if (returnToJewelryAfterMainStoneDecorationSound.isPlaying && returnToJewelryAfterMainStoneDecorationSound.clip != null)
			{
				returnToJewelryAfterMainStoneDecorationSound.Stop();
			}
			break;
		case "MakeUpChosen":
			if (makeUpChosenSound.isPlaying && makeUpChosenSound.clip != null)
			{
				makeUpChosenSound.Stop();
			}
			break;
		case "SideStonesAndClothesChosen":
			if (sideStonesAndClothesChangeSound.isPlaying && sideStonesAndClothesChangeSound.clip != null)
			{
				sideStonesAndClothesChangeSound.Stop();
			}
			break;
		}
	}
	
	public void StopSound(string name )
	{
		// Returns at once; the actual stop happens 0.2 seconds later in the coroutine, which runs
		// on this object.
		StartCoroutine (stopSound(name));
	}

	//---------------------------------------//
	IEnumerator FadeOut (AudioSource sound, float time)
	{
		// Keeps the starting volume so it can be restored once the fade ends.
		float originalVolume = sound.volume;
		// MoveTowards never overshoots its target, so the volume reaches exactly 0 and the loop
		// ends.
		while (sound.volume != 0)
		{
			sound.volume = Mathf.MoveTowards(sound.volume, 0, time);
			yield return null;
		}
		// Restoring the volume after Stop lets the next Play start at the original level instead
		// of in silence.
		sound.Stop();
		sound.volume = originalVolume;
		gameplayMusicFading = false;
	}
	
	public void MuteUnmute()
	{
		// Toggles soundOn, mutes or unmutes all children, shows IconOff while muted and saves only
		// the SoundOn key.
		if (SoundManager.soundOn == 1)
		{
			SoundManager.soundOn = 0;
			MuteAllSounds ();
			// GameObject.Find only finds active objects; if the toggle is absent, the icon update
			// is skipped but the setting still changes and is saved.
			GameObject soundOnOff = GameObject.Find ("SoundOnOff");
			{
				if (soundOnOff != null)
				{
					soundOnOff.transform.Find("IconOff").gameObject.SetActive(true);
				}
			}
			PlayerPrefs.SetInt ("SoundOn", SoundManager.soundOn);
		}
		else
		{
			SoundManager.soundOn = 1;
			UnmuteAllSounds ();
			GameObject soundOnOff = GameObject.Find ("SoundOnOff");
			{
				if (soundOnOff != null)
				{
					soundOnOff.transform.Find("IconOff").gameObject.SetActive(false);
				}
			}
			PlayerPrefs.SetInt ("SoundOn", SoundManager.soundOn);
		}
	}
	
	public void MuteAllSounds()
	{
		// Iterates only direct children, and each is expected to carry an AudioSource; sources
		// elsewhere keep their mute state.
		foreach (Transform sound in transform) {
			sound.GetComponent<AudioSource>().mute = true;
		}
	}
	
	public void UnmuteAllSounds()
	{
		foreach (Transform sound in transform) {
			sound.GetComponent<AudioSource>().mute = false;
		}
	}
	
	private void OnSceneLoad(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode sm)
	{
		// Shows IconOff when soundOn is 0 and hides it when it is 1, so the icon in a newly loaded
		// scene matches the current setting.
		GameObject soundOnOff = GameObject.Find ("SoundOnOff");
		{
			if (soundOnOff != null)
			{
				if (SoundManager.soundOn == 1)
				{
					soundOnOff.transform.Find("IconOff").gameObject.SetActive(false);
				}
				else
				{
					soundOnOff.transform.Find("IconOff").gameObject.SetActive(true);
				}
			}
		}
	}
}
