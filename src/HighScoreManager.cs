/*
 * Keeps scores and achievements as PlayerPrefs integers under a KeyHolder prefix followed by the
 * event name: reportScore stores only a new best, setAchievementProgress overwrites, and
 * increaseAchievementProgress adds to the stored value, starting from zero.
 */
using UnityEngine;

public class HighScoreManager : Singleton<HighScoreManager> {

	//Best scores and achievement progress, kept in PlayerPrefs.
	public void reportScore(HighScoreEvent scoreEvent, int score){
		string key=Singleton<KeyHolder>.Instance.highScore+scoreEvent;
		if (!PlayerPrefs.HasKey(key) || score>PlayerPrefs.GetInt(key)) {
			PlayerPrefs.SetInt(key,score);
		}
	}
	public void setAchievementProgress(HighScoreEvent achievement, int progress){
		PlayerPrefs.SetInt(Singleton<KeyHolder>.Instance.achievement+achievement,progress);
	}
	public void increaseAchievementProgress(HighScoreEvent achievement, int amount){
		string key=Singleton<KeyHolder>.Instance.achievement+achievement;
		PlayerPrefs.SetInt(key,PlayerPrefs.GetInt(key)+amount);
	}
}
