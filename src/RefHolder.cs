/*
 * Holds scene references to the achievement and leaderboard objects.
 */
using UnityEngine;

public class RefHolder : Singleton<RefHolder> {

    public GameObject Achievements;
    public GameObject Leaderboards;
    public AdjustPosition AdjustPositionScript;
}
