using UnityEngine;

public class InputHandler : Singleton<InputHandler> {

	public enum InputState {None, Faster, Slower}

	//A touch on the right half of the screen speeds the world up, on the left half slows it down.
	public InputState state {
		get {
			if (Input.touchCount==0) {
				return InputState.None;
			}
			return Input.GetTouch(0).position.x>Screen.width/2 ? InputState.Faster : InputState.Slower;
		}
	}
}
