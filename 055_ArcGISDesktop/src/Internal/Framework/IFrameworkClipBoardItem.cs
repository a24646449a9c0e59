namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>An item on the application's clipboard or dragged within it: its catalog path (whose extension drop handlers match).</summary>
  public interface IFrameworkClipBoardItem
  {
    string CatalogPath { get; }
  }
}
