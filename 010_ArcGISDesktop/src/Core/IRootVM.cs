namespace ArcGIS.Desktop.Core
{
  /// <summary>
  /// Marks the view models that stand at the top of a catalog tree: the content root and the
  /// places under it (project, portal, computer, favorites). A reset leaves them loaded.
  /// </summary>
  internal interface IRootVM
  {
  }
}
