/*
 * Clicking this ribbon button opens the analysis.MultipleRingBuffer tool dialog with preset unit,
 * ring and outside-type choices, while input, output and distances stay blank.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    class MultipleRingBufferButton : Button
    {
        protected override void OnClick()
        {
            string inputFeatures = "";
            string outLayer = "";
            string distances = "";
            string bufferUnit = "Default";
            string rings = "distance";
            string outsideType = "Non-overlapping (rings)";
            bool sideType = false;
            // The bool sideType goes in alongside the strings, and its position in the array
            // decides which tool parameter it fills.
            IReadOnlyList<string> toolParameters = Geoprocessing.MakeValueArray(inputFeatures, outLayer, distances, bufferUnit, rings, outsideType, sideType);
            Geoprocessing.OpenToolDialog("analysis.MultipleRingBuffer", toolParameters);
        }
    }
}
