/*
 * Flips every background's active state, so with one shown the two trade places.
 */
using UnityEngine;

public class BackgroundManager : Singleton<BackgroundManager> {

	[Tooltip("The two backgrounds; one is shown at a time")]
	public GameObject[] backgrounds;

	public void swapBackgrounds(){
		foreach (GameObject background in backgrounds) {
			background.SetActive(!background.activeSelf);
		}
	}
}
