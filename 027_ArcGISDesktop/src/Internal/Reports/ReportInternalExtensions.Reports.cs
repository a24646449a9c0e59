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
  }
}
