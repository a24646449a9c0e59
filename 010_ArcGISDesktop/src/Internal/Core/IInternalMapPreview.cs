/*
 * Controls a map preview: its viewer ID, the item shown with an optional extent and viewing mode,
 * zoom steps, and a basemap toggle.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Core
{
	public interface IInternalMapPreview
	{
		int GetViewerID();
		bool SetViewContent(Item item);
		bool SetViewContent(Item item, Envelope extent, MapViewingMode viewingMode);

		void ZoomToExtent();
		void ZoomIn();
		void ZoomOut();
		void ZoomToPrevExtent();
		void ZoomToNextExtent();

		void ShowBasemap(bool show);
	}
}
