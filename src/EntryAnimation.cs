using UnityEngine;

public class EntryAnimation : MonoBehaviour {

	//Set once the player's entry animation has played.
	public static bool AnimationPlayed;
}
