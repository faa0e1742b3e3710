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
		bspanel.AddTempTransitionDelegate(TransitionComplete);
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
		// The panel forgets a temporary delegate once it is called, so it is handed on again.
		panel.AddTempTransitionDelegate(TransitionComplete);
		if(bspanel.State == UIBistateInteractivePanel.STATE.OPEN) {
			background.gameObject.active = true;
		} else {
			background.gameObject.active = false;
		}
	}
}
