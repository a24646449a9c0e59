using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.Georeferencing
{
  /// <summary>
  /// A georeferencing edit session of the engine, known by the id that the service's OpenEditSession returned;
  /// every call on the session goes to the service with that id.
  /// </summary>
  internal sealed class GeoreferencingEditSession
  {
    internal GeoreferencingEditSession(string sessionId)
    {
      SessionId = sessionId;
    }

    internal string SessionId { get; }

    /// <summary>Sets one property (enabled, selected, a from or to coordinate) of the control point link of the id.</summary>
    internal Task UpdateLinkPropertyAsync(int id, esriGeorefLinkProperty property, object value)
    {
      return QueuedTask.Run(() => DataSourcesRasterModule.GeoreferencingService.UpdateLinkProperty(SessionId, id, property, value));
    }

    /// <summary>
    /// Saves the georeferenced raster as a new dataset: dataSource is the target's full path, location its folder or
    /// workspace; the service takes the folder and the target's name.
    /// </summary>
    internal Task SaveAsAsync(string dataSource, string location, string format, INativePropertySet properties)
    {
      string name = System.IO.Path.GetFileName(dataSource);
      return QueuedTask.Run(() => DataSourcesRasterModule.GeoreferencingService.SaveAs(SessionId, location, name, format, properties));
    }
  }
}
