using HtmlAgilityPack;
using ArcGIS.Desktop.Internal.Mapping.Popups.Html.HtmlSanitizer;

namespace ArcGIS.Desktop.Internal.Mapping.Popups
{
  /// <summary>
  /// A pop-up text as its author wrote it (HTML with encoded fields) and as plain text; the clean plain text is the plain
  /// text of the sanitized HTML (scripts dropped) when the item is made to sanitize it.
  /// </summary>
  public class HtmlTextItem
  {
    private readonly bool _sanitizePlain;

    public HtmlTextItem(string text, bool bSanitizePlain = false)
    {
      Encoded = text ?? string.Empty;
      _sanitizePlain = bSanitizePlain;
    }

    /// <summary>The text as written.</summary>
    public string Encoded { get; }

    /// <summary>The text without its tags, its entities decoded.</summary>
    public string Plain => ToPlain(Encoded);

    /// <summary>The plain text of the sanitized text (the plain text when the item does not sanitize).</summary>
    public string CleanPlain => _sanitizePlain ? ToPlain(PopupsSanitizerDisableJS.Sanitize(Encoded)) : Plain;

    private static string ToPlain(string html)
    {
      if (string.IsNullOrEmpty(html))
        return string.Empty;
      var document = new HtmlDocument();
      document.LoadHtml(html);
      return HtmlEntity.DeEntitize(document.DocumentNode.InnerText);
    }
  }
}
