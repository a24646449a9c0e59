/*
 * Button that opens the KML To Layer conversion dialog with the KML file, output folder and output
 * name blank and ground overlays preset to off.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Services;
using System;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    internal class KMLToLayerButton : Button
    {
        protected override void OnClick()
        {
            object inputKmlFile = "";            
            object outputFolder = "";            
            object outputDataName = "";            
            // NO_GROUNDOVERLAY is the tool keyword that leaves ground overlays out by default.
            object groundOverlay = "NO_GROUNDOVERLAY";    
                                  
            System.Collections.Generic.IReadOnlyList<String> parameters = 
            Geoprocessing.MakeValueArray(inputKmlFile, outputFolder, outputDataName, groundOverlay); 
            Geoprocessing.OpenToolDialog("conversion.KMLToLayer", parameters);
        }
    }
}
