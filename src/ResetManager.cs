/*
 * On a click, opens a localized confirmation dialog. Yes deletes the saved level key, clears the
 * UIController died and returnedToMenu flags and reloads the current scene, while No only logs.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ResetManager : MonoBehaviour, IPointerClickHandler {

	public void OnPointerClick(PointerEventData data){
		AndroidDialog dialog = AndroidDialog.Create(Localize.translatedText(LocalizedTexts.ID_RESET), 
		                                            Localize.translatedText(LocalizedTexts.ID_RESET_POPUP));
		// Of the two onDialogClose overloads, the one matching the event's result type is the one
		// bound.
		dialog.OnComplete += onDialogClose;
	}

    void onDialogClose(IOSDialogResult result) {


        switch(result) {
            case IOSDialogResult.YES:
                Debug.Log ("Yes button pressed");
                hardReset();
                break;

            case IOSDialogResult.NO:
                Debug.Log ("No button pressed");
                break;
        }
    }    

    void onDialogClose(AndroidDialogResult result) {


        switch(result) {
        case AndroidDialogResult.YES:
                Debug.Log ("Yes button pressed");
                hardReset();
                break;

        case AndroidDialogResult.NO:
                Debug.Log ("No button pressed");
                break;
        }
    }    

    void hardReset(){
        Debug.Log("HARD RESET!");
        // Only the saved level key is removed; other PlayerPrefs entries stay.
        PlayerPrefs.DeleteKey(Singleton<KeyHolder>.Instance.savedLevel);
        UIController.died=false;
        UIController.returnedToMenu=false;
        Application.LoadLevel(Application.loadedLevelName);
    }
}
