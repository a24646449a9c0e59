/*
 * Helpers for report formatting: numeric parsing forwarded to the core library, escaping of two
 * characters as XML numeric entities, and parsing of semicolon-separated width lists with
 * invariant culture.
 */
using System.Globalization;

namespace HTMLext.Converters;

public static class Utilities
{
	public static bool TryParse(string s, out double result) => dalraRa.ReportingCoreBase.Utilities.TryParse(s, out result);

	public static bool TryParse(string s, out float result) => dalraRa.ReportingCoreBase.Utilities.TryParse(s, out result);

	public static string TextToXml(string result)
	{
		result = result.Replace("\u00A0", "&#160;"); // non-break space
		result = result.Replace(@"©", "&#169;");
		return result;
	}

	public static float GetTotalWidth(string widths)
	{
		// Every item must parse, so an empty string or a trailing ';' makes float.Parse throw.
		var ws = widths.Split(';');
		var width = 0f;
		for (var i = 0; i < ws.Length; i++)
		{
			width += float.Parse(ws[i], NumberFormatInfo.InvariantInfo);
		}

		return width;
	}

	public static float[] GetWidths(int columns, string widths)
	{
		var ws = widths.Split(';');
		// Reads at most columns items: extra widths are ignored, and fewer widths leave a shorter
		// array.
		var len = Math.Min(ws.Length, columns);
		var ww = new float[len];
		for (var i = 0; i < len; i++)
		{
			ww[i] = float.Parse(ws[i], NumberFormatInfo.InvariantInfo);
		}

		return ww;
	}

	public static float[] GetWidths(string widths)
	{
		var width = widths;
		var ws = width.Split(';');
		var length = ws.Length;
		var ww = new float[length];
		for (var i = 0; i < ws.Length; i++)
		{
			ww[i] = float.Parse(ws[i], NumberFormatInfo.InvariantInfo);
		}

		return ww;
	}

	public static float[] GetRelativeWidths(int columns, string widths)
	{
		var ws = widths.Split(';');
		var len = ws.Length;
		var ww = new float[columns];
		// A single column always gets 100 whatever the widths say. Otherwise missing entries
		// repeat the last width, so "30;70" with 4 columns gives 30, 70, 70, 70.
		if (columns == 1)
		{
			ww[0] = 100;
			return ww;
		}

		for (var i = 0; i < columns; i++)
		{
			ww[i] = i < len
				? float.Parse(ws[i], NumberFormatInfo.InvariantInfo)
				: float.Parse(ws[len - 1], NumberFormatInfo.InvariantInfo);
		}

		return ww;
	}

	public static string ReportFormat { get; set; }
}
