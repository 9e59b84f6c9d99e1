using UnityEngine;
using System.Collections;

public class GameplayController :Singleton<GameplayController>{

	public float environmentTimeScaleLerp;
	[Tooltip("Current environment timescale - all enviro/obstacles will be multiplied by it")]
	public float environmentTimeScale;//public for fun and profit
	[Tooltip("Current timescale - ALL objects & actions will be multiplied by it")]
	public float currentTimeScale;//self explanatory..
	[Tooltip("Current player timescale - player speed will be multiplied by it")]
	public float playerTimeScale;//self explanatory..
	[SerializeField]
	GameObject playerPrefab;
	PlayerScript playerScript;
	private SoundController sc;
    private GameObject parallax;
	private float deathTimer;
    private static bool gamePaused=true;
    private static bool playerPaused;
    private bool shouldParallaxMove=true;
    public float startingAlphaTimer=-0.75f;
    public bool freshStart;
    public float DeathTimer
    {
    	get{return deathTimer;}
    	set{deathTimer=value;}
    }

    public bool GamePaused{
    	get{return gamePaused;}
    }
   	public bool PlayerPaused
	{
		get {return playerPaused;}
		set {playerPaused=value;}
	}
	public bool ShouldParallaxMove {
		get {return shouldParallaxMove;}
		set {shouldParallaxMove=value;}

	}
	
   
    private InputHandler input;
    private TerrainSpawner spawner;
    [HideInInspector]
    public GameObject player;
    public float environmentDeltaTime;
    public float environmentTimeMultiplier;
    private GameSettings gs;


		    

		    public Camera mCamera;
            private bool rightFingerWasReleased;
            private bool leftFingerWasReleased;
            public bool  LerpCamera;
            public float startingAlphaMultiplier;
            public bool gameplayWasStarted;
            public bool screenshotScene;
            public float screenshotTimer;
            public bool hardMode;
            public float allTimeScaleMP;
            public float enviroTimeScaleMP;
            public bool initialTutorial;
    // Use this for initialization
    void Start(){
		
        #if UNITY_WP8
        Application.targetFrameRate=30;
        #else
        Application.targetFrameRate=60;
        #endif
        sc=Singleton<SoundController>.Instance;
		
		gs=Singleton<GameSettings>.Instance;
        EntryAnimation.AnimationPlayed=false;
        environmentTimeScale=gs.startingEnvTimeScale;
        environmentTimeScaleLerp=Mathf.Pow((environmentTimeScale-gs.minEnvironmentTimeScale)/(gs.maxEnvironmentTimeScale-gs.minEnvironmentTimeScale),1/2.1f);
		spawner = Singleton<TerrainSpawner>.Instance;
		spawner.Initialize();
		GameObject segment = spawner.currSegment;
		input = Singleton<InputHandler>.Instance;
		playerPaused = false;
		parallax=GameObject.Find("Parallax");
        parallax.SetActive(false);
        if (!screenshotScene) {
            GameObject borderBottom=segment.transform.FindChild("borderBottom").gameObject;
            if (DisableOnDeath.died) {
                player = Instantiate(playerPrefab,new Vector3(0,borderBottom.transform.position.y+(gs.playerStartingHeight),0),Quaternion.identity) as GameObject;
                mCamera.transform.position=new Vector3(0,(player.transform.position.y+mCamera.orthographicSize)-gs.playerHeightOnScreen,mCamera.transform.position.z);
                playerScript = player.GetComponent<PlayerScript>();
                EntryAnimation.AnimationPlayed=true;
                LerpCamera=true;
                parallax.SetActive(true);
                return;
            }
            if (borderBottom) {

                player = Instantiate(playerPrefab,new Vector3(0,borderBottom.transform.position.y+(gs.playerStartingHeight),0),Quaternion.identity) as GameObject;
                mCamera.transform.position=new Vector3(0,(player.transform.position.y+mCamera.orthographicSize)-gs.playerHeightOnScreen,mCamera.transform.position.z);
                player.transform.position=new Vector3(0,-3.5f,0);
                playerScript = player.GetComponent<PlayerScript>();
            }

        }
        if (screenshotScene) {
            StartCoroutine(ScreenshotDisabler(screenshotTimer));
        }
        
        
        
    }
    
