/*
 * Swaps a skinned mesh between its own mesh and the assigned mesh by its z distance ahead of the
 * camera. Each frame only the switch away from the current level is checked.
 */
using UnityEngine;

public class script_meshLOD : MonoBehaviour {
	private delegate void UpdateLOD();
	
	public float distance;
	public Mesh mesh;
	public GameObject cameraMove;
	
	private int level;
	private SkinnedMeshRenderer meshRenderer;
	private Transform cacheTransform;
	private Mesh originalMesh;
	
	void Awake() {
		meshRenderer = GetComponent<SkinnedMeshRenderer>();
		cacheTransform = transform;
		originalMesh = meshRenderer.sharedMesh;
	}
	
	void Start() {
		level = 0;
	}
	
	void UpdateLowLOD() {
		float distanceToPlayer = cacheTransform.position.z - cameraMove.transform.position.z;
		// Objects behind the camera, or exactly at distance, keep their current mesh. Only a gap
		// between 0 and distance swaps in mesh with one-bone skinning.
		if(distanceToPlayer > 0 && distanceToPlayer < distance) {
			meshRenderer.sharedMesh = mesh;
			meshRenderer.quality = SkinQuality.Bone1;
			level = 1;
		}
	}
	
	void UpdateHighLOD() {
		float distanceToPlayer = cacheTransform.position.z - cameraMove.transform.position.z;
		if(distanceToPlayer > distance) {
			meshRenderer.sharedMesh = originalMesh;
			meshRenderer.quality = SkinQuality.Bone2;
			level = 0;
		}
	}

	// Called when LOD information can possibly change.
	void Update () 
	{
		if(level == 0) {
			UpdateLowLOD();
		} else {
			UpdateHighLOD();	
		}
	}
}
