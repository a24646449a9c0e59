namespace ArcGIS.Desktop.Layouts
{
  /// <summary>
  /// Create a new TextProperties object and specify attributes to the underlying text
  /// </summary>
  public class TextProperties
  {
    /// <summary>
    /// Create a new TextProperties object and specify attributes to the underlying text.
    /// </summary>
    /// <param name="text"></param>
    /// <param name="font"></param>
    /// <param name="fontSize"></param>
    /// <param name="fontStyle"></param>
    public TextProperties(string text, string font, double fontSize, string fontStyle)
    {
      // Values are stored exactly as given, with no validation, and every property can still be
      // changed later.
      Text = text;
      Font = font;
      FontSize = fontSize;
      FontStyle = fontStyle;
    }
    public string Text { get; set; }
    public string Font { get; set; }
    public double FontSize { get; set; }
    public string FontStyle { get; set; }
  }
}
