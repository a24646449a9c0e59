namespace ServiceContracts
{
  /// <summary>
  /// Passed with SetExternalPage; the values must match the native enum.
  /// </summary>
  internal enum PageUpdateHint : int
  {
    None = 0,
    Other = 1,
    Guides = 2,
    Margins = 3,
    Color = 4,
    /// <summary>The pages' thumbnails, as the presentation service reads its page hints.</summary>
    Thumbnail = (int)PresentationPageUpdateHints.Thumbnail,
  }
}
