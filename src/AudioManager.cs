using UnityEngine;

/// <summary>
/// Plays the game's sounds while sound is on. The sound and music switches are kept in PlayerPrefs.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour
{
	public AudioClip levelComplete;
	public AudioClip powerUpMixer;
	public AudioClip pizzaBake;
	public AudioClip scoreCount;
	public AudioClip[] levelStar;
	public AudioClip[] chipBreaks;

	public bool soundOn
	{
		get { return PlayerPrefs.GetInt("SoundOn", 1) == 1; }
		set { PlayerPrefs.SetInt("SoundOn", value ? 1 : 0); }
	}

	public bool musicOn
	{
		get { return PlayerPrefs.GetInt("MusicOn", 1) == 1; }
		set { PlayerPrefs.SetInt("MusicOn", value ? 1 : 0); }
	}

	public void PlaySound(AudioClip clip)
	{
		if(soundOn)
		{
			GetComponent<AudioSource>().PlayOneShot(clip);
		}
	}
}
