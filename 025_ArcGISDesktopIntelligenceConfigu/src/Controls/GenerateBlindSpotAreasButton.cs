/*
 * Button that opens the Generate Blind Spot Areas tool dialog. It leaves the input features blank
 * and prefills the output name, and four empty values fill the remaining parameter positions.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Services;
using System;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    internal class GenerateBlindSpotAreasButton : Button
    {
        protected override void OnClick()
        {
            object inputFeatures = "";            
            // The output is named outBlindSpotAreas by default.
            object outputFeatureClass = "outBlindSpotAreas";            
            // These blank values keep later positions aligned and leave those dialog fields unset.
            object optionalValue1 = "";            
            object optionalValue2 = "";            
            object optionalValue3 = "";            
            object optionalValue4 = "";    
                                  
            System.Collections.Generic.IReadOnlyList<String> parameters = 
            Geoprocessing.MakeValueArray(inputFeatures, outputFeatureClass, optionalValue1, optionalValue2, optionalValue3, optionalValue4); 
            Geoprocessing.OpenToolDialog("intelligence.GenerateBlindSpotAreas", parameters);
        }
    }
}
