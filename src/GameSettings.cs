using UnityEngine;

/// <summary>
/// GameplayController maps the start scale into 0..1 as ((start-min)/(max-min))^(1/2.1), the inverse
/// of its lerp^2.1 speed curve: defaults give (0.4/1.8)^(1/2.1) ≈ 0.49. Max must differ from min.
/// </summary>
public class GameSettings : Singleton<GameSettings> {

	[Tooltip("Minimum environment timescale - all enviro/obstacles will be multiplied by it")]
	public float minEnvironmentTimeScale=0.2f;//the minimum speed that can be achieved with timescale - generally represents the player's level zero state
	[Tooltip("Maximum environment timescale - all enviro/obstacles will be multiplied by it")]
	public float maxEnvironmentTimeScale=2f;//the max speed that can be achieved with timescale - generally represents the player's maximum speed
	[Tooltip("Starting environment timescale")]
	public float startingEnvTimeScale=0.6f;//the first speed that the player needs to have with his quadcube
	[Tooltip("Position of player on the screen (camera Y offset) - in Unity units")]
	public float playerHeightOnScreen=1f;
	[Tooltip("Starting height of the player (counted from the bottom of the start segment) - in Unity units")]
	public float playerStartingHeight=1f;//self explanatory..
	/// <summary>
	/// Held input moves the 0..1 lerp by 1/timeForFullChange per second, so this must be non-zero.
	/// </summary>
	[Tooltip("How much time it takes to go from slowest to fastest timescale (in seconds)")]
	public float timeForFullChange=1f;//how much time is needed to fully change the timescale(it is used in lerp)

	// Use this for initialization
	void Start () {

	}
	

}
