using System.Text;

namespace HTMLext.Converters.Base;

/// <summary>
/// String helpers of the converters.
/// </summary>
public static class UStrings
{
	/// <summary>
	/// The UTF-8 bytes of a text, without a byte order mark.
	/// </summary>
	public static byte[] GetBytes(string text)
	{
		return Encoding.UTF8.GetBytes(text ?? "");
	}

	/// <summary>
	/// Whether the list holds the value, compared ordinally.
	/// </summary>
	public static bool Contains(string[] values, string value)
	{
		return values != null && Array.IndexOf(values, value) >= 0;
	}
}
