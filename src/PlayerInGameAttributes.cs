/*
 * Holds the player's dead flag on a static Instance, set when the component wakes.
 */
using UnityEngine;

public class PlayerInGameAttributes : MonoBehaviour {

	public static PlayerInGameAttributes Instance;

	public bool isPlayerDead;

	void Awake() {
		Instance = this;
	}
}
