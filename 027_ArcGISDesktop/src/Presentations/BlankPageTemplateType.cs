namespace ArcGIS.Desktop.Presentations
{
  /// <summary>
  /// Template used for a new blank page.
  /// </summary>
  public enum BlankPageTemplateType
  {
    Blank = 0,
    Title = 1,
    TitleAndParagraph = 2,
    /// <summary>No template: the new page is left as inserted (nothing marks it).</summary>
    None,
  }
}
