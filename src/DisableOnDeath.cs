using UnityEngine;

public class DisableOnDeath : MonoBehaviour {

	//The same flag as UIController.died.
	public static bool died {
		get {return UIController.died;}
	}
}
