namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// The options panel of a picture element: the general options, and for its crop items the
  /// commit of a crop value by its property path.
  /// </summary>
  internal class PicturePanelVM : GeneralPanelVM
  {
    /// <summary>Writes the value at the path on the selected pictures and commits them as one operation.</summary>
    internal void Commit<T>(string propertyName, T value, string description)
    {
      WriteValue(propertyName, value);
      _ = CommitAsync(description);
    }
  }
}
