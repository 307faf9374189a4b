/*
 * Plays menu and in-game background music on one AudioSource and named effects on a second, with
 * on/off switches kept in PlayerPrefs so they survive restarts. Music calls are ignored while the
 * music switch is off, and effect calls while the effect switch is off.
 */
using UnityEngine;

/*
 *  Singleton class for sound in game playing 
 */

public class SoundController : Singleton<SoundController>
{
		public AudioSource audioSource;
		public AudioSource sfxAudioSource;

		public AudioClip menuClip;
		public AudioClip inGameClip;

		public AudioClip[] sfxClips;
	
		void Start ()
		{
				// First launch: both switches start on.
				if (!PlayerPrefs.HasKey ("kSetting_Music_SaveStr")) {
						sfxOnOff = true;
						PlayerPrefsX.SetBool ("kSetting_Music_SaveStr", true);
				}
				if (audioSource != null) {
						playMenuBgm ();
				}
		}
		
		void Update ()
		{
		}

		public void changeVolume (float tVolume)
		{

		}
		
		public void playMenuBgm ()
		{
				if (!musicOnOff) {
						return;
				}
		
				audioSource.clip = menuClip;
				audioSource.Play ();
		}
		
		public void playInGameBgm ()
		{
				if (!musicOnOff) {
						return;
				}
		
				audioSource.clip = inGameClip;
				audioSource.Play ();
		}
		
		public void stopBgm ()
		{
				audioSource.Stop ();
		}

		public void pauseAllSoundClips ()
		{
				// The music switch also gates the effects source here, so with music off the
				// effects keep playing during a pause.
				if (!musicOnOff) {
						return;
				}
				audioSource.Pause ();
				sfxAudioSource.Pause ();
		}
		
		public void resumeAllSoundClips ()
		{
				if (!musicOnOff) {
						return;
				}
				audioSource.Play ();
				sfxAudioSource.Play ();
		}
		
		public void playSfx (string sfxKey)
		{
				if (!sfxOnOff) {
						return;
				}
				// Every clip whose name equals the key is played, so duplicate names play together
				// and an unknown key plays nothing.
				foreach (AudioClip clip in sfxClips) {		
						if (clip.name == sfxKey) {
								sfxAudioSource.PlayOneShot (clip);
						}
				}
		}

		//getter, setter
		public bool sfxOnOff {
				get {
						return PlayerPrefsX.GetBool ("kSetting_SFX_SaveStr");
				}
				set {
						PlayerPrefsX.SetBool ("kSetting_SFX_SaveStr", value);
				}
		}

		public bool musicOnOff {
				get {
						return PlayerPrefsX.GetBool ("kSetting_Music_SaveStr");
				}
				set {
						PlayerPrefsX.SetBool ("kSetting_Music_SaveStr", value);
						// Turning music on always starts the menu clip, whatever scene is showing.
						if (value) {
								playMenuBgm ();
						} else {
								stopBgm ();
						}
				}
		}


}
