using UnityEngine;
using System.Collections.Generic;

public class TerrainSpawner : Singleton<TerrainSpawner> {

	//Stacks the segments of the run, from the first segment of the saved level up.
	[Tooltip("Segment prefabs, bottom to top; each has a SegmentScript")]
	public GameObject[] segments;
	public GameObject currSegment;//the segment the player is in
	private List<GameObject> spawned=new List<GameObject>();
	private int current;

	public int currentLevelIndex {
		get {return currSegment.GetComponent<SegmentScript>().currLevelIndex;}
	}
	public string currentLevel {
		get {return currSegment.GetComponent<SegmentScript>().levelName;}
	}

	public void Initialize(){
		// A missing key gives 0, so every segment spawns.
		int savedLevel=PlayerPrefs.GetInt(Singleton<KeyHolder>.Instance.savedLevel);
		float y=0;
		foreach (GameObject prefab in segments) {
			// This skips whole earlier levels, so the run begins at y 0 in the saved level.
			if (prefab.GetComponent<SegmentScript>().currLevelIndex<savedLevel) {
				continue;
			}
			// Pivot at borderBottom, so each segment stands on the previous one's borderTop.
			GameObject segment=Instantiate(prefab,new Vector3(0,y,0),Quaternion.identity) as GameObject;
			SegmentScript segmentScript=segment.GetComponent<SegmentScript>();
			segmentScript.SetupVariables();
			// The next segment starts at this one's top.
			y=segmentScript.topPos;
			spawned.Add(segment);
		}
		// At least one segment must be at or above the saved level, or spawned[0] throws.
		currSegment=spawned[0];
	}

	void Update () {
		GameObject player=Singleton<GameplayController>.Instance.player;
		// A loop rather than a single step, so a player who passed several tops in one frame
		// catches up. It stops at the last segment.
		while (player && current+1<spawned.Count && player.transform.position.y>currSegment.GetComponent<SegmentScript>().topPos) {
			current++;
			currSegment=spawned[current];
		}
	}
}
