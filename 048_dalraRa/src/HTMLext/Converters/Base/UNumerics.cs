using System.Globalization;

namespace HTMLext.Converters.Base;

/// <summary>
/// Number parsing of template attributes, which are written with the invariant culture.
/// </summary>
public static class UNumerics
{
	/// <summary>
	/// Parses a number such as "12.5"; throws FormatException on other text.
	/// </summary>
	public static float parseFloat(string text)
	{
		return float.Parse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Parses a whole number such as "-3"; throws FormatException on other text.
	/// </summary>
	public static int parseInt(string text)
	{
		return int.Parse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
	}
}
