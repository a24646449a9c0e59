/*
 * Exposes an ArcGIS Pro FeatureLayer through IFeatureLayer; most members tolerate a null layer by
 * returning null, false or ConnectionStatus.Broken, and the data-access methods run the interop
 * thread check before touching the layer.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Proxy
{
  internal class FeatureLayerProxy : IFeatureLayer
  {
    internal FeatureLayer ProxyTarget { get; }
    public Map Map => ProxyTarget?.Map;

    /// <summary>
    /// The layer itself is the MapMember, which InspectorProxy.LoadAsync passes on to the
    /// inspector.
    /// </summary>
    public MapMember MapMember => ProxyTarget;

    internal FeatureLayerProxy(FeatureLayer featureLayer)
    {
      ProxyTarget = featureLayer;
    }

    public void ClearSelection()
    {
      // ReSharper disable once ExceptionNotDocumentedOptional
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      ProxyTarget?.ClearSelection();
    }

    public FeatureClass GetFeatureClass()
    {
      // ReSharper disable once ExceptionNotDocumentedOptional
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      return ProxyTarget?.GetFeatureClass();
    }

    public Table GetTable()
    {
      // ReSharper disable once ExceptionNotDocumentedOptional
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      return ProxyTarget?.GetTable();
    }

    public bool CanEditData()
    {
      // Unlike its neighbours this member has neither the thread check nor a null guard, so a
      // proxy over null throws NullReferenceException.
      return ProxyTarget.CanEditData();
    }

    public RowCursor Search(QueryFilter queryFilter)
    {
      // ReSharper disable once ExceptionNotDocumentedOptional
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      return ProxyTarget?.Search(queryFilter);
    }

    public string DefinitionQuery => ProxyTarget?.DefinitionQuery;

    public string Uri => ProxyTarget?.URI;

    public bool IsVisible => ProxyTarget?.IsVisible ?? false;

    public bool IsVisibleInView(MapView mapView)
    {
      return ProxyTarget?.IsVisibleInView(mapView) ?? false;
    }

    /// <summary>
    /// A missing layer reports Broken rather than throwing.
    /// </summary>
    public ConnectionStatus ConnectionStatus => ProxyTarget?.ConnectionStatus ?? ConnectionStatus.Broken;
  }
}
