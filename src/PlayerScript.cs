/*
 * Drives the player object. GameplayController.Update calls UpdateMovement each frame while
 * neither the game nor the player is paused. Trigger contacts sort out checkpoints, tutorial
 * markers, start segments and the finish, and anything else counts as a death. A death shakes the
 * camera holder, swaps the sprite for the dead pieces and hands off to UIController, RateGame and
 * HighScoreManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PlayerScript : MonoBehaviour
{



    [SerializeField]
    public static int CurrentDeaths = 0;




    private Animator anim;
    private Animation playerAnim;
    private GameplayController gc;
    private TutorialController tc;
    private SoundController sc;
    private TerrainSpawner ts;
    private float currTime;
    /// <summary>
    /// Seconds of delay before the player starts moving; shineAnimation also rewinds currTime to
    /// this value.
    /// </summary>
    private float timeToStart=1.3f;

    [SerializeField]
    private GameObject[] dead;
    private SpriteRenderer rend;
    private Vector3 originalCameraPosition;
    private float shakeAmt;
    private GameObject cameraHolder;
    private UIController uic;
    public GameObject textArea;
    private Text text;
    public float hideTimer=4.0f;
    private PolygonCollider2D player;
    private float animTimer;
    private RateGame rateGame;
    public Vector3 vel=new Vector3(0.0f,0.1f,0);
    
    void Start()
    {
        rateGame=FindObjectOfType<RateGame>();
        Time.timeScale = 1.0f;
        // The first idle shine plays once currTime passes a random 4 to 10 seconds.
        animTimer=Random.Range(4.0f,10.0f);
        sc=Singleton<SoundController>.Instance;
        player = gameObject.GetComponent<PolygonCollider2D>();
        playerAnim = GetComponent<Animation>();
        if (!gc) {
            gc=Singleton<GameplayController>.Instance;
        }
        uic =Singleton<UIController>.Instance;
        // Shaking moves the main camera's parent rather than the camera, so the camera needs a
        // parent.
        cameraHolder = Camera.main.transform.parent.gameObject;//get the camera holder gameObject for screen shaking
        tc=Singleton<TutorialController>.Instance;
        rend = gameObject.GetComponent<SpriteRenderer>();
        textArea=tc.textArea;
        text=textArea.GetComponent<Text>();
        ts=Singleton<TerrainSpawner>.Instance;
    }
    public void UpdateMovement(){
        if(gc.initialTutorial){
            return;
        }
        // currTime advances only while movement runs, so pauses and the initial tutorial also hold
        // the start delay and the shine timer.
        currTime+=Time.deltaTime;
        if(currTime<timeToStart){
            return;
        }
        if(currTime>animTimer){
            shineAnimation();
        }
        // Scaled by 60 so that at 60 fps, with both time scales at 1, the player rises vel.y (0.1
        // units) per frame, about 6 units per second at any frame rate.
        transform.position+=60f*Time.deltaTime*gc.currentTimeScale*gc.playerTimeScale*vel;

    }
    void Update(){
    }
    void OnTriggerEnter2D(Collider2D otherGO)
    { 
        if (!gc) {
            gc=Singleton<GameplayController>.Instance;
        }
        // While the player is paused, every trigger is ignored, obstacles included.
        if (!gc.PlayerPaused) {
            if (otherGO.tag == "savePoint") {

                    sc.PlayCheckpointSound();
                    anim=otherGO.GetComponentInChildren<Animator>();
                    anim.SetBool("playAnimation",true);
                    SegmentScript parentScript=otherGO.transform.parent.GetComponent <SegmentScript>();
                    Singleton<BackgroundManager>.Instance.swapBackgrounds();
                    if (parentScript) {
                        // The checkpoint's level index is saved only when the save point's parent
                        // carries a SegmentScript.
                        PlayerPrefs.SetInt(Singleton<KeyHolder>.Instance.savedLevel,parentScript.currLevelIndex);
                    }
                    NewLevelEntered();
                    Singleton<HighScoreManager>.Instance.reportScore(HighScoreEvent.level,ts.currentLevelIndex);
                    // Achievement progress is one behind the level index reported as the score.
                    Singleton<HighScoreManager>.Instance.setAchievementProgress(HighScoreEvent.level,ts.currentLevelIndex-1);
                    
                }
                else if(otherGO.tag=="segmentCollider"){


                }
                else if(otherGO.tag=="tutorial"){
                    tc.displayNextText();
                    
                }
                else if(otherGO.tag=="startsegment") {
                    NewLevelEntered();
                }

                else if(otherGO.tag=="finishTrigger"){
                        uic.EndGameHandle();
                        Singleton<HighScoreManager>.Instance.setAchievementProgress(HighScoreEvent.game_finished,1);
                    
                }

                else { 
                    // Every tag not matched above is lethal. Segment trigger colliders, tagged
                    // segmentCollider by SegmentScript, go to the empty branch instead, so
                    // crossing a segment is not a death.
                    CurrentDeaths++;
                    rateGame.Death();
                    
                    shakeAmt = 0.1f;
                    // Shakes every 0.05 s until StopShaking at 0.5 s, giving about ten random
                    // vertical nudges of up to 0.1 units that add up on the holder's position.
                    InvokeRepeating("CameraShake", 0f, 0.05f);
                    Invoke("StopShaking", 0.5f);
                    deathAnim();
                    sc.PlayDeathSound();
                    StartCoroutine(uic.deathHandle());
                    Singleton<HighScoreManager>.Instance.increaseAchievementProgress(HighScoreEvent.deaths,1);
                }
            }
        

    }
    void NewLevelEntered(){
        // The stage banner appears only for levels past index 0.
        if(ts.currentLevelIndex!=0){
            Singleton<TutorialController>.Instance.tutorialCompleted=true;
               
                try{
                textArea.SetActive(true);
            }catch(System.NullReferenceException e){
                 textArea=tc.textArea;
                text=textArea.GetComponent<Text>();
                textArea.SetActive(true);
            }
           if(ts.currentLevelIndex!=0 || !gc.freshStart){
               text.text=Localize.translatedText(LocalizedTexts.ID_STAGE)+" "+ts.currentLevelIndex;
            } 
           StartCoroutine(disableTextArea());
        }
    }

    void shineAnimation(){
        
            playerAnim.PlayQueued("idlePlayer");
            // Rewinding to timeToStart rather than zero keeps the player moving. The next shine
            // then comes after the new animTimer minus 1.3, which is 2.7 to 8.7 seconds.
            currTime=timeToStart;
            animTimer=Random.Range(4.0f,10.0f);
    }



    void CameraShake(){
        if (!cameraHolder) {
            return;
        }
        if (shakeAmt > 0 ) {//check if the shakeAmt is greater then 0
            float quakeAmt = Random.value * shakeAmt * 2 - shakeAmt;//apply a slight randomness and times 2 to get the positions that wanted
            Vector3 pp = cameraHolder.transform.position;//holding the transform position of the parent in a vector3
            pp.y += quakeAmt;//getting the quakeAmt (random horizontal and vertical shaking) and adding to the y position
            cameraHolder.transform.position = pp;//set the new position to the transform position of the parent
        }
    }
    void StopShaking()
    {
        CancelInvoke("CameraShake");//Cancel the shake invocation
        // The holder returns to the world origin, not to a stored position.
        cameraHolder.transform.position=Vector3.zero;
    }
    


    IEnumerator disableTextArea() {
        yield return new WaitForSeconds(hideTimer);//Wait for given amount of seconds (hideTimer)
        textArea.SetActive(false);
    }
 

    public IEnumerator playerAnimation() {
        playerAnim.wrapMode = WrapMode.Once;//this is set to play only once
        playerAnim.Play();
       
        while (playerAnim.isPlaying) {//Continues looping until "playerAnim.isPlaying is set to false"
            yield return null;
        }
        // Camera lerping is switched on only after the one-shot animation has finished.
        gc.LerpCamera=true;
      
    }


    void deathAnim(){
        gameObject.GetComponent<SpriteRenderer>().enabled=false;
        foreach(GameObject a in dead){
            a.SetActive(true);
        }
    }
    
}
