using UnityEngine;

public class KeyHolder : Singleton<KeyHolder> {

    //Object for holding all PlayerPrefs keys and Audioclip paths.
	public string savedLevel = "SavedLevel";
	public string musicMuted="MusicMuted";
    public string soundMuted = "SoundMuted";
    public string highScore = "HighScore_";
    public string achievement = "Achievement_";
    /// <summary>
    /// Resources-relative paths without extension, as Resources.Load expects.
    /// </summary>
    public string mainThemePath="Audio/Music/time_mainTheme";
    public string gameplayThemePath = "Audio/Music/time_gameplayTheme";
	// Use this for initialization
	void Awake () {
		// Survives scene loads so key names stay reachable from every scene.
		DontDestroyOnLoad(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
