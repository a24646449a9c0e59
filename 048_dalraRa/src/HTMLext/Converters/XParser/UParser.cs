/*
 * Static helpers over report-layout XML. They sum table and row heights for sections, and format
 * numbers using attributes on a layout node: rounding, decimals, thousands separators, percent or
 * dollar sign, and replacement text for negative or zero values. Other helpers pick a conditional
 * style name from data values and test element order. Optional attributes are read through
 * GetAttributeEx, which returns null when the attribute is absent.
 */
using dalraRa.ReportingCoreBase;
using HTMLext.Base;
using System;
using System.Xml.XPath;

namespace HTMLext.Converters.XParser;
public static class UParser
{
	/// <summary>
	/// Sums GetTableHeight over direct table children only; other elements such as hr add nothing.
	/// </summary>
	public static float GetSectionHeight(XPathNavigator section)
	{
		if (section == null) return 0;
		var result = 0.0f;
		XPathNodeIterator it = section.SelectChildren("table", "");
		while (it.MoveNext())
		{
			XPathNavigator table = it.Current.Clone();
			result += GetTableHeight(table);
		}
		return result;
	}

	// =================================================================================
	//  Get table height
	// =================================================================================
	public static float GetTableHeightSpaces(XPathNavigator table)
	{
		return Navigator.GetAttrFloat(table, "spaceBefore") + Navigator.GetAttrFloat(table, "spaceAfter");
	}

	/// <summary>
	/// Each row adds both height and min-height, so a row with height 10 and min-height 4 adds 14.
	/// </summary>
	public static float GetTableHeightNetto(XPathNavigator table)
	{
		if (table == null) return 0;
		float result = 0;
		var it = table.SelectChildren("tr", "");
		while (it.MoveNext())
		{
			XPathNavigator tr = it.Current;
			result += Navigator.GetAttrFloat(tr, "height");
			result += Navigator.GetAttrFloat(tr, "min-height");
		}
		return result;
	}

	public static float GetTableHeight(XPathNavigator table)
	{
		if (table == null) return 0;
		return GetTableHeightSpaces(table) + GetTableHeightNetto(table);
	}

	/// <summary>
	/// Adds the spaces plus the height of the first num rows, ignoring min-height. A num of 0 or
	/// less still counts the first row, because the limit is checked after adding.
	/// </summary>
	public static float GetTableHeight(XPathNavigator table, int num)
	{
		if (table == null) return 0;
		float result = Navigator.GetAttrFloat(table, "spaceBefore") + Navigator.GetAttrFloat(table, "spaceAfter");
		var it = table.SelectChildren("tr", "");
		var numCounter = 0;
		while (it.MoveNext())
		{
			XPathNavigator tr = it.Current;
			result += Navigator.GetAttrFloat(tr, "height");
			if (++numCounter >= num) { break; }
		}
		return result;
	}

	// =================================================================================
	//  Number
	// =================================================================================
	public static bool IsNumber(string pattern)
	{
		var pointsCounter = 0;
		foreach (var s in pattern)
		{
			if (!char.IsNumber(s) && s != '.') return false;
			if (s == '.') pointsCounter++;
		}

		return pointsCounter < 2;
	}

