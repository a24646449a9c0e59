namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>
  /// duplicated in Framework :-( For PresentationPageViewModel.
  /// </summary>
  internal enum PresentationPageType
  {
    /// <summary>
    /// Map is 0, so it is the default value of this enum. Another copy of this enum exists
    /// elsewhere, and its numbers must stay the same as these.
    /// </summary>
    Map = 0,
    Blank = 1,
    Image = 2,
    Video = 3
  }
}
