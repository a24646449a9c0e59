namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>Which rows of its source an attachment frame shows: all, the first or last few, or the one at an index.</summary>
  internal enum AttachmentFilterType
  {
    None,
    FirstRows,
    LastRows,
    Index
  }
}
