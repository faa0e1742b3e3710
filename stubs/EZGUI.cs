// Stand-in for the EZ GUI plug-in's classes, not the plug-in: panels finish their transitions at once,
// and a scroll list calls its named method when an item is selected. Nothing is drawn.
using UnityEngine;

public class EZTransition {}

public class UIPanelBase : MonoBehaviour {
	public delegate void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition);

	TransitionCompleteDelegate tempTransitionDelegates;

	/// <summary>Called once, when the next transition completes.</summary>
	public void AddTempTransitionDelegate(TransitionCompleteDelegate del) { tempTransitionDelegates += del; }

	protected void TransitionCompleted() {
		TransitionCompleteDelegate called = tempTransitionDelegates;
		tempTransitionDelegates = null;
		if(called != null) {
			called(this, new EZTransition());
		}
	}
}

public class UIBistateInteractivePanel : UIPanelBase {
	public enum STATE { OPEN, CLOSED }

	public STATE State { get; private set; } = STATE.CLOSED;

	public void BringIn() { State = STATE.OPEN; TransitionCompleted(); }
	public void Dismiss() { State = STATE.CLOSED; TransitionCompleted(); }
}

public class UIButton : MonoBehaviour {}

public class UIListItem {
	public int Index;
}

public class UIScrollList : MonoBehaviour {
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvokeOnSelect;
	public UIListItem SelectedItem { get; private set; }

	public void SetSelectedItem(int index) {
		SelectedItem = new UIListItem { Index = index };
		if(scriptWithMethodToInvoke != null) {
			Engine.Send(scriptWithMethodToInvoke, methodToInvokeOnSelect);
		}
	}
}
