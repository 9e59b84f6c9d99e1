using UnityEngine;
using UnityEngine.UI;

public class TutorialController : Singleton<TutorialController> {

	//Shows the tutorial texts one by one in the text area.
	public GameObject textArea;
	public string[] texts;
	public bool tutorialCompleted;
	private int nextText;

	public void displayNextText(){
		if (tutorialCompleted || nextText>=texts.Length) {
			return;
		}
		textArea.SetActive(true);
		textArea.GetComponent<Text>().text=texts[nextText];
		nextText++;
	}
}
