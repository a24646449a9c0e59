/*
 * Wraps a FeatureLayer behind IFeatureLayer and forwards each member to ProxyTarget. The
 * data-access methods (ClearSelection, GetFeatureClass, GetTable and Search) first call
 * Interop.ThrowOnWrongThread, while the property getters and IsVisibleInView do not. When the
 * target is null, most members return null, false or ConnectionStatus.Invalid instead of throwing.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Intelligence.Interfaces;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Intelligence.Proxy
{
	internal class FeatureLayerProxy : IFeatureLayer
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
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			ProxyTarget?.ClearSelection();
		}
		public FeatureClass GetFeatureClass()
		{
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			return ProxyTarget?.GetFeatureClass();
		}
		public Table GetTable()
		{
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			return ProxyTarget?.GetTable();
		}

		/// <summary>
		/// This member reads ProxyTarget without the null-conditional operator used elsewhere, so a
		/// null target throws here.
		/// </summary>
		public bool CanEditData() => ProxyTarget.CanEditData();

		public RowCursor Search(QueryFilter queryFilter)
		{
			ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
			return ProxyTarget?.Search(queryFilter);
		}

		public string DefinitionQuery => ProxyTarget?.DefinitionQuery;

		public string Uri => ProxyTarget?.URI;

		/// <summary>
		/// A null target gives false, so callers treat a missing layer as hidden.
		/// </summary>
		public bool IsVisible => ProxyTarget?.IsVisible ?? false;

		public bool IsVisibleInView(MapView mapView)
		{
			return ProxyTarget?.IsVisibleInView(mapView) ?? false;
		}

		public ConnectionStatus ConnectionStatus => ProxyTarget?.ConnectionStatus ?? ConnectionStatus.Invalid;
	}
}
