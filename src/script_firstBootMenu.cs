using UnityEngine;
using UnityEngine.Android;

public class script_firstBootMenu : MonoBehaviour {

	/// <summary>
	/// Only Android asks: there the game needs the user's leave to write its storage.
	/// </summary>
	public static bool PermissionsAllowed() {
		if(Application.platform != RuntimePlatform.Android) {
			return(true);
		}
		return(Permission.HasUserAuthorizedPermission(Permission.ExternalStorageWrite));
	}
}
