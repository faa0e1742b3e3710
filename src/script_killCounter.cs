/*
 * Shows the tracker's kill count on a row of digit meshes whose textures hold a vertical 0 to 9
 * strip, rolling the number up at counterSpeed per second.
 */
using UnityEngine;

public class script_killCounter : MonoBehaviour {

	public script_trackables tracker;
	public MeshRenderer[] digits;
	public GameObject comma;
	public float counterSpeed;

	float lastCount;

	// Use this for initialization
	void Start () {
		lastCount = 0;
	}
	
	// Update is called once per frame
	void Update () {
		float actualKills = tracker.currentKills;
		float curCount = Mathf.Min(actualKills, lastCount + counterSpeed * Time.deltaTime);

		int j = 10;
		float d = 1;
		float offset = 0;
		foreach(MeshRenderer g in digits) {
			float n = (curCount / d) % j;
			float m = Mathf.Floor(curCount / d);

			if(m > 0 || d < 10) {
				float nCount = Mathf.Floor(n);

				Vector2 offsetVec = new Vector2(0.0f, 0.0f);
				if(d == 1) {
					// The ones digit scrolls by its fraction, and past 9 the carry fraction rolls
					// the next digit: at 19.5 the ones offset is -0.05 and the tens digit shows
					// 1.5.
					offsetVec.y = 0.9f - n * 0.1f;
					offset = Mathf.Clamp01(n - 9);
				} else {
					offsetVec.y = 0.9f - (nCount + offset) * 0.1f;
					offset = Mathf.Clamp01(nCount + offset - 9);
				}
				g.material.mainTextureOffset = offsetVec;
				d *= 10.0f;
				g.enabled = true;
			} else {
				g.enabled = false;
			}
		}

		if(comma) {
			if(curCount > 1000) {
				comma.active = true;
			} else {
				comma.active = false;
			}
		}

		lastCount = curCount;
	}
}
