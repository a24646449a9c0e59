/*
 * Clicking this ribbon button opens the conversion.LayerToKML geoprocessing tool dialog with
 * preset values, leaving the input layer, output file and extent blank for the user.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    class LayerToKMLButton : Button
    {
        protected override void OnClick()
        {
            string inputLayer = "";
            string outputFile = "";
            string compositeAction = "0";
            string compositeLayout = "NO_COMPOSITE";
            string boundingBoxExtent = "";
            string dpi = "1024";
            string imageSize = "96";
            string altitudeMode = "CLAMPED_TO_GROUND";
            // Values reach the tool's parameters by position, so reordering these arguments
            // changes which parameter each value fills.
            IReadOnlyList<string> toolParameters = Geoprocessing.MakeValueArray(inputLayer, outputFile, compositeAction, compositeLayout, boundingBoxExtent, dpi, imageSize, altitudeMode);
            Geoprocessing.OpenToolDialog("conversion.LayerToKML", toolParameters);
        }
    }
}
