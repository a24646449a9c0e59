using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.BusinessAnalyst.ColorCodedLayer.Common
{
	/// <summary>
	/// Entry points of the colour-coded layer feature that act on the map and its contents pane.
	/// </summary>
	internal static class ColorCodedLayerApi
	{
		/// <summary>
		/// Makes the given layer the only selected layer in the active map view's contents pane;
		/// does nothing without an active map view.
		/// </summary>
		public static void SelectLayerInTOC(Layer layer)
		{
			MapView.Active?.SelectLayers(layer == null ? new Layer[0] : new[] { layer });
		}
	}
}
