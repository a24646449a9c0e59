using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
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

		/// <summary>
		/// Opens the colour-coded layer tool's dialog, with no preset values and its help shown;
		/// the tool makes the layer in the active map.
		/// </summary>
		public static Task CreateColorCodedLayerAsync()
		{
			return Geoprocessing.OpenToolDialogAsync(Constants.GPToolPaths.ColorCodedLayer, (IEnumerable<string>)null, (IEnumerable<KeyValuePair<string, string>>)null, (GPToolExecuteEventHandler)null, GPExecuteToolFlags.GPThread, GPToolDialogFlags.ShowHelp, (string)null);
		}
	}
}
