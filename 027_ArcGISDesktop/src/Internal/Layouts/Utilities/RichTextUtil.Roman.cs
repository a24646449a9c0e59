namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
	internal partial class RichTextUtil
	{
		private static readonly int[] _romanValues = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
		private static readonly string[] _romanSymbols = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

		/// <summary>
		/// A list marker in roman numerals with the '.' suffix of the other markers (counter 4 gives
		/// "IV." or "iv."). Roman numerals run from 1 to 3999; a counter outside them is written in
		/// decimal digits.
		/// </summary>
		private static string ConvertNumberToRomanString(int number, bool uppercase)
		{
			if (number < 1 || number > 3999)
				return ConvertNumberToString(number, false, "0123456789");

			var builder = new System.Text.StringBuilder();
			for (int i = 0; i < _romanValues.Length; i++)
			{
				while (number >= _romanValues[i])
				{
					builder.Append(_romanSymbols[i]);
					number -= _romanValues[i];
				}
			}
			builder.Append('.');
			var result = builder.ToString();
			return uppercase ? result : result.ToLowerInvariant();
		}
	}
}
