/// <summary>
/// Which weapons the player has unlocked, indexed as the weapon data is.
/// </summary>
public class script_unlockManager {

	public bool[] weaponsUnlocked = { true, false, false, false };

	public bool IsWeaponUnlocked(int weapon) {
		return(weapon >= 0 && weapon < weaponsUnlocked.Length && weaponsUnlocked[weapon]);
	}

	/// <summary>
	/// The lowest locked weapon, or -1 when all are unlocked.
	/// </summary>
	public int GetNextLockedWeapon() {
		for(int i = 0; i < weaponsUnlocked.Length; i++) {
			if(!weaponsUnlocked[i]) {
				return(i);
			}
		}
		return(-1);
	}
}
