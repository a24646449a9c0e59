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

    private string _encoded;

    public HtmlTextItem(string text, bool bSanitizePlain = false)
    {
      _encoded = text ?? string.Empty;
      _sanitizePlain = bSanitizePlain;
      Plain = ToPlain(_encoded);
    }

    /// <summary>The text as written; setting another text marks the item edited.</summary>
    public string Encoded
    {
      get => _encoded;
      set
      {
        value ??= string.Empty;
        if (_encoded == value)
          return;
        _encoded = value;
        IsDirty = true;
      }
    }

    /// <summary>The text without its tags, its entities decoded (as the item was made, or as its editor last set it).</summary>
    public string Plain { get; set; }

    /// <summary>Whether the text was edited since it was loaded or last committed.</summary>
    public bool IsDirty { get; set; }

    /// <summary>The text as a pop-up stores it: a text without markup is wrapped in a normal paragraph; an empty text stays empty.</summary>
    public string EncodedWhenFormatted
    {
      get
      {
        if (string.IsNullOrEmpty(CleanPlain))
          return string.Empty;
        return CleanPlain == Encoded ? "<div><p><span>" + Encoded + "</span></p></div>" : Encoded;
      }
    }

    /// <summary>Replaces a field's (or an expression's) encoded name throughout the text; tells whether it occurred.</summary>
    public bool ReplaceFieldName(string oldName, string newName)
    {
      if (string.IsNullOrEmpty(oldName) || !_encoded.Contains(oldName))
        return false;
      Encoded = _encoded.Replace(oldName, newName ?? string.Empty);
      Plain = Plain?.Replace(oldName, newName ?? string.Empty);
      return true;
    }

    /// <summary>The plain text of the sanitized text (the plain text when the item does not sanitize).</summary>
    public string CleanPlain => _sanitizePlain ? ToPlain(PopupsSanitizerDisableJS.Sanitize(Encoded)) : Plain;

    internal static string ToPlain(string html)
    {
      if (string.IsNullOrEmpty(html))
        return string.Empty;
      var document = new HtmlDocument();
      document.LoadHtml(html);
      return HtmlEntity.DeEntitize(document.DocumentNode.InnerText);
    }
  }
}
