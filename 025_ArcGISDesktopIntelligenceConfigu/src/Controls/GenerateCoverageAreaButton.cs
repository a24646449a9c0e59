/*
 * Button that opens the Generate Coverage Area tool dialog. Input, output and range value stay
 * blank and the range type is preset to Linear Unit. Five empty values follow to fill out the
 * parameter list in order.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Services;
using System;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    internal class GenerateCoverageAreaButton : Button
    {
        protected override void OnClick()
        {
            object inputFeatures = "";            
            object outputFeatureClass = "";            
            object rangeValue = "";            
            // The range type is preset as the text Linear Unit; the user still supplies the range
            // value itself.
            object rangeType = "Linear Unit";            
            // These five trailing blanks occupy the tool's remaining parameter positions without
            // presetting them.
            object optionalValue1 = "";            
            object optionalValue2 = "";            
            object optionalValue3 = "";            
            object optionalValue4 = "";            
            object optionalValue5 = "";    
                                  
            System.Collections.Generic.IReadOnlyList<String> parameters = 
            Geoprocessing.MakeValueArray(inputFeatures, outputFeatureClass, rangeValue, rangeType, optionalValue1, optionalValue2, optionalValue3, optionalValue4, optionalValue5); 
            Geoprocessing.OpenToolDialog("intelligence.GenerateCoverageArea", parameters);
        }
    }
}
