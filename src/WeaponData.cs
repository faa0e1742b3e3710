using System;

/// <summary>
/// The weapons as Resources/WeaponData lists them.
/// </summary>
public class WeaponData {

	[Serializable]
	public class Data {
		public Menu MenuData;
	}

	[Serializable]
	public class Menu {
		/// <summary>
		/// A string table key.
		/// </summary>
		public string TitleName;
	}
}
