/*
 * Stores the sound-effect and music mute choices in PlayerPrefs and applies them to this object's
 * AudioSource, the SkinManager's and the BGMusicManager's, showing the matching on or off button
 * of each pair. Start reads both stored flags and sets things up once. After that, the four button
 * handlers each write a flag, swap the buttons and change the mute state.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public AudioClip whoosh;
	public AudioClip jump;
	public AudioClip pong;
	public AudioClip gameOver;

	public GameObject soundBtn;
	public GameObject soundOffBtn;

	public GameObject MusicBtn;
	public GameObject MusicOffBtn;

	public static SoundManager Instance;

	public bool AudioIsUnMuted;
	public bool AudioMusicIsUnMuted;


	/// <summary>
	/// These are PlayerPrefs keys: a stored 1 means muted, and any other value means unmuted.
	/// </summary>
	private const string AudioNumber = "AudioNumber";
	private const string AudioMusicNumber = "AudioMusicNumber";


	private AudioSource audio;

	// Use this for initialization
	void Start () 
	{
		makeInstance ();

		audio = GetComponent<AudioSource> ();

		// On a first run no key exists, so GetInt returns 0, AudioIsUnMuted becomes true and the
		// sound button shows.
		AudioIsUnMuted = !(PlayerPrefs.GetInt(AudioNumber) ==1);
		AudioMusicIsUnMuted = !(PlayerPrefs.GetInt(AudioMusicNumber) ==1);

		//for sound
		if (AudioIsUnMuted) 
		{
			audio.mute = false;
			// This line needs SkinManager.Instance to be set before this Start runs.
			SkinManager.Instance.audio.mute = false;
			soundBtn.SetActive (true);
			soundOffBtn.SetActive (false);
		} 
		else 
		{
			audio.mute = true;
			SkinManager.Instance.audio.mute = true;
			soundBtn.SetActive (false);
			soundOffBtn.SetActive (true);
		}

		//for music
		if (AudioMusicIsUnMuted) 
		
		{
			BGMusicManager.Instance.audio.mute = false;
			MusicBtn.SetActive (true);
			MusicOffBtn.SetActive (false);
		} else 
		{
			BGMusicManager.Instance.audio.mute = true;
			MusicBtn.SetActive (false);
			MusicOffBtn.SetActive (true);
		}
	}


	void makeInstance()
	{
		// Only the first SoundManager to run Start becomes Instance.
		if (Instance == null) {
			Instance = this;
		}
	}

	//sound Btn
	public void Sound()
	{
		// Pressing the visible sound button stores 1 (muted) and shows the off button in its
		// place.
		PlayerPrefs.SetInt (AudioNumber, 1);
		soundBtn.SetActive (false);
		soundOffBtn.SetActive (true);
		audio.mute = true;
		SkinManager.Instance.audio.mute = true;
	}

	//sound off Btn
	public void SoundOff()
	{
		PlayerPrefs.SetInt (AudioNumber, 0);
		soundBtn.SetActive (true);
		soundOffBtn.SetActive (false);
		audio.mute = false;
		SkinManager.Instance.audio.mute = false;
	}
	//music btn
	public void Music()
	{
		
		PlayerPrefs.SetInt (AudioMusicNumber, 1);
		MusicBtn.SetActive (false);
		MusicOffBtn.SetActive (true);
		BGMusicManager.Instance.audio.mute = true;
	}
	//music off btn
	public void MusicOff()
	{
		
		PlayerPrefs.SetInt (AudioMusicNumber, 0);
		MusicBtn.SetActive (true);
		MusicOffBtn.SetActive (false);
		BGMusicManager.Instance.audio.mute = false;
	}




	public void PlayPong()
	{
		// Muting the source also silences these one-shots.
		audio.PlayOneShot (pong);
	}
	public void PlayJump()
	{
		audio.PlayOneShot (jump);
	}
	public void PlayGameOver()
	{
		audio.PlayOneShot (gameOver);
	}
	public void PlayWhoosh()
	{
		audio.PlayOneShot (whoosh);	}
}
