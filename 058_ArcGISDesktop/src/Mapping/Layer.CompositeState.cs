using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;

namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class Layer : IInternalCompositeLayer
  {
    /// <summary>
    /// A layer with a data connection is broken when the engine can no longer read its data source
    /// (it gives no data source properties); a layer without one (a group layer) keeps its state.
    /// </summary>
    void IInternalCompositeLayer.InitializeBrokenReferenceState()
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      if (DataConnection == null)
        return;
      INativePropertySet sourceProperties = null;
      try
      {
        sourceProperties = MappingModule.Current.MapAuthoringService.QueryLayerDatasourceProperties(ProjectID, URI);
      }
      catch (Exception) { }
      SyncProperty(LayerProperty.ConnectionStatus, sourceProperties != null ? ConnectionStatus.Connected : ConnectionStatus.Broken);
    }

    /// <summary>Each sublayer of a composite layer takes its broken state and its own sublayers' afresh; other layers have none.</summary>
    void IInternalCompositeLayer.InitCompositeLayerState()
    {
      if (this is not CompositeLayer composite)
        return;
      foreach (IInternalCompositeLayer sublayer in composite.Layers)
      {
        sublayer.InitializeBrokenReferenceState();
        sublayer.InitCompositeLayerState();
      }
    }

    /// <summary>Takes the layer's data connection afresh from the engine (on the worker thread).</summary>
    public void RefreshConnectionInfo()
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      DataConnection = XmlUtil.DeserializeXMLEx<CIMDataConnection>(MappingModule.Current.MapAuthoringService.QueryLayerDataConnection(ProjectID, URI), false);
    }

    /// <summary>
    /// A copy of the layer named <paramref name="name"/>, made above the layer in its own container
    /// (see LayerFactory.CopyLayer); on the worker thread.
    /// </summary>
    public Layer Clone(string name)
    {
      Layer copy = LayerFactory.Instance.CopyLayer(this, Parent as ILayerContainerEdit, Math.Max(0, GetContainerIndex()));
      copy?.SetName(name);
      return copy;
    }
  }
}