    // Update is called once per frame
    void Update(){
            try{
                    DeathTimer+=Time.deltaTime;
             }catch (System.Exception e) {
                DeathTimer=0;
            }

            if (!gameplayWasStarted&&Singleton<UIController>.Instance.gameplayStarted) {
                Debug.Log("STARTED!");
                gameplayWasStarted=true;
            }
           
            if(startingAlphaMultiplier<1 && gameplayWasStarted){
                startingAlphaTimer+=Time.deltaTime;
                startingAlphaMultiplier=Mathf.Clamp(startingAlphaTimer,0,1);
            }
      
        if (input.state == InputHandler.InputState.Faster) {
            environmentTimeScaleLerp+=Time.deltaTime/gs.timeForFullChange;
                if (rightFingerWasReleased) {
                    sc.PlayWarningSound();
                }
            rightFingerWasReleased=false;
            leftFingerWasReleased=false;
        }

        else if (input.state == InputHandler.InputState.Slower) {
            environmentTimeScaleLerp-=Time.deltaTime/gs.timeForFullChange;
                if (leftFingerWasReleased) {
                    sc.PlayWarningSound();
                }
            leftFingerWasReleased=false;
            rightFingerWasReleased=false;
        }
        if (Input.touchCount == 0) {
            if (environmentTimeScaleLerp>=1) {
                rightFingerWasReleased=true;
            }
            else if(environmentTimeScaleLerp<=0) {
                leftFingerWasReleased=true;
            }
        }
        environmentTimeScaleLerp=Mathf.Clamp(environmentTimeScaleLerp,0.0f, 1.0f);
        float environmentInMidpointLerp = Mathf.Pow((environmentTimeScaleLerp-0.5f),2.0f)*2;
        if (environmentTimeScaleLerp < 0.5f) {
            environmentInMidpointLerp  = 0.5f-environmentInMidpointLerp;
        }
        else if  (environmentTimeScaleLerp>=0.5f){
          environmentInMidpointLerp   = (Mathf.Pow((environmentTimeScaleLerp - 0.5f)*2, 4.0f)+1)*0.5f;
        }
        environmentTimeScale=Mathf.Lerp(gs.minEnvironmentTimeScale, gs.maxEnvironmentTimeScale, Mathf.Pow(environmentTimeScaleLerp,2.1f));
        if (gamePaused) {
        currentTimeScale = 0f;
        }
        else {
            currentTimeScale = 1f;
        }
        if (hardMode) {
            environmentTimeScale*=enviroTimeScaleMP;
            currentTimeScale*=allTimeScaleMP;
        }
        environmentDeltaTime=Time.deltaTime*environmentTimeScale*currentTimeScale;
        environmentTimeMultiplier=60.0f*environmentDeltaTime;
        if (Singleton<GameplayController>.Instance.screenshotScene) {
                return;
            }
        if (!playerPaused && !gamePaused) {
            playerScript.UpdateMovement();
        }

	}
	//this replaces Time.timeScale.
	public void setTimeScale(float newScale){
		currentTimeScale = Mathf.Clamp (newScale, -1, 1);
	}
	public void setPlayerTimeScale(float newScale){
		playerTimeScale = Mathf.Clamp (newScale, -1, 1);
	}
	//Wrapper for application level load - just restarts the current scene.
	public void restart(){
		Application.LoadLevel (Application.loadedLevelName);
		Debug.Log("restarting");
	}
	//Setter method for gamePaused.
	public void  pauseGame(){
		gamePaused = ! gamePaused;
        Debug.Log(gamePaused + " Game");
        parallax.SetActive(true);
        ShouldParallaxMove=!gamePaused;
    }
    //Setter method for playerPaused.
    public void  pausePlayer(){
        playerPaused = ! playerPaused;
        Debug.Log(playerPaused+" Player");
        try{
            parallax.SetActive(!playerPaused);
        }
        catch(System.NullReferenceException e){
            parallax=GameObject.Find("Parallax");
            parallax.SetActive(!playerPaused);

        }
    }
    private IEnumerator  ScreenshotDisabler(float time){
            float timer=Time.time;
        do{
            yield return null;
        }while(Mathf.Abs(timer-Time.time)<time);
        pauseGame();
    }
    
}
