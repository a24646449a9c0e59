using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping.Events;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// Internal interface for the network dataset layer.
  /// </summary>
  public interface IInternalNetworkDatasetLayer
  {
    /// <summary>
    /// The capabilities of the underlying network dataset.
    /// </summary>
    NDLayerCapabilityFlag Capabilities { get; }

    /// <summary>
    /// Returns true if the symbology options are initialized.
    /// </summary>
    bool AreSymbologyOptionsInitialized { get; }

    /// <summary>
    /// Initializes the information needed to provide the construction renderer symbology options.
    /// </summary>
    /// <returns></returns>
    Task InitializeSymbologyOptions();

    /// <summary>
    /// Uninitializes the information needed to provide the construction renderer symbology options.
    /// </summary>
    void UninitializeSymbologyOptions();

    /// <summary>
    /// The default travel mode context of this layer.
    /// </summary>
    CIMNetworkTravelModeDefinitionContext SymbologyTravelModeContext { get; }

    /// <summary>
    /// This property indicates if the construction renderer symbology options include a preference
    /// category in the classes for restriction statuses other than Closed (such as Prohibited).
    /// </summary>
    bool AreRestrictionStatusRenderersClassifiedByPreferenceLevel { get; }

    /// <summary>
    /// Returns true if the renderer information is initialized.
    /// </summary>
    bool AreRenderersInitialized { get; }

    /// <summary>
    /// Initializes the renderer information to be used in rendering the layer.
    /// </summary>
    /// <param name="defaultRendererTypeNames">The default renderer type names.</param>
    Task InitializeRenderers(string[] defaultRendererTypeNames);

    /// <summary>
    /// The renderers available for the NetworkDataset.
    /// </summary>
    CIMNetworkDatasetRenderer[] Renderers { get; }

    /// <summary>
    /// Uninitializes the renderer information.
    /// </summary>
    void UninitializeRenderers();

    /// <summary>
    /// Notifies the UI that the renderers changed.
    /// </summary>
    /// <param name="updatedRendererXMLs">The renderers</param>
    void RenderersChanged(string[] updatedRendererXMLs);

    /// <summary>
    /// Task for the DENetworkDataset for the feature dataset
    /// </summary>
    /// <returns>Task with the DENetworkDataset</returns>
    Task<DENetworkDataset> QueryNDDataElement();
  }
}
