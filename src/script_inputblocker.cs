using UnityEngine;

/// <summary>
/// The background button is active exactly while the panel is open. This is checked every frame and
/// again when a transition completes.
/// </summary>
public class script_inputblocker : MonoBehaviour {

	UIBistateInteractivePanel bspanel;
	public UIButton background;

	// Use this for initialization
	void Start () {
		bspanel = GetComponent<UIBistateInteractivePanel>();
	}
	
	// Update is called once per frame
	void Update () {
		if(bspanel.State == UIBistateInteractivePanel.STATE.OPEN) {
			background.gameObject.active = true;
		} else {
			background.gameObject.active = false;
		}
	}

	void TransitionComplete(UIPanelBase panel, EZTransition transition) {
		if(bspanel.State == UIBistateInteractivePanel.STATE.OPEN) {
			background.gameObject.active = true;
		} else {
			background.gameObject.active = false;
		}
	}
}
