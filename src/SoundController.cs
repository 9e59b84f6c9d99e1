using UnityEngine;

public class SoundController : Singleton<SoundController> {

	//Plays the game's sounds once.
	public AudioClip warningSound;
	public AudioClip checkpointSound;
	public AudioClip deathSound;
	private AudioSource source;

	void Awake () {
		source=gameObject.AddComponent<AudioSource>();
	}
	public void PlayWarningSound(){
		play(warningSound);
	}
	public void PlayCheckpointSound(){
		play(checkpointSound);
	}
	public void PlayDeathSound(){
		play(deathSound);
	}
	void play(AudioClip sound){
		// As with music, a stored 1 (or none yet) is audible.
		if (PlayerPrefs.GetInt(Singleton<KeyHolder>.Instance.soundMuted,1)==1) {
			source.PlayOneShot(sound);
		}
	}
}
