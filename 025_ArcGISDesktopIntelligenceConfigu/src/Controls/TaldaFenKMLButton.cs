/*
 * Clicking this ribbon button opens the conversion.TaldaFenKML tool dialog, prefilling composite,
 * HTML, resolution and altitude values and leaving the map, output file and extent blank.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    class TaldaFenKMLButton : Button
    {
        protected override void OnClick()
        {
            string inputMap = "";
            string outputFile = "";
            string compositeAction = "0";
            string compositeLayout = "NO_COMPOSITE";
            string hTML = "false";
            string extent = "";
            string dPI = "1024";
            string imageSize = "96";
            string altitudeMode = "CLAMPED_TO_GROUND";
            // The nine values are matched to the tool's parameters by position, so their order
            // here is significant.
            IReadOnlyList<string> toolParameters = Geoprocessing.MakeValueArray(inputMap, outputFile, compositeAction, compositeLayout, hTML, extent, dPI, imageSize, altitudeMode);
            Geoprocessing.OpenToolDialog("conversion.TaldaFenKML", toolParameters);
        }
    }
}
