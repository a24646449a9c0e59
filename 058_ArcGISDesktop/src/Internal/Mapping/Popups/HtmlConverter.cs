namespace ArcGIS.Desktop.Internal.Mapping.Popups
{
  /// <summary>Converts a pop-up's HTML text to the plain text it shows.</summary>
  internal static class HtmlConverter
  {
    /// <summary>The text without its tags, its entities decoded.</summary>
    public static string ConvertHtmlToPlainText(string html) => HtmlTextItem.ToPlain(html);
  }
}
