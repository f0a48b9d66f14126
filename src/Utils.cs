using System.Globalization;

/// <summary>
/// Text formats of the leaderboard rows.
/// </summary>
public static class Utils
{
	/// <summary>
	/// A name longer than maxLength is cut and ends with "...", e.g. ("Alexander Hamilton", 12)
	/// gives "Alexander...".
	/// </summary>
	public static string NameToFormat(string name, int maxLength)
	{
		if (string.IsNullOrEmpty(name))
			return string.Empty;
		name = name.Trim();
		if (name.Length <= maxLength)
			return name;
		return name.Substring(0, System.Math.Max(0, maxLength - 3)).TrimEnd() + "...";
	}

	/// <summary>
	/// Groups thousands with commas, e.g. 1234567 gives "1,234,567".
	/// </summary>
	public static string PointToFormat(long point)
	{
		return point.ToString("N0", CultureInfo.InvariantCulture);
	}
}
