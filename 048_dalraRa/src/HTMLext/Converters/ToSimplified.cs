/*
 * Converts a report XML document into a flat Report document written to memory. A name-to-caption
 * map is read first, from the msdata Caption attribute of xs:element declarations. Then each
 * ReportInfo child is copied as a plain element, and each data record under ReportData becomes an
 * Area of ReportItem elements carrying name, caption and value. The writer's output is stripped of
 * its first three bytes before being returned.
 */
using System.Xml.XPath;

namespace HTMLext.Converters;

public class ToSimplified
{
	private readonly XPathDocument xReport;
	private XPathNavigator main;
	private HtmlWriter writer;

	private readonly Dictionary<string, string> nameToCaption = new();
	const string url_xs = "http://www.w3.org/2001/XMLSchema";
	const string url_msdata = "urn:schemas-microsoft-com:xml-msdata";

	public static MemoryStream GetResult(XPathDocument xReport)
	{
		var c = new ToSimplified(xReport);
		return c.GetResult();
	}

	private ToSimplified(XPathDocument xReport)
	{
		this.xReport = xReport;
	}

	private MemoryStream GetResult()
	{
		main = xReport.CreateNavigator();
		SelectCaptions();
		var output = new MemoryStream();
		writer = HtmlWriter.Create(output);
		writer.WriteStartElement("Report");
		WriteReportInfo();
		WriteAreas();
		writer.WriteEndElement();
		writer.Flush();
		// Relies on the output starting with the 3-byte UTF-8 byte order mark, which the writer's
		// Encoding.UTF8 setting emits.
		return DeleteFirst3Bytes(output);
	}

	private void WriteAreas()
	{
		// Records are the children named like the second child of ReportData; if there are none,
		// no Areas element is written.
		var path = DataSpecific.GetPathNameToData(main);
		if (path == "")
		{
			return;
		}

		writer.WriteStartElement("Areas");
		var dataS = main.SelectSingleNode("Report/ReportData/ReportData")!.SelectChildren(path, "");
		while (dataS.MoveNext())
		{
			WriteArea(dataS.Current.Clone());
		}

		writer.WriteEndElement();
	}

	private void WriteArea(XPathNavigator data)
	{
		writer.WriteStartElement("Area");
		var child = data.SelectChildren(XPathNodeType.Element);
		while (child.MoveNext())
		{
			var node = child.Current;
			var name = node.Name;
			var value = node.Value;
			var caption = GetCaption(name);
			writer.WriteEmptyElement("ReportItem", "name", name, "caption", caption, "value", value);
		}

		writer.WriteEndElement();
	}

	private string GetCaption(string name)
	{
		var caption = "";
		// For an unknown name TryGetValue overwrites the empty default, so the result is null.
		nameToCaption.TryGetValue(name, out caption);
		return caption;
	}

	private void SelectCaptions()
	{
		var element = main.Clone().SelectDescendants("element", url_xs, false);
		while (element.MoveNext())
		{
			var elem = element.Current;
			var name = elem.GetAttribute("name", "");
			var caption = elem.GetAttribute("Caption", url_msdata);
			// A later declaration with the same name overwrites an earlier caption.
			nameToCaption[name] = caption;
		}
	}

	private void WriteReportInfo()
	{
		var info = main.SelectSingleNode("/Report/ReportInfo");
		if (info != null)
		{
			var elem = info.SelectChildren(XPathNodeType.Element);
			while (elem.MoveNext())
			{
				var node = elem.Current;
				var name = node.Name;
				var value = node.Value;
				writer.WritePlainElement(name, value);
			}
		}
	}

	public static MemoryStream DeleteFirst3Bytes(MemoryStream output)
	{
		// Rewinds before reading; the result is a new stream positioned at 0 that holds the
		// remaining bytes.
		output.Seek(0, SeekOrigin.Begin);
		var rdr = new BinaryReader(output, System.Text.Encoding.UTF8);
		rdr.ReadBytes(3);
		output = new MemoryStream(rdr.ReadBytes((int) output.Length - 3));
		return output;
	}
}
