/*
 * Button that opens the Find Overlaps intelligence tool dialog, leaving the input features and
 * count field empty but prefilling default names for both output datasets.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Services;
using System;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    internal class FindOverlapsButton : Button
    {
        protected override void OnClick()
        {
            object inputFeatures = "";      
            // The two outputs get fixed default names, FindOverlaps and FindOverlapsCentroid,
            // which the user can change in the dialog.
            object outputOverlaps = "FindOverlaps";            
            object outputCentroids = "FindOverlapsCentroid";            
            object countField = "";    
                                  
            System.Collections.Generic.IReadOnlyList<String> parameters = 
            Geoprocessing.MakeValueArray(inputFeatures, outputOverlaps, outputCentroids, countField); 
            Geoprocessing.OpenToolDialog("intelligence.FindOverlaps", parameters);
        }
    }
}
