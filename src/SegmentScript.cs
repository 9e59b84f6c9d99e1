/*
 * SetupVariables reads the heights of the borderTop and borderBottom children, hides both, and
 * adds a trigger box spanning them tagged segmentCollider. The Obstacles child is switched on only
 * after EntryAnimation.AnimationPlayed becomes true.
 */
using UnityEngine;
using System.Collections;

public class SegmentScript : MonoBehaviour
{


    private GameObject borderTop;
    private GameObject borderBottom;
    private Transform obstacles;
    public float topPos;
    public float bottomPos;
    public int currLevelIndex;
    public string levelName;

    void Awake()
    {
    }

    public void SetupVariables()
    {
        obstacles=transform.FindChild("Obstacles");
        obstacles.tag="obstacles";
        borderTop=gameObject.transform.FindChild("borderTop").gameObject;
        borderBottom=gameObject.transform.FindChild("borderBottom").gameObject;
        borderTop.SetActive(false);
        borderBottom.SetActive(false);
        topPos=borderTop.transform.position.y;
        bottomPos=borderBottom.transform.position.y;
        BoxCollider2D col=gameObject.AddComponent<BoxCollider2D>();
        // With top 10 and bottom 0, the box is 6 by 10 and centred 5 units above the object's
        // origin.
        col.offset=new Vector2(0,0.5f*(topPos-bottomPos));
        col.size=new Vector2(6f,topPos-bottomPos);
        col.isTrigger=true;
        tag = "segmentCollider";
        StartCoroutine(WaitForAnimation());
    }
    IEnumerator WaitForAnimation(){
        // Checked once per frame.
        do{
            yield return null;
        }while(!EntryAnimation.AnimationPlayed);
        obstacles.gameObject.SetActive(true);
    }
}