	public static string FormatNumber(double number, XPathNavigator nav)
	{
		// This sentinel skips every formatting attribute.
		if (number == -2147483648.0) return "-";
		// value==default==-2147483648
		try
		{
			// A. Округление
			var roundStr = nav.GetAttribute("round", "").ToLower();
			// Rounding applies only for "lower" or "upper", in any letter case; any other value
			// leaves the number unrounded. An exception anywhere in formatting is returned as its
			// message text.
			switch (roundStr)
			{
				case "lower":
					number = Math.Floor(number);
					break;
				case "upper":
					number = Math.Ceiling(number);
					break;
			}

			int decimals = Navigator.GetAttrInt(nav, "decimals", 0);
			var symbol = nav.GetAttribute("symbol", "");
			string thousands = nav.GetAttribute("thousands", "");

			// value<0? lessThanZero : equalToZero
			string lessThanZero = nav.GetAttributeEx("lessThanZero");
			string equalToZero = nav.GetAttributeEx("equalToZero");
			// These replacement texts are tested after rounding but before formatting. An
			// attribute that is present but empty still returns its empty text.
			if (lessThanZero != null && number < 0.0)
				return lessThanZero;
			if (equalToZero != null && number == 0.0)
				return equalToZero;

			// +++++++++++++++++++ ОБОБЩЕННЫЙ БЛОК +++++++++++++++++++++
			var postfix = "###,##0";
			if (thousands.Length != 0 && thousands == "false")
			{
				postfix = "#0";
			}
			if (decimals > 0)
			{
				postfix += ".";
				for (var i = 0; i < decimals; i++)
					postfix += "0";
			}
			// With decimals 2 and thousands unset the pattern is "###,##0.00;-###,##0.00", so
			// 1234.5 gives "1,234.50" and -3 gives "-3.00", using the current culture's
			// separators.
			postfix = postfix + ";-" + postfix;
			var result = number.ToString(postfix);

			// +++++++++++++++++++ ОБОБЩЕННЫЙ БЛОК +++++++++++++++++++++
			if (symbol == "percent") return result + "%";
			if (symbol == "currency") return "$" + result;
			return result;
		}
		catch (Exception ex) { return ex.Message; }
	}

	/// <summary>
	/// The exits come in this order: empty input, t="text", missing decimals when
	/// absentDecimalsIsString is set, then truncation to an integer when neither decimals nor
	/// thousands is set, so "12.7" returns "12". Non-numeric text such as "1e5" is returned
	/// unchanged on that path. Otherwise the string is parsed and passed to the attribute-driven
	/// formatter.
	/// </summary>
	public static string FormatNumber(string number, XPathNavigator nav, bool absentDecimalsIsString)
	{
		var strNumber = number;
		if (strNumber == "") return strNumber;
		if (nav.GetAttribute("t", "") == "text") return number;
		if (absentDecimalsIsString && nav.GetAttribute("decimals", "").Length == 0) return strNumber;

		if (nav.GetAttribute("decimals", "").Length == 0 && nav.GetAttribute("thousands", "").Length == 0)
		{
			if (!IsNumber(strNumber) || !Double.TryParse(strNumber, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.NumberFormatInfo.InvariantInfo, out double parsed)) return strNumber;
			return ((long)parsed).ToString();
		}

		Utilities.TryParse(strNumber, out double value);
		return FormatNumber(value, nav);
	}

	/// <summary>
	/// The style name encodes the sign of the first field and then the second as L, E or G. For
	/// example, first -5 and second 3 gives "styleLG", and a missing or zero second value counts as
	/// E, so first 0 alone gives "styleEE". A missing first value returns an empty string.
	/// </summary>
	public static string GetStyleString(XPathNavigator data, XPathNavigator td)
	{
		var firstValue = UtilitiesX.GetData(data, td.GetAttribute("conditionField", ""));
		if (firstValue == null) return "";

		var secondValue = UtilitiesX.GetData(data, td.GetAttribute("conditionField2", ""));
		string styleName;
		if (secondValue == null || secondValue.Value == 0.0)
			styleName = (firstValue < 0.0) ? "styleLE" : (firstValue == 0.0 ? "styleEE" : "styleGE");
		else if (secondValue.Value < 0.0)
			styleName = (firstValue < 0.0) ? "styleLL" : (firstValue == 0.0 ? "styleEL" : "styleGL");
		else
			styleName = (firstValue < 0.0) ? "styleLG" : (firstValue == 0.0 ? "styleEG" : "styleGG");
		return td.GetAttribute(styleName, "");
	}

	public static bool IsHrTableInFooter(XPathNavigator section)
	{
		if (section == null) return false;

		// footer/section[hr+table]
		var it = section.Clone().SelectChildren(XPathNodeType.Element);
		// True only when the first element child is hr and the second is table.
		if (it.MoveNext() && it.Current.Name == "hr")
			if (it.MoveNext() && it.Current.Name == "table")
				return true;

		return false;
	}

	public static bool NextSiblingIs(XPathNavigator node, string tagName)
	{
		var temp = node.Clone();
		return temp.MoveToNext(XPathNodeType.Element) && temp.Name == tagName;
	}

	public static int GetRowCount(XPathNavigator table)
	{
		return table.Clone().SelectChildren("tr", "").Count;
	}
}
