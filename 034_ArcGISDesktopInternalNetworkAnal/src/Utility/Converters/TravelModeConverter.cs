/*
 * Builds an NDXNativeBasedTravelMode from native travel mode JSON by parsing it with
 * NetworkTravelMode.FromJson. It then copies the name, type, description, attribute names and
 * restriction names.
 */
using System;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;

using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters
{
    internal static class TravelModeConverter
    {
        internal static NDXNativeBasedTravelMode NDXNativeBasedTravelModeFromNativeJson(string nativeTravelModeJSON)
        {
            var returnValue = NAStructFactory.NDXNativeBasedTravelModeFactory();
            var travelMode = NetworkTravelMode.FromJson(nativeTravelModeJSON);
            // When FromJson gives null, the factory default is returned untouched, so
            // NativeTravelModeJSON is set only for JSON that produced a travel mode.
            if (travelMode is not null)
            {
                returnValue.Name = travelMode.Name;
                returnValue.Type = travelMode.Type;
                returnValue.Description = travelMode.Description;
                returnValue.ImpedanceAttributeName = travelMode.ImpedanceAttributeName;
                returnValue.TimeAttributeName = travelMode.TimeAttributeName;
                returnValue.DistanceAttributeName = travelMode.DistanceAttributeName;

                returnValue.RestrictionAttributeNames = travelMode.RestrictionAttributeNames;

                // The source JSON is kept next to the copied fields.
                returnValue.NativeTravelModeJSON = nativeTravelModeJSON;
            }
            return returnValue;
        }
    }
}
