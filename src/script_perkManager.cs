/// <summary>
/// Which perks are on for the coming run.
/// </summary>
public class script_perkManager {

	public enum PERK {
		STARTING_WEAPON
	}

	/// <summary>
	/// Indexed by perk; the store turns them on.
	/// </summary>
	public bool[] perksActive = new bool[1];

	public bool IsPerkActive(PERK perk) {
		return((int)perk < perksActive.Length && perksActive[(int)perk]);
	}

	/// <summary>
	/// Counts the perks that are on; the starting weapon counts only when includeStartingWeapon is set.
	/// </summary>
	public int NumPerksActive(bool includeStartingWeapon) {
		int count = 0;
		for(int i = 0; i < perksActive.Length; i++) {
			if(perksActive[i] && (includeStartingWeapon || i != (int)PERK.STARTING_WEAPON)) {
				count++;
			}
		}
		return(count);
	}
}
