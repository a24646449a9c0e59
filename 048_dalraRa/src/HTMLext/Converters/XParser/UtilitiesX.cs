/*
 * Helpers that read report XML. They look up a data field's number by XPath, collect report text
 * variables into a dictionary, and copy an element's attributes into ExcelNode objects; for simple
 * nodes the first text child is copied too. XPathNavigatorExtensions adds an attribute read that
 * returns null when the attribute is absent.
 */
using dalraRa.ReportingCoreBase;
using HTMLext.Converters.Excel;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;

namespace HTMLext.Converters.XParser;

public static class UtilitiesX
{
	/// <summary>
	/// Returns true when XmlConvert.VerifyName throws, which happens for an empty string or a path
	/// such as "a/b", since '/' is not allowed in an XML name.
	/// </summary>
	public static bool InvalidAttName(string field)
	{
		try
		{
			XmlConvert.VerifyName(field);
			return false;
		}
		catch
		{
			return true;
		}
	}

	public static double? GetData(XPathNavigator data, string field)
	{
		if (data == null) return null;
		XPathNavigator dataChild;
		// Returns null when data is null, the field is not a plain XML name, no node matches, or
		// the node's text does not parse; otherwise it returns the parsed value.
		return InvalidAttName(field) || (dataChild = data.SelectSingleNode(field)) == null ? null : Utilities.TryParse(dataChild.Value, out double result) ? new double?(result) : null;
	}

	// =========================================================================
	// Добавляет текстовые переменные
	// =========================================================================
	public static void AddReportVariables(Dictionary<string, string> textObjects, XPathNavigator main)
	{
		// All three locations feed the same dictionary, so a name repeated across them, or already
		// present, makes Dictionary.Add throw ArgumentException.
		AddReportVariables(textObjects, main, "/Report/ReportInfo/TextObject");
		AddReportVariables(textObjects, main, "/Report/ReportInfo/TextObjects/TextObject");
		AddReportVariables(textObjects, main, "/Report/ReportInfo/ReportVariables/ReportVariable");
	}

	// =========================================================================
	// В целях забодиться о блоке описания переменных формата .rpt прошу добавить обобщенную поддержку
	// приема значений из /Report/ReportInfo/TextObjects/TextObject or /Report/ReportInfo/ReportVariables
	// COMMON PART =============================================================
	// =========================================================================
	public static void AddReportVariables(Dictionary<string, string> textObjects, XPathNavigator main, string path)
	{
		var nodes = main.Select(path);
		while (nodes.MoveNext())
		{
			var temp = nodes.Current;
			var variableName = temp.GetAttribute("name", "");
			var variableText = temp.GetAttribute("text", "");
			textObjects.Add(variableName, variableText);
		}
	}

	public static ExcelNode GetExcelNode(XPathNavigator node)
	{
		// The result is named "hr" whatever the element's own name is, unlike CreateNode, which
		// uses LocalName.
		ExcelNode result = new ExcelNode("hr");

		if (!node.MoveToFirstAttribute())
			return result;
		do
		{
			result[node.LocalName] = node.Value;
		}
		while (node.MoveToNextAttribute());
		// Moving to the parent returns the caller's navigator to its element; with no attributes
		// it never moved.
		node.MoveToParent();

		return result;
	}

	public static ExcelNode CreateNode(XPathNavigator nav)
	{
		ExcelNode node = new ExcelNode(nav.LocalName);

		if (!nav.MoveToFirstAttribute())
			return node;
		do
		{
			node[nav.LocalName] = nav.Value;
		}
		while (nav.MoveToNextAttribute());
		nav.MoveToParent();
		return node;
	}

	public static ExcelNode CreateSimpleNode(XPathNavigator nav)
	{
		var node = CreateNode(nav);
		// Only the first direct text child is used for the child ExcelNode.
		var it = nav.Clone().SelectChildren(XPathNodeType.Text);
		if (it.MoveNext())
			node.AddChild(new ExcelNode(it.Current.Value, node));
		return node;
	}
}
internal static class XPathNavigatorExtensions
{
	/// <summary>
	/// Reads the attribute and moves back to the element, so the navigator ends where it started. A
	/// missing attribute returns null without moving.
	/// </summary>
	public static string GetAttributeEx(this XPathNavigator navigator, string name)
	{
		if (!navigator.MoveToAttribute(name, string.Empty))
			return null;
		string result = navigator.Value;
		navigator.MoveToParent();
		return result;
	}
}
