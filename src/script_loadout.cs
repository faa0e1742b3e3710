/*
 * Records up to three list selections as item indexes, each in the first empty slot. Once all
 * three slots are filled, further selections are ignored.
 */
using UnityEngine;

public class script_loadout : MonoBehaviour {

	public GameObject loadoutPanel;

	public GameObject itemList;
	
	int[] selectedItems;
	
	// Use this for initialization
	void Start () {
		selectedItems = new int[3];
		selectedItems[0] = -1;
		selectedItems[1] = -1;
		selectedItems[2] = -1;
		
		if(itemList) {
			UIScrollList s = itemList.GetComponent<UIScrollList>();
			if(s) {
				s.scriptWithMethodToInvoke = this;
				// The scroll list invokes this method by name, so renaming ListItemSelected breaks
				// the hookup.
				s.methodToInvokeOnSelect = "ListItemSelected";
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ListItemSelected() {
		int itemSlot = GetOpenSlot();
		if(itemSlot != -1) {
			selectedItems[itemSlot] = itemList.GetComponent<UIScrollList>().SelectedItem.Index;
		}
	}
	
	private int GetOpenSlot() {
		for(int i = 0; i < 3; i++) {
			if(selectedItems[i] == -1) {
				return(i);
			}
		}
		return(-1);
	}
}
