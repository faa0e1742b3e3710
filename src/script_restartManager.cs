using System.Collections.Generic;

/// <summary>
/// Keeps the Init of every restartable and runs them all on a restart.
/// </summary>
public class script_restartManager {

	public delegate void RestartDelegate();

	List<RestartDelegate> restartables = new List<RestartDelegate>();

	public void Add(RestartDelegate init) {
		restartables.Add(init);
	}

	public void Restart() {
		foreach(RestartDelegate init in restartables) {
			init();
		}
	}
}
