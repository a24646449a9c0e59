using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Mapping;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Intelligence.Interfaces
{
	/// <summary>
	/// Interface to manage overlay objects on top of source map object.
	/// </summary>
	internal interface ILinkChartOverlayManager
	{
		/// <summary>
		/// removeEntry defaults to true; pass false to keep the layer's entry.
		/// </summary>
		void ClearOverlayObjects(string layerUri, bool removeEntry = true);
		void ClearOverlayObjects();
		/// <summary>
		/// Each tuple pairs a target id in one layer with a source id in another.
		/// </summary>
		Task<Envelope> ShowLinksOnMapAsync(string mapURI, List<(string UniqueId, string SourceLayerUri, long SourceObjectId, string DestinationLayerUri, long DestinationObjectId, bool DirectedLink, LinkChartLinkDrawingInfo LinkDrawingInfo)> linkInfo);
	}
}
