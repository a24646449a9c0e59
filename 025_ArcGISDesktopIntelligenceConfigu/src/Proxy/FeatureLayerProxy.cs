/*
 * Exposes a FeatureLayer through IFeatureLayer by forwarding each member to it. Most members
 * tolerate a null layer and return null, false or ConnectionStatus.Unknown instead of throwing.
 * Selection clearing, feature class and table retrieval, and Search call
 * Interop.ThrowOnWrongThread first, so that check runs before the layer is touched; the remaining
 * members skip it.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Configuration.Proxy
{
	class FeatureLayerProxy : IFeatureLayer
	{
		internal FeatureLayer ProxyTarget { get; }

		public Map Map => ProxyTarget?.Map;

		public MapMember MapMember => ProxyTarget;

		internal FeatureLayerProxy(FeatureLayer featureLayer)
		{
			ProxyTarget = featureLayer;
		}

		public void ClearSelection()
		{
			Interop.ThrowOnWrongThread();
			ProxyTarget?.ClearSelection();
		}

		public FeatureClass GetFeatureClass()
		{
			Interop.ThrowOnWrongThread();
			return ProxyTarget?.GetFeatureClass();
		}

		public Table GetTable()
		{
			Interop.ThrowOnWrongThread();
			return ProxyTarget?.GetTable();
		}

		public bool CanEditData()
		{
			return ProxyTarget.CanEditData();
		}

		public RowCursor Search(QueryFilter queryFilter)
		{
			Interop.ThrowOnWrongThread();
			return ProxyTarget?.Search(queryFilter);
		}

		public string DefinitionQuery => ProxyTarget?.DefinitionQuery;

		public string Uri => ProxyTarget?.URI;

		public bool IsVisible => ProxyTarget?.IsVisible ?? false;

		public bool IsVisibleInView(MapView mapView)
		{
			return ProxyTarget?.IsVisibleInView(mapView) ?? false;
		}

		public ConnectionStatus ConnectionStatus => ProxyTarget?.ConnectionStatus ?? ConnectionStatus.Unknown ;
	}
}
