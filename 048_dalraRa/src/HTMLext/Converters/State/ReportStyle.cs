/*
 * Loads named report styles from a ReportStyles.xml file and serves their name/value settings.
 * ReportStyles parses the file into ReportStyle objects on the first GetStyle call, or at once
 * when Initialize is given a folder. Each ReportStyle maps the Name and Value of its child items.
 * The file is looked for next to the assembly, or in the Initialize folder when one is set, and
 * then through a registry setting.
 */
using HTMLext.Converters.Excel;
using Microsoft.Win32;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;

namespace HTMLext.Converters.State;

public class ReportStyle
{
	private readonly Dictionary<string, string> name2Value = new Dictionary<string, string>();

	public ReportStyle(ExcelNode child)
	{
		foreach (var item in child)
		{
			var name = item["Name"];
			var value = item["Value"];
			// A later item with the same Name overwrites the earlier value.
			name2Value[name] = value;
		}
	}

	public string GetStyleString(string name)
	{
		return !name2Value.ContainsKey(name) ? "" : name2Value[name];
	}
}

public static class ReportStyles
{
	private static bool initialized;

	private static readonly Dictionary<string, ReportStyle> Styles = new Dictionary<string, ReportStyle>();

	public static bool WebServiceWorks = false;

	public static string WebServiceReportStyles = "";

	internal static string ReportStylesFile
	{
		get
		{
			// The Initialize folder replaces the assembly folder when set. The registry is read
			// only if the chosen file does not exist, and an empty registry value throws with the
			// full key path.
			string stylesFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "ReportStyles.xml");

			if (WebServiceReportStyles.Length > 0)
				stylesFile = Path.Combine(WebServiceReportStyles, "ReportStyles.xml");
			if (!File.Exists(stylesFile))
			{
				var currentDatasetID = (string)Registry.CurrentUser.OpenSubKey("SOFTWARE\\ESRI\\BusinessAnalyst\\GlobalProperties", false).GetValue("Default Dataset ID");
				const string subKey = "SOFTWARE\\ESRI\\BusinessAnalyst\\Datasets\\";
				stylesFile = (Registry.CurrentUser.OpenSubKey(subKey + currentDatasetID, false).GetValue("ReportStylesFile") as string);
				if (string.IsNullOrEmpty(stylesFile))
					throw new System.Exception("The registry value is not set: " + "SOFTWARE\\ESRI\\BusinessAnalyst\\Datasets\\" + currentDatasetID + "\\ReportStylesFile");

			}
			return stylesFile;
		}
	}

	public static ReportStyle GetStyle(string name)
	{
		if (!initialized) initialize();
		if (Styles.ContainsKey(name)) return Styles[name];
		// Unknown names fall back to the "Screen" style, which must exist in the file or the
		// indexer throws KeyNotFoundException.
		return Styles["Screen"];
	}

	public static void Initialize(string path)
	{
		WebServiceWorks = true;
		WebServiceReportStyles = path;
		initialize();
	}

	private static void initialize()
	{
		var reportStyles = ReportStylesFile;
		if (!File.Exists(reportStyles)) throw new FileNotFoundException("Report styles file is not found: " + reportStyles);
		using var reader = XmlReader.Create(reportStyles);
		var excelNode = new ExcelNode(reader);
		// Only the first child of the parsed root is walked, and only its ReportStyle children are
		// kept, keyed by their Name attribute.
		var reportStyleNodes = excelNode[0];
		foreach (var child in reportStyleNodes)
		{
			if (child.Name != "ReportStyle") continue;

			var style = new ReportStyle(child);
			Styles[child["Name"]] = style;
		}
		// initialized is set only after a complete load, so a load that threw is attempted again
		// on the next GetStyle call.
		initialized = true;
	}
}
