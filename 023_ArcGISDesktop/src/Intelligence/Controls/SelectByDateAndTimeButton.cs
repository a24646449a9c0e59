/*
 * Opens the ca.SelectLayerByDateAndTime geoprocessing tool dialog, titled from resources, without
 * awaiting it. The dialog is prefilled with the tool's recent arguments from the internal module.
 * The run is added to history and its outputs are added to the map.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Common;
using ArcGIS.Desktop.Intelligence.LocalResources;

namespace ArcGIS.Desktop.Intelligence.Controls
{
    internal class SelectByDateAndTimeButton : Button
    {
        protected override void OnClick()
        {
            // When the module is missing or returns null, an empty value array is passed instead.
            var previousParameters = Modules.InternalGp2Module?.query_recent_args("ca.SelectLayerByDateAndTime") ?? ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.MakeValueArray();
            ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.OpenToolDialogAsync("ca.SelectLayerByDateAndTime", previousParameters, null, null,
                ArcGIS.Desktop.Core.Geoprocessing.GPExecuteToolFlags.Default
                | ArcGIS.Desktop.Core.Geoprocessing.GPExecuteToolFlags.AddToHistory
                | Core.Geoprocessing.GPExecuteToolFlags.AddOutputsToMap, ArcGIS.Desktop.Core.Geoprocessing.GPToolDialogFlags.NoneFlag, GeoprocessingRes.SelectByDateAndTime);
        }
    }
}
