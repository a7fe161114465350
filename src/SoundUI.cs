/*
 * Acts as the persistent audio singleton, with three sources added at Start: a quieter effect
 * source, a louder one, and a looping music source. Clips are chosen by index from audioClip. The
 * play and pause methods honor the music and sound options in GameManager, while the clip, stop
 * and pitch methods act regardless of them.
 */
using UnityEngine;

public class SoundUI : Singleton <SoundUI>
{

	public AudioClip[] audioClip;

	private AudioSource as_sfx;
	private AudioSource as_sfx2;
	private AudioSource as_musica;

	// Use this for initialization
	void Start ()
	{
		//AñadirsourceSFX
		as_sfx = gameObject.AddComponent<AudioSource> ();
		// Indices 0, 3 and 16 are used, so audioClip must hold at least 17 clips.
		as_sfx.clip = audioClip[0];
		as_sfx.volume = 0.25f;
		as_sfx.playOnAwake = false;

		as_sfx2 = gameObject.AddComponent<AudioSource> ();
		as_sfx2.clip = audioClip[3];
		as_sfx2.volume = 0.5f;
		as_sfx2.playOnAwake = false;
		
		as_musica = gameObject.AddComponent<AudioSource> ();
		as_musica.clip = audioClip[16];
		as_musica.volume = 1;
		as_musica.playOnAwake = false;
		as_musica.loop = true;

	}

	public void PlayMusic () {
		if (GameManager.Instance.Options.music) {
			as_musica.Play ();
		}
	}

	public void PauseMusic () {
		if (GameManager.Instance.Options.music) {
			as_musica.Pause ();
		}
	}

	/// <summary>
	/// Stops everything and swaps the clip without starting it; a later PlayMusic call starts
	/// playback.
	/// </summary>
	public void ChangeMusicClip (int clip) {
		StopAllSounds ();
		as_musica.clip = audioClip[clip];
	}

	public void PlaySound () {
		if (GameManager.Instance.Options.sound) {
			as_sfx.Play ();
		}
		
	}

	public void PlaySound2 () {
		if (GameManager.Instance.Options.sound) {
			as_sfx2.Play ();
		}
	}

	/// <summary>
	/// Only the first effect source is changed; the second keeps clip 3.
	/// </summary>
	public void ChangeSFXClip (int clip) { 
		as_sfx.clip = audioClip[clip]; 
	}

	public void StopAllSounds () { 
		as_musica.Stop (); 
		as_sfx.Stop (); 
		as_sfx2.Stop ();
	}

	public void ChangePitch (float pitch) {
		// Pitch applies to the music source only.
		as_musica.pitch = pitch;
	}
	public bool IsMusicPlaying() {
		return as_musica.isPlaying;
	}
}
