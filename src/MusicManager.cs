using UnityEngine;
using UnityEngine.UI;

public class MusicManager : Singleton<MusicManager> {

    //Handles Music

	public AudioClip clip;
	public AudioSource music;
    private bool InGameMusicOn;
	void Awake () {
        InGameMusicOn=false;
		gameObject.AddComponent<AudioSource>();
		music = GetComponent<AudioSource>();
		// A later copy, e.g. after a scene reload, destroys itself so the first keeps playing
		// uninterrupted.
		if (Singleton<MusicManager>.Instance != null && Singleton<MusicManager>.Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}
	void Start(){
		// A stored 1 means music is audible; first run stores 1, so music starts unmuted.
		if(!PlayerPrefs.HasKey(Singleton<KeyHolder>.Instance.musicMuted)){//if pref key does NOT exists
			PlayerPrefs.SetInt(Singleton<KeyHolder>.Instance.musicMuted, 1);//set is muted to true
		}

		if(clip==null){//if the audioclip was not assigned in the editor
			clip=Resources.Load<AudioClip>(Singleton<KeyHolder>.Instance.mainThemePath);//load the clip from Resources
		}
		music.clip=clip;//set my audioClip clip to the assigned or loaded one

		int n=PlayerPrefs.GetInt(Singleton<KeyHolder>.Instance.musicMuted);//check if music is muted
		if(n==1){ //if muted
			music.mute=false;//unmute music
		}
		else{//otherwise
			music.mute=true;//mute it
		}
		music.loop =true;//loop the track
		music.Play();//play it
	}
     public void swapTrack(){
        // Each call switches between gameplay and main theme and restarts the track from the
        // start.
        InGameMusicOn=!InGameMusicOn;
        if (InGameMusicOn) {
            clip=Resources.Load<AudioClip>(Singleton<KeyHolder>.Instance.gameplayThemePath);
        }
        else{
			clip=Resources.Load<AudioClip>(Singleton<KeyHolder>.Instance.mainThemePath);
        }
        music.clip=clip;
        music.loop =true;
        music.Play();
    }
}
