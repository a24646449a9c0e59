/*
 * Opens the layer properties sheet at its time page for the first selected layer in the active map
 * view, and commits the changes held by the properties manager only when the dialog returns true.
 */
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
	internal class LayerTimePropertiesButton : Button
	{
		protected override void OnClick()
		{
			var mapLayer = MapView.Active.GetSelectedLayers().FirstOrDefault();
			if (mapLayer == null)
			{
				return;
			}
			var layerPropertiesManager = new LayerPropertiesManager(new List<Layer> { mapLayer });
			var result = PropertySheet.ShowDialog("esri_mapping_featureLayerPropertySheet", "esri_mapping_layerTimePage",
				layerPropertiesManager);
			// A null or false dialog result leaves the manager's changes uncommitted.
			if (result.HasValue && result.Value)
			{
				layerPropertiesManager.CommitAsync();
			}
		}
	}
}
