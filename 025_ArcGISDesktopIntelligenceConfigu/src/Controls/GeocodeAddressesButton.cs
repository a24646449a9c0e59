/*
 * Button that opens the Geocode Addresses dialog with the input table, address locator, field map
 * and output all blank, for the user to fill in.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Intelligence.Services;
using System;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    internal class GeocodeAddressesButton : Button
    {
        protected override void OnClick()
        {
            object inputTable = "";            
            object addressLocator = "";            
            // The field map is left empty; it sits between the locator and the output, so its
            // position must be kept.
            object fieldMap = "";            
            object outputFeatureClass = "";    
                                  
            System.Collections.Generic.IReadOnlyList<String> parameters = 
            Geoprocessing.MakeValueArray(inputTable, addressLocator, fieldMap, outputFeatureClass); 
            Geoprocessing.OpenToolDialog("geocoding.GeocodeAddresses", parameters);
        }
    }
}
