using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping.Events;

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
