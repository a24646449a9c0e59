using System.Text.RegularExpressions;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Order keys for names that hold numbers: compared as plain strings, the keys put "Level 2"
	/// before "Level 10".
	/// </summary>
	public static class StringOrderExtensions
	{
		private static readonly Regex _digits = new Regex(@"\d+");

		/// <summary>The text with each run of digits padded with leading zeros to one width; null reads as empty.</summary>
		public static string GetAlphaNumericOrderToken(this string text)
		{
			return _digits.Replace(text ?? string.Empty, match => match.Value.PadLeft(20, '0'));
		}
	}
}
