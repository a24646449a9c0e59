/*
 * Declares an interface that returns a video pane's associated map view and map viewer pane.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping
{
	public interface IVideoPane
	{
		View GetAssociatedMapView();

		Pane GetAssociatedMapViewerPane();
	}
}
