using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Table;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// What the editing module offers other parts' sessions: an overlay drawn in a viewer, by viewer id.
  /// </summary>
  public interface IEditingExternal
  {
    Task<int> AddOverlayAsync(int viewerId, Geometry geom, CIMSymbolReference symbol);

    /// <summary>The manager of the table panes, which the editing module holds; null until it offers one.</summary>
    IInternalTableManager TableManager => null;
  }
}
