using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Mapping.Events;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Internal interface that provides methods and properties that enable 
  /// masking and modification logic for featurelayer and groupdatalayers
  /// </summary>
  internal interface IInternalMaskingAndModification
  {

    /// <summary>
    /// Returns if modification is enabled
    /// </summary>
    bool ModificationEnabled { get; }

    /// <summary>
    /// Return modification layer URI.
    /// If modification layer is not enabled or added, empty string is returned.
    /// </summary>
    string ModificationLayerURI { get; }

    /// <summary>
    /// Returns true if the feature class has a modification feature class
    /// </summary>
    bool HasModificationLayer { get; }

    /// <summary>
    /// Adds a modification feature class
    /// </summary>
    /// <returns></returns>
    Task AddModificationLayer(bool isRepair = false);

    /// <summary>
    /// Removes a modification feature class
    /// </summary>
    /// <returns></returns>
    Task RemoveModificationLayer();

  }
}
