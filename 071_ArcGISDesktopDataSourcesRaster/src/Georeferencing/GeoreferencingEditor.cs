using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.Georeferencing
{
  /// <summary>
  /// The one georeferencing editor of the application (DataSourcesRasterModule.GeoreferencingEditor): it holds the
  /// raster's current edit session and asks the engine's georeferencing service about it.
  /// </summary>
  internal sealed class GeoreferencingEditor
  {
    private static GeoreferencingEditor _instance;

    private GeoreferencingEditor()
    {
    }

    internal static GeoreferencingEditor Instance => _instance ??= new GeoreferencingEditor();

    /// <summary>The session being edited; null while none is open.</summary>
    internal GeoreferencingEditSession CurrentEditSession { get; private set; }

    /// <summary>The raster properties of the session's layer (cell size, resampling method, no data value, ...).</summary>
    internal Task<INativePropertySet> GetRasterPropsAsync(GeoreferencingEditSession session)
    {
      return QueuedTask.Run(() => DataSourcesRasterModule.GeoreferencingService.GetRasterProperties(session.SessionId));
    }
  }
}
