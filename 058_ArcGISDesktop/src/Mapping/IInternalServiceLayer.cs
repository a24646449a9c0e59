using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Internal;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Internal.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts.Utility;
using ArcGIS.Desktop.Layouts.Utility.ArcGlobeOGC.ServerDescription3DHandling;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.ServicesInternal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// The IInternalServiceLayer which provides the ServiceType of
  /// this servicelayer.
  /// </summary>
  public interface IInternalServiceLayer
  {
    /// <summary>
    /// The service type.
    /// </summary>
    string ServiceType { get; }
  }
}
