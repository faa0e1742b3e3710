using System.Globalization;

public static class StringTableExtensions {

	/// <summary>
	/// The game's string table text for this key, or the key itself when the table lacks it.
	/// </summary>
	public static string Localize(this string key) {
		return(IntoTheDead.GetInstance().strings.Get(key));
	}

	/// <summary>
	/// Groups the thousands: 1234 gives "1,234".
	/// </summary>
	public static string FormatInterger(this int value) {
		return(value.ToString("N0", CultureInfo.InvariantCulture));
	}
}
