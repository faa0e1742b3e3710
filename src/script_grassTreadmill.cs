/*
 * Recycles a fixed set of child grass planes in front of the camera so the ground appears endless.
 * Start picks how many children to use, eight on slow devices, and hides the rest. Init lays the
 * used planes out in a row. Update moves the plane at curPlane 64 units forward once the camera
 * passes it, then advances curPlane around the ring.
 */
using UnityEngine;

public class script_grassTreadmill : script_restartable {
	int maxPlanes;
	public GameObject cameraObj;

	public int grassStartLoop;
	public int grassEndLoop;

	GameObject[] grassPlanes;
	Transform cameraTransform;

	int curPlane;

	int grassDist = 20;

	void Start() {
		AddToRestartList();
		cameraTransform = cameraObj.transform;

		maxPlanes = transform.GetChildCount();
		if(!IntoTheDead.isDeviceFast()) {
			// Needs at least eight children, since Start reads children 0 to 7 by index.
			maxPlanes = 8;
		}

		// Integer spacing: from 0 to 160 with 8 planes gives 20.
		grassDist = (grassEndLoop - grassStartLoop) / maxPlanes;

		grassPlanes = new GameObject[maxPlanes];
		for(int i = 0; i < maxPlanes; i++) {
			Transform g = transform.GetChild(i);
			grassPlanes[i] = g.gameObject;
		}
		DisableUnusedGrassPlanes();
	}

	override protected void Init() {
		for(int i = 0; i < maxPlanes; i++) {
			grassPlanes[i].transform.localPosition = new Vector3(cameraTransform.position.x, 0, i * grassDist);
		}
	}

	private void DisableUnusedGrassPlanes() {
		// disable the unused grasses
		int childCount = transform.GetChildCount();

		for(int i = maxPlanes; i < childCount; i++) {

			GameObject g = transform.GetChild(i).gameObject;
			g.GetComponent<Renderer>().enabled = false;
			g.active = false;
			for(int j = g.transform.GetChildCount(), k = 0; k < j; k++) {
				GameObject h = g.transform.GetChild(k).gameObject;
				h.GetComponent<Renderer>().enabled = false;
				h.active = false;
			}
		}
	}

	void Awake() {
	}

	Vector3 computePosition(Vector3 pos) {
		float x = cameraTransform.position.x + Random.Range(-1.35f, 1.35f);
		float z = pos.z + 64.0f;
		return(new Vector3(x, 0, z));
	}

	void Update () {
		GameObject g = grassPlanes[curPlane];
		if(cameraTransform.position.z > g.transform.position.z) {
			g.transform.position = computePosition(g.transform.position);

			if(++curPlane >= maxPlanes) {
				curPlane = 0;
			}
		}
	}
}
