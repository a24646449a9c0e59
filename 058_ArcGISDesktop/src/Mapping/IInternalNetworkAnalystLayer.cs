using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Internal interface for getting sublayers from the network analysis layer (subDataLayer).
  /// </summary>
  public interface IInternalNetworkAnalystLayer
  {
    /// <summary>
    /// The sub datalayer.
    /// </summary>
    MapMember FindSubDataLayer(NAClassType naClassType);

    /// <summary>
    /// Gets the name of the NA class type based on naClassType enum.
    /// </summary>
    /// <param name="naClassType">NAClassType enum.</param>
    /// <returns>Name of the NA class type.</returns>
    string GetNAClassName(NAClassType naClassType);

    /// <summary>
    /// Determines whether this is a service layer.
    /// </summary>
    bool IsServiceLayer { get; }

    /// <summary>
    /// Determines whether this layer supports <see cref="RelocateType"/>.
    /// </summary>
    bool SupportsAutoRelocate { get; }
    
    /// <summary>
    /// Determines whether this layer supports <see cref="ExcludeInvalidLocations"/>.
    /// </summary>
    bool SupportsIgnoreInvalidLocations { get; }

    /// <summary>
    /// Determines whether this layer supports the LocateSettings element in CIMNetworkAnalysisLayer.
    /// </summary>
    bool SupportsLocateSettings { get; }

    /// <summary>
    /// The NAClassTypes.
    /// </summary>
    NAClassType[] NAClassTypes { get; }

    /// <summary>
    /// Gets the NA class capabilities based on the NA class type.
    /// </summary>
    /// <param name="naClassType">NAClassType enumeration of the NA class.</param>
    /// <returns>Capabilities of the NA class.</returns>
    NAClassCapability GetNAClassCapabilities(NAClassType naClassType);

  }

}
