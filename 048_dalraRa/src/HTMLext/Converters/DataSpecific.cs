/*
 * Returns the name of the second child element of Report/ReportData/ReportData, or empty when
 * there are fewer than two.
 */
using System.Xml.XPath;

namespace HTMLext.Converters;

public class DataSpecific
{
	public static string GetPathNameToData(XPathNavigator main)
	{
		var child = main.SelectSingleNode("Report/ReportData/ReportData")!.SelectChildren(XPathNodeType.Element);
		if (child.Count < 2)
		{
			return "";
		}

		child.MoveNext();
		child.MoveNext();
		return child.Current!.Name;
	}
}
