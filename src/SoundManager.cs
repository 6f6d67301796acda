using UnityEngine;
using System.Collections;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class SoundManager : MonoBehaviour 
{
	public static SoundManager instance = null;


	private int currentScene;

	public static int LevelsClearedSoFar;

	public AudioClip[] songClips, stingerClips;
	private AudioSource mainBuffer, secondaryBuffer, stingerBuffer;
	public AudioMixerGroup musicMix, sfxMix;

	private bool mainBufferActive = true;
	public int defaultTrack;

	void Awake()
	{
		instance = this;

		GameObject mainAS = new GameObject("mainAS"); //holder GameObject for the main AudioSource
		GameObject secondaryAS = new GameObject("secondaryAS"); //holder GameObject for the secondary AudioSource
		GameObject tertiaryAS = new GameObject("tertiaryAS"); //holder GameObject for the tertiary AudioSource

		mainAS.transform.parent = transform; //sets the parent as the Sound Manager object
		secondaryAS.transform.parent = transform; //sets the parent as the Sound Manager object
		tertiaryAS.transform.parent = transform; //sets the parent as the Sound Manager object

		mainBuffer = mainAS.AddComponent<AudioSource>(); //generates the main AudioSource object
		secondaryBuffer = secondaryAS.AddComponent<AudioSource>(); //generates the secondary AudioSource object
		stingerBuffer = tertiaryAS.AddComponent<AudioSource>(); //generates the tertiary AudioSource object

		mainBuffer.loop = true; //sets main track to loop
		secondaryBuffer.loop = true; //sets secondary track to loop
		stingerBuffer.loop = true; //sets tertiary track to loop

		mainBuffer.volume = 0.9f; //sets main track volume to 0.9
		secondaryBuffer.volume = 0; //sets secondary track volume to 0, or silent
		// An out-of-range defaultTrack leaves mainBuffer without a clip, but Play is still called.
		if (defaultTrack < songClips.Length) {
			mainBuffer.clip = songClips [defaultTrack]; //loads song into the background track buffer
		}
		mainBuffer.Play(); //plays the default track
	}

	public void ChangeTrack(int index)
	{
		StartCoroutine (instance.CrossfadeTracks(index));
	}

	IEnumerator CrossfadeTracks(int index)
	{
		if (mainBufferActive) //if main track is outputting music
		{
			// index must be within songClips.
			secondaryBuffer.clip = songClips [index]; //sets the next track's audio 
			// The new clip starts at the outgoing clip's playback time rather than from the
			// beginning.
			secondaryBuffer.time = mainBuffer.time; //sets the audio to sync with main track
			secondaryBuffer.Play (); //starts the audio

			while (mainBuffer.volume > 0) //crossfades track until volume limits reached
			{
				// At deltaTime / 3 per frame, a fade from 0.9 takes about 2.7 seconds, and the
				// incoming track rises by the same amount.
				mainBuffer.volume -= Time.deltaTime/3;
				secondaryBuffer.volume += Time.deltaTime/3;
				// Waiting one frame per step keeps each step matched to deltaTime.
				yield return new WaitForEndOfFrame();
			}
			// The roles swap only once the fade ends, so the next call fades the other way.
			mainBufferActive = false; //sets secondary track as active track
		} else {
			mainBuffer.clip = songClips [index]; //sets the next track's audio 
			mainBuffer.time = secondaryBuffer.time; //sets the audio to sync with secondary track
			mainBuffer.Play (); //starts the audio

			while (secondaryBuffer.volume > 0) //crossfades track until volume limits reached
			{
				secondaryBuffer.volume -= Time.deltaTime/3;
				mainBuffer.volume += Time.deltaTime/3;
				yield return new WaitForEndOfFrame();
			}
			mainBufferActive = true; //sets main track as active track
		}
	}

	void Update () {
	}
}
