/*
 * Places farm props ahead of the moving camera once the run has covered set distances, and tells
 * other code whether a z position is clear of them. Start fills the pool from Resources only on
 * fast devices. Update then compares the camera script's distanceCount with the next threshold
 * while the game runs. propCount is the shared cursor into both the distance list and the pool, so
 * each prop is placed once, in pool order.
 */
using UnityEngine;

public class script_farmProps : MonoBehaviour {

	public GameObject cameraMove;
	script_moveAction moveActionScript;
	/// <summary>
	/// Paired by index with propPool, and only the entry at propCount is checked, so values should
	/// rise: {100, 250} places the first prop past 100 units and the second past 250.
	/// </summary>
	public int[] UniquePropSpawnDistances;
	float bufferDistance = 8.0f;
	public float horizontalSpawnRange = 10.0f;
	public float depthSpawnRange = 20.0f;
	bool shouldSpawnProp;
	public GameObject[] propPool;
	int propCount;

	public GameObject parentForSyncables;

	bool debugTurnOffProps = false;

	// Use this for initialization
	void Start () {
		moveActionScript = cameraMove.GetComponent<script_moveAction>();
		

		if(!debugTurnOffProps) {
			LoadFarmProps(IntoTheDead.isDeviceFast());
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(script_moveAction.gameGoing && IntoTheDead.isDeviceFast() && !debugTurnOffProps) {
			CheckPropSpawnDistances();
		}
	}

	public void OnDestroy() {
	}

	/// <summary>
	/// False when any pooled prop is within bufferDistance of zDist on z: with a prop at z 500,
	/// asking about 505 gives false and 510 gives true. With props off, or on slow devices, the
	/// answer is true.
	/// </summary>
	public bool CanSpawnHere(float zDist) {
		if (debugTurnOffProps || !IntoTheDead.isDeviceFast()) {
			return(true);
		} else {		
			bool retVal = false;
			for (int i = 0; i < propPool.Length; ++i) {
				retVal = retVal || (Mathf.Abs(propPool[i].transform.position.z - zDist) < bufferDistance);
			}
			return(!retVal);
		}
	}

	void CheckPropSpawnDistances(){
		float distanceTraveled = moveActionScript.distanceCount;
		
		if(propCount < UniquePropSpawnDistances.Length && distanceTraveled > UniquePropSpawnDistances[propCount]){
			SpawnProp();
		}
	}
	
	
	
	void SpawnProp(){
		GameObject propToSpawn = propPool[propCount];
		
		float randomHorizontalSpawn = Random.Range(-horizontalSpawnRange, horizontalSpawnRange);
		float randomDepthSpawn = Random.Range(-depthSpawnRange, depthSpawnRange);

		
		Vector3 propVector3;
		// Places the prop 500 ±depthSpawnRange units ahead of the camera, within ±horizontalSpawnRange
		// of it sideways.
		propVector3 = new Vector3(cameraMove.transform.position.x + randomHorizontalSpawn, 0f, cameraMove.transform.position.z + 500f + randomDepthSpawn);
		
		propToSpawn.transform.position = propVector3;
		propCount += 1;
		if(propCount >= propPool.Length){
		}
		
	}

	public void LoadFarmProps(bool highDetail){
			
		if (highDetail) {
		propPool[0] = Instantiate(Resources.Load("FarmProps/pickup_truck")) as GameObject;
		propPool[1] = Instantiate(Resources.Load("FarmProps/tractor")) as GameObject;
		propPool[2] = Instantiate(Resources.Load("FarmProps/windmill")) as GameObject;
			for (int i = 0; i < propPool.Length; ++i) {
				propPool[i].transform.parent = parentForSyncables.transform;
			}
		}
	}


}
