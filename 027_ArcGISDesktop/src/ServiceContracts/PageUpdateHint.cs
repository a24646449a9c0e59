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
  }
}
