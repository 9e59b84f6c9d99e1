/*
 * Declares a component with no members, which does nothing when attached.
 */
using UnityEngine;

public class AdjustPosition : MonoBehaviour {
}
