using UnityEngine;

/// <summary>
/// Counts deaths toward a rate prompt; state and counter persist in PlayerPrefs, and a stored Rated
/// or Declined skips all checks.
/// </summary>
public class RateGame : MonoBehaviour {
	private RateState rateState;//my state holder
	private int rateCnt;//hold my counter state
	private string rateKeyState="RateState";//key used in playerprefs to store state
	private string rateKeyCounter="RateCounter";//key used in playerprefs to store counter
	public int firstRateAfter=5;//how many deaths before the popup window first shows
	public int nextRateAfter=10;//how many more deaths before it shows again after Later
	private string appleAppUrl="https://itunes.apple.com/app/idYOUR_APPLE_APP_ID";
	private string androidAppUrl="market://details?id=YOUR_ANDROID_PACKAGE_NAME";
	void Awake(){
		if(PlayerPrefs.HasKey(rateKeyState)){//if pref key exists
			rateState=(RateState)PlayerPrefs.GetInt(rateKeyState);//update my state
		}
		//check states, if we reach levelafter x amount of levels decline or rated, we dont need to check anything and as for this game session..forget this
		if(rateState==RateState.Declined){
			Debug.Log("RATE DECLINED");
			return;
		}
		else if(rateState==RateState.Rated){
			Debug.Log("ALREADY RATED");
			return;
		}

		if(PlayerPrefs.HasKey(rateKeyCounter)){//if prefs key exists
			rateCnt=PlayerPrefs.GetInt(rateKeyCounter);//set counter to its stored value
		}
		
		// Writes the counter back so the key exists even on first run, when it is still 0.
		PlayerPrefs.SetInt(rateKeyCounter, rateCnt);//update value of counter to stored pref key
		Debug.Log("RATE COUNTER : "+rateCnt);
		// Equality, not >=: the popup shows only when the counter lands exactly on the threshold,
		// e.g. firstRateAfter=5 shows it on the fifth count, then showRatePopup resets to 0.
		if(rateState==RateState.Never && rateCnt==firstRateAfter){//if first time popup showing
			showRatePopup();//show popup
		}
		else if(rateState==RateState.Remind && rateCnt==nextRateAfter){//if we need to remind about to rate after next amount of levels
			showRatePopup();
		}
	}
	public void Death(){//call when death happens
		rateCnt++;

		PlayerPrefs.SetInt(rateKeyCounter, rateCnt);//update value counter to stored pref key
		Debug.Log("RATE COUNTER : "+rateCnt);
		if(rateState==RateState.Never && rateCnt==firstRateAfter){//if first pop show
			showRatePopup();
		}
		else if(rateState==RateState.Remind && rateCnt==nextRateAfter){//if next pop show
			showRatePopup();
		}
		// Flushes to disk so the counter survives the app being killed.
		PlayerPrefs.Save();
	}

	void showRatePopup(){
		// Restart the count so the next prompt needs nextRateAfter more deaths.
		rateCnt=0;//set counter to 0

		PlayerPrefs.SetInt(rateKeyCounter, 0);

		AndroidRateUsPopUp dialog = AndroidRateUsPopUp.Create(Localize.translatedText(LocalizedTexts.ID_RATE_HEADER),
			Localize.translatedText(LocalizedTexts.ID_RATE_BODY),
			androidAppUrl,
			Localize.translatedText(LocalizedTexts.ID_RATE_NOW),
			Localize.translatedText(LocalizedTexts.ID_RATE_LATER),
			Localize.translatedText(LocalizedTexts.ID_RATE_NEVER)
			);

		dialog.OnComplete += onRatePopUpClose;//set pop handling

	}
	/// <summary>
	/// The choice is written only to PlayerPrefs; rateState is loaded in Awake, so the new state
	/// takes effect from the next load.
	/// </summary>
	void onRatePopUpClose(AndroidDialogResult result) {


		switch(result) {
		case AndroidDialogResult.RATED:
			Debug.Log ("Rate button pressed");
			PlayerPrefs.SetInt(rateKeyState, (int)RateState.Rated);
			break;

		case AndroidDialogResult.REMIND:
			Debug.Log ("Remind button pressed");
			PlayerPrefs.SetInt(rateKeyState, (int)RateState.Remind);
			break;

		case AndroidDialogResult.DECLINED:
			Debug.Log ("Decline button pressed");
			PlayerPrefs.SetInt(rateKeyState, (int)RateState.Declined);
			break;
		}
	}

	/// <summary>
	/// Stored in PlayerPrefs as an int, so reordering these members changes the meaning of already
	/// saved states.
	/// </summary>
	enum RateState{Never, Rated, Remind, Declined}//possible states



}
