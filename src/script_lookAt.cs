/*
 * Every half second, turns the object about the y axis to the heading from lookAtTarget to itself,
 * scaled by angleFactor.
 */
using UnityEngine;

public class script_lookAt : MonoBehaviour {

	public GameObject lookAtTarget;
	float lastLookat;
	public float angleFactor = 1;
	float lookAtTimer = 0.5f;

	void Update() {
		float curTime = Time.timeSinceLevelLoad;
		if(curTime > lastLookat + lookAtTimer) {
			float targetX = lookAtTarget.transform.position.x;
			float targetZ = lookAtTarget.transform.position.z;
			float myX = transform.position.x;
			float myZ = transform.position.z;
			// A target straight behind on z, with the same x, gives 0 degrees.
			float direction = Mathf.Atan2(myX - targetX, myZ - targetZ) * Mathf.Rad2Deg;
			transform.eulerAngles = new Vector3(0, direction * angleFactor, 0);
			lastLookat = curTime;
		}
	}
}
