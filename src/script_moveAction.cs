using UnityEngine;

/// <summary>
/// Moves the camera forward along z while the run is going and counts the distance.
/// </summary>
public class script_moveAction : MonoBehaviour {

	public static bool gameGoing;

	public float speed = 10.0f;
	public float distanceCount;

	void Update () {
		if(gameGoing) {
			float step = speed * Time.deltaTime;
			transform.position = transform.position + new Vector3(0, 0, step);
			distanceCount += step;
		}
	}
}
