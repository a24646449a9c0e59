using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  /// <summary>
  /// One way of showing a map's contents (drawing order, data source, selection, ...): the
  /// contents tree of a map is built for one such view.
  /// </summary>
  public abstract class TOCView
  {
    protected TOCView(Map map)
    {
      Map = map;
    }

    /// <summary>The map whose contents the view shows.</summary>
    public Map Map { get; }
  }
}
