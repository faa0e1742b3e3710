/*
 * Ensures each named object exists by creating it from the prefab at the same index and giving it
 * that name, so later Find calls locate it. Extra entries in the longer array are ignored. Nothing
 * happens if permissions are denied.
 */
using UnityEngine;

public class script_loader : MonoBehaviour {

	public string[] objects;
	public GameObject[] prefabs;

	void Awake() {
		if(!script_firstBootMenu.PermissionsAllowed()) {
			Debug.Log("PERM: The permissions are denied, we should show a popup and make sure that the user turn on the permission and NOT CRASH");
			return;
		}
		Screen.orientation = ScreenOrientation.AutoRotation;

		int max = Mathf.Min(objects.Length, prefabs.Length);
		for(int i = 0; i < max; i++) {
			GameObject g = GameObject.Find(objects[i]);
			if(g == null) {
				g = (GameObject)GameObject.Instantiate(prefabs[i]);
				g.name = objects[i];
			}
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
