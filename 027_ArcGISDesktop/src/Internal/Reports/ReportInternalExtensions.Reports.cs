using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Reports
{
  public static partial class ReportInternalExtensions
  {
    /// <summary>Whether a report can take the member as its data source: a member with a table of attributes (a feature layer or a standalone table).</summary>
    public static bool IsReportSource(this MapMember mapMember) => mapMember is IDisplayTable;

    /// <summary>The text written as an XML attribute value (the dynamic text tags hold an Arcade expression so).</summary>
    public static string EncodeXml(this string text) => text == null ? null : System.Security.SecurityElement.Escape(text);

    /// <summary>An XML attribute value read back as the text it holds (the five entities EncodeXml writes).</summary>
    public static string DecodeXml(this string text) =>
      text?.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");

    /// <summary>A length in one page unit given in another (the value as it is where either unit is missing).</summary>
    public static double Convert(this double value, ArcGIS.Core.Geometry.LinearUnit fromUnit, ArcGIS.Core.Geometry.LinearUnit toUnit) =>
      fromUnit == null || toUnit == null ? value : fromUnit.ConvertTo(value, toUnit);

    /// <summary>A length in a page's unit given in a paper size's unit (the paper sizes keep their units in the CIM's form).</summary>
    public static double Convert(this double value, ArcGIS.Core.Geometry.LinearUnit fromUnit, LinearUnit toUnit) =>
      value.Convert(fromUnit, toUnit?.ToCoreUnit() as ArcGIS.Core.Geometry.LinearUnit);
  }
}
