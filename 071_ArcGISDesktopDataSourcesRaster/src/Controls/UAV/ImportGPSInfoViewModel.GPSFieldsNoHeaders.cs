using System;
using System.Linq;
using System.Security;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Catalog;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
    internal partial class ImportGPSInfoViewModel : ViewModelBase
    {
        /// <summary>
        /// Update GPS info field indices when there are no headers
        /// </summary>
        /// <param name="splitLength"></param>
        private void UpdateGPSInfoFieldIndicesNoHeaders(int splitLength)
        {
            // Update image ID field index, allow for empty field mapping
            var imageIDMap = GetItemFromCollection(OrientationParameters.FieldMappings, "ImageID");
            // Only a mapping still at a negative index is filled in, so a column the user already
            // chose is kept, and a missing mapping is skipped.
            if (imageIDMap != null && imageIDMap.FieldIndex < 0)
            {
                // The defaults follow the order ID, latitude, longitude, altitude, each capped at
                // the last column index.
                imageIDMap.FieldIndex = Math.Min(0, splitLength - 1);
            }

            // Update latitude field
            var latMap = GetItemFromCollection(OrientationParameters.FieldMappings, "Lat");
            if (latMap != null && latMap.FieldIndex < 0)
            {
                // With splitLength 0, every default here becomes -1 and all four mappings stay
                // unassigned.
                latMap.FieldIndex = Math.Min(1, splitLength - 1);
            }

            // Update longitude field
            var lonMap = GetItemFromCollection(OrientationParameters.FieldMappings, "Lon");
            if (lonMap != null && lonMap.FieldIndex < 0)
            {
                lonMap.FieldIndex = Math.Min(2, splitLength - 1);
            }

            // Update altitude field
            var altMap = GetItemFromCollection(OrientationParameters.FieldMappings, "Alt");
            if (altMap != null && altMap.FieldIndex < 0)
            {
                // With splitLength 2, latitude, longitude and altitude all get 1.
                altMap.FieldIndex = Math.Min(3, splitLength - 1);
            }
        }
    }
}
