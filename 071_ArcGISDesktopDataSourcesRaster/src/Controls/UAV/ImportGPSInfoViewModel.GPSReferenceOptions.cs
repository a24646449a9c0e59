/*
 * Fills the longitude, latitude and altitude reference choice lists on OrientationParameters, each
 * as read-only pairs of a stored code and its localized label, and sets a default code wherever
 * the current value is unset. Longitude and latitude use letter codes, while altitude uses 0 and
 * 1.
 */
using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Data;


namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
    internal partial class ImportGPSInfoViewModel : ViewModelBase
    {
        private void SetupGPSReferenceOptions()
        {
            OrientationParameters.GPSLongitudeRefDirections = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("E", LocalResources.OrthoMappingResources.East),
                new KeyValuePair<string, string>("W", LocalResources.OrthoMappingResources.West)
            }.AsReadOnly();

            // A null or empty longitude reference becomes "E", but any other existing value is
            // kept, even one outside the list.
            if (string.IsNullOrEmpty(OrientationParameters.GPSLonRef))
            {
                OrientationParameters.GPSLonRef = "E";
            }


            OrientationParameters.GPSLatitudeRefDirections = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("N", LocalResources.OrthoMappingResources.North),
                new KeyValuePair<string, string>("S", LocalResources.OrthoMappingResources.South)
            }.AsReadOnly();

            // Same rule for latitude: only a null or empty value is replaced, here by "N".
            if (string.IsNullOrEmpty(OrientationParameters.GPSLatRef))
            {
                OrientationParameters.GPSLatRef = "N";
            }

            OrientationParameters.GPSAltitudeRefDirections = new List<KeyValuePair<int, string>>
            {
                new KeyValuePair<int, string>(0, LocalResources.OrthoMappingResources.AboveSL),
                new KeyValuePair<int, string>(1, LocalResources.OrthoMappingResources.BelowSL)
            }.AsReadOnly();

            // A negative altitude reference counts as unset and becomes 0, above sea level; 0, 1
            // or any larger value stays as it is.
            if (OrientationParameters.GPSAltRef < 0)
            {
                OrientationParameters.GPSAltRef = 0;
            }
        }
    }
}
