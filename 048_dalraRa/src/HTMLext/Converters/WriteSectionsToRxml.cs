/*
 * Turns a report set holding data.xml and report.xml into one Report XML document, returned as
 * bytes. GetResult first fills three lookups keyed by field name: captions from the data schema,
 * and row and table labels from report.xml. Only then does AddSxml build the Areas output from
 * those lookups, so the Select calls must stay ahead of it. Each instance serves a single
 * conversion and is reached only through the static GetResult.
 */
using System;
using System.Collections.Generic;
using HTMLext.Base;
using HTMLext.Converters.Base;
using HTMLext.Converters.Excel;

namespace HTMLext.Converters
{
  /// <summary>
  /// Converts set from reporting format to report rxml
  /// </summary>
  public class WriteSectionsToRxml
  {
    /// <summary>
    /// The outer document created by CreateUtf8, serialized in full at the end of GetResult.
    /// </summary>
    private readonly ExcelNode rXmlTotal;
    /// <summary>
    /// The Report element inside rXmlTotal; every output node is added under it.
    /// </summary>
    private readonly ExcelNode rXml;
    private readonly DictionaryFileByte set;
    private ExcelNode dataXml;
    private ExcelNode reportXml;
    /// <summary>
    /// Serves both as the element name searched for in report.xml and as an attribute name on each
    /// ReportItem; Sid2 likewise names the row attribute.
    /// </summary>
    private const string Sid1 = "table";
    private const string Sid2 = "row";
    /// <summary>
    /// These three maps go from field name to caption, row label and table label; a repeated field
    /// name keeps the last value written.
    /// </summary>
    private readonly Dictionary<string, string> nameToCaption = new Dictionary<string, string>();
    private readonly Dictionary<string, string> nameToRow = new Dictionary<string, string>();
    private readonly Dictionary<string, string> nameToFirst = new Dictionary<string, string>();

    private WriteSectionsToRxml(DictionaryFileByte set)
    {
      this.set = set;
      rXmlTotal = ExcelNode.CreateUtf8("Report");
      rXml = rXmlTotal.SelectChild("Report");
    }

    public static byte[] GetResult(DictionaryFileByte set)
    {
      WriteSectionsToRxml r = new WriteSectionsToRxml(set);
      return r.GetResult();
    }

    private byte[] GetResult()
    {
      // Both parts must be present in the set, and the entry at index 0 of each parsed document is
      // kept.
      dataXml = ExcelPatterns.CreateNodeFromBytes(set.GetBytes("data.xml"));
      reportXml = ExcelPatterns.CreateNodeFromBytes(set.GetBytes("report.xml"));
      SelectCaptions();
      SelectRows();
      SelectFirst();
      AddSxml();
      return UStrings.GetBytes(rXmlTotal.ToFullXmlString());
    }

    private void AddStaticStrings()
    {
      var tables = reportXml.SelectNodesBySimpleName(Sid1);
      var staticStrings = new ExcelNode("staticStrings");
      for (var ii = 0; ii < tables.Count; ++ii)
      {
        var position = tables[ii];
        var texts = position.SelectAllTextNodes();
        for (var idx = 0; idx < texts.Count; ++idx)
        {
          var text = texts[idx];
          var str = new ExcelNode("string");
          str["name"] = string.Format("{0}_{1}", ii, idx);
          str["value"] = text.Text;
          staticStrings.AddChild(str);
        }
      }
      rXml.AddChild(staticStrings);
    }

    private void AddSxml()
    {
      var info = dataXml.SelectChild("ReportInfo");
      var dataPath = "";
      if (info != null)
      {
        // Lowercasing makes the match against table names below ignore case.
        dataPath = info.SelectChild("DataPath").Text.ToLower();
        // Moves ReportInfo from the data into the output: it is removed from dataXml, then added
        // under Report ahead of Areas.
        dataXml.RemoveChild("ReportInfo");
        rXml.AddChild(info);
      }
      // Create areas node
      var areasNode = new ExcelNode("Areas");
      rXml.AddChild(areasNode);
      // Fill areas node
      var reportData = dataXml.SelectChild("ReportData");
      var reportDatas = reportData.SelectChild("ReportData");
      foreach (var reportItems in reportDatas)
      {
        var tableName = reportItems.Name.ToLower();
        // Only the table matching DataPath becomes an Area; for example, DataPath Orders matches
        // an element named ORDERS, and other children of ReportData are skipped.
        if (tableName != dataPath)
          continue;
        // Create Area
        var areaNode = new ExcelNode("Area");
        areasNode.AddChild(areaNode);
        // Fill Area
        foreach (var item in reportItems)
        {
          var reportItem = new ExcelNode("ReportItem");
          areaNode.AddChild(reportItem);
          var fieldName = item.Name;
          string caption;
          var captionDefined = nameToCaption.TryGetValue(fieldName, out caption);
          string row;
          var rowDefined = nameToRow.TryGetValue(fieldName, out row);
          string first;
          var firstDefined = nameToFirst.TryGetValue(fieldName, out first);
          
          reportItem["name"] = fieldName;
          // A field absent from the schema gets an empty caption, whereas the table and row
          // attributes are simply left off when unknown.
          reportItem["caption"] = captionDefined ? caption : "";
          if (firstDefined)
            reportItem[Sid1] = first;
          if (rowDefined)
            reportItem[Sid2] = row;
          reportItem["value"] = item.Text;
        }
      }

    }
    #region Get info

    private void SelectCaptions()
    {
      var reportData = dataXml.SelectChild("ReportData");
      var reportDataNodes = reportData.SelectChild("ReportData");
      // Captions come from the inline schema's xs:element entries, keyed by their name attribute
      // and read from msdata:Caption.
      var xmlSchema = reportDataNodes.SelectChild("xs:schema");
      var xmlSequence = xmlSchema.SelectBySimpleName("xs:sequence");
      var xmlElements = xmlSequence.SelectNodesBySimpleName("xs:element");
      foreach (var element in xmlElements)
      {
        var name = element["name"];
        var caption = element["msdata:Caption"];
        nameToCaption[name] = caption;
      }
    }

    private void SelectRows()
    {
      var tables = reportXml.SelectNodesBySimpleName(Sid1);
      foreach (var table in tables)
      {
        foreach (var posTop in table)
        {
          var texts = posTop.SelectAllTextNodes();
          // A child with no text, or whose first text is empty, labels no fields and is skipped.
          if (texts.Count == 0)
            continue;
          var pattern = GetBrief(texts[0].Text);
          if (pattern.Length == 0)
            continue;
          // Every d node under this child maps its f attribute to the child's first text. For
          // example, a child whose first text is Sales and that holds a d with f Amount gives
          // nameToRow["Amount"] = "Sales".
          var items = posTop.SelectNodesBySimpleName("d");
          foreach (var item in items)
          {
            var value = item["f"];
            nameToRow[value] = pattern;
          }
        }
      }
    }

    /// <summary>
    /// This follows the same walk as SelectRows but per table: every d in a table maps its f to the
    /// label from the table's text node, and tables without one are skipped.
    /// </summary>
    private void SelectFirst()
    {
      var tables = reportXml.SelectNodesBySimpleName(Sid1);
      foreach (var table in tables)
      {
        var textNode = table.SelectTextNode();
        if (textNode == null)
          continue;
        var pattern = GetBrief(textNode.Name);
        var items = table.SelectNodesBySimpleName("d");
        foreach (var item in items)
        {
          var value = item["f"];
          nameToFirst[value] = pattern;
        }
      }
    }

    private static string GetBrief(string pattern)
    {
      return pattern;
    }
    #endregion
  }
}
