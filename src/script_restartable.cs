using UnityEngine;

/// <summary>
/// A script that puts itself back to its start state whenever the run restarts.
/// </summary>
public abstract class script_restartable : MonoBehaviour {

	protected void AddToRestartList() {
		IntoTheDead.Instance.restartManager.Add(Init);
	}

	protected abstract void Init();
}
