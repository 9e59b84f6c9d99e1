/*
 * Drives the menu, death and end screens through GameplayController. The static died flag is
 * shared by every instance: deathHandle sets it after a one-second wait and calls restart, and a
 * later Start then hides the menu at once. Otherwise Start calls pauseGame unless GamePaused is
 * set, and playGame calls it only while GamePaused is set, then switches the music track and plays
 * the entry animation.
 */
using UnityEngine;
using System.Collections;

public class UIController : Singleton<UIController> {

	//Menu, death and end screen flow.
	public static bool died;
	public static bool returnedToMenu;
	public bool gameplayStarted;
	public GameObject menu;
	public GameObject endScreen;
	private GameplayController gc;

	void Start () {
		gc=Singleton<GameplayController>.Instance;
		if (died) {
			menu.SetActive(false);
			gameplayStarted=true;
		}
		else if (!gc.GamePaused) {
			gc.pauseGame();
		}
	}
	//The menu's play button.
	public void playGame(){
		menu.SetActive(false);
		gameplayStarted=true;
		if (gc.GamePaused) {
			gc.pauseGame();
		}
		Singleton<MusicManager>.Instance.swapTrack();
		StartCoroutine(entryAnimation());
	}
	IEnumerator entryAnimation(){
		yield return StartCoroutine(gc.player.GetComponent<PlayerScript>().playerAnimation());
		EntryAnimation.AnimationPlayed=true;
	}
	public IEnumerator deathHandle(){
		gc.pausePlayer();
		yield return new WaitForSeconds(1f);
		Singleton<DebugInfoController>.Instance.LogDeathArea();
		died=true;
		gc.restart();
	}
	public void EndGameHandle(){
		endScreen.SetActive(true);
		if (!gc.GamePaused) {
			gc.pauseGame();
		}
	}
}
