/*
 * Base class for report-specific text lookup. Create picks a subclass by template name. Get maps a
 * named field through lex, or, when the field is empty, returns the next Result entry in sequence.
 */
using System.Collections.Generic;
using System.Xml.XPath;

namespace HTMLext.Converters.ReportSpecific;

public abstract class AnyReport
{
	private const string CustGeoSumm = "CustGeoSumm";

	private int curr = -1;

	protected string DefaultPathTo = "/Report/ReportData/ReportData/";

	protected string[] Result = new string[0];

	protected Dictionary<string, string> lex = new Dictionary<string, string>();

	public abstract bool IsValidTag(string tag);

	public static AnyReport Create(string ReportTemplate, XPathNavigator main)
	{
		return ReportTemplate == CustGeoSumm ? new CustomerGeographicSummary(main) : null;
	}

	public string Get(string field) // def=""
	{
		if (field.Length > 0)
		{
			return !lex.ContainsKey(field) ? field : lex[field];
		}
		else
		{
			// curr starts at -1, so the first empty-field call returns Result[0]. Past the end it
			// returns a placeholder that names the index.
			if (++curr >= Result.Length) return "Undefined String - " + curr.ToString();
			return Result[curr];
		}
	}

	protected void Replace(int i, string oldValue, string newValue)
	{
		Result[i] = Result[i].Replace(oldValue, newValue);
	}
}
