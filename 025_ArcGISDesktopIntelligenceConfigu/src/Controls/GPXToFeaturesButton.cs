/*
 * Button that opens the GPX To Features conversion dialog with both parameters blank, so the user
 * picks the GPX file and the output feature class.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Services;
using System;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    internal class GPXToFeaturesButton : Button
    {
        protected override void OnClick()
        {
            object inputGpxFile = "";            
            // Two values only, in tool order: input file, then output.
            object outputFeatureClass = "";    
                                  
            System.Collections.Generic.IReadOnlyList<String> parameters = 
            Geoprocessing.MakeValueArray(inputGpxFile, outputFeatureClass); 
            Geoprocessing.OpenToolDialog("conversion.GPXtoFeatures", parameters);
        }
    }
}
