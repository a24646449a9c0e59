/*
 * Button that opens the time page of the layer property sheet for the first selected layer in the
 * active map view and saves the changes if the user confirms.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Services;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPage;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    internal class LayerTimePropertiesButton : Button
    {
        protected override void OnClick()
        {
            // Only the first selected layer is used, and the click does nothing when no layer is
            // selected.
            var layer = MapView.Active.GetSelectedLayers().FirstOrDefault() as Layer;
            if (layer == null)
                return;
            LayerPropertiesManager layerPropManager = new LayerPropertiesManager(new List<Layer> { layer });
            var result = ArcGIS.Desktop.Framework.PropertySheet.ShowDialog(
                "esri_mapping_featureLayerPropertySheet", //property sheet name
                "esri_mapping_layerTimePage", //property page name
                layerPropManager);
            // Changes are committed only when the dialog returns true; a cancel or a null result
            // leaves the layer as it was.
            if (result.HasValue && result.Value)
                layerPropManager.CommitAsync();
        }
    }
}
