/*
 * Loads the legend children of a WMS sublayer in the table of contents. It uses the legend of the
 * sublayer's current style and falls back to a module query keyed by project, map URI and sublayer
 * URI. The stale event accessors are empty, so no handler is ever stored or raised.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
	internal class WMSStyleLoader : ITOCMapMemberChildLoader
	{
		public event EventHandler<ChildrenStaleEventArgs> ChildrenStaleEvent
		{
			add	{ }
			remove { }
		}

		public Task LoadChildrenAsync(TOCMapMemberViewModel mapMemberVM)
		{
			var tocLayerVM = mapMemberVM as TOCLayerViewModel;
			var wmsSubLayer = tocLayerVM?.Layer as WMSSubLayer;
			// Any other view model or layer type gets a faulted task instead of a thrown
			// exception.
			if (wmsSubLayer == null)
				return Task.FromException(new MustCallHasChildrenException());

			// Get the symbology from the style
			if (wmsSubLayer.CurrentLayerStyle != null)
				return wmsSubLayer.CurrentLayerStyle.QueryLegend();

			// Don't have it ... use the default
			return MappingModule.QueryWMSSubLayerLegend(wmsSubLayer.ProjectID, wmsSubLayer.Map.URI, wmsSubLayer.URI, Progressor.None);

		}

	}
}
