using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The base of the panes that work on a map without showing it (model builder, reviewer rules,
  /// video and aviation panes, ...): the pane is given the path of its map, and the contents pane
  /// shows the contents of the map view of an open map pane of that map while the pane is active.
  /// </summary>
  public abstract class TOCActiveMapViewProviderPane : ViewStatePane, IContentsProvider
  {
    protected TOCActiveMapViewProviderPane(CIMView cimView)
      : base(cimView)
    {
    }

    /// <summary>The path of the pane's map (null until it is set).</summary>
    public string MapURI { get; private set; }

    /// <summary>The view of an open map pane that shows the pane's map (null when none does).</summary>
    public MapView MapView =>
      string.IsNullOrEmpty(MapURI) ? null : FrameworkApplication.Panes?.OfType<IMapPane>().Select(pane => pane.MapView).FirstOrDefault(view => view?.Map?.URI == MapURI);

    /// <summary>The pane works on the map of the path from now on.</summary>
    public Task SetMapURI(string mapURI)
    {
      MapURI = mapURI;
      NotifyPropertyChanged(nameof(MapView));
      NotifyPropertyChanged(nameof(Contents));
      NotifyPropertyChanged(nameof(ContentsReady));
      return Task.CompletedTask;
    }

    /// <summary>The contents of the map view of the pane's map.</summary>
    public virtual Contents Contents => MapView?.MapViewInternal?.Contents;

    public virtual bool ContentsReady => Contents != null;
  }
}
