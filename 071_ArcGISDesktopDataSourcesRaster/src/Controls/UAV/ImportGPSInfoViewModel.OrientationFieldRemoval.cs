/*
 * When orientation info is not being loaded, drops the Omega, Phi and Kappa fields from both the
 * field mappings and the sample records, handling one name at a time.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System.Collections.Generic;
using System.Text.Json;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV 
{
    internal partial class ImportGPSInfoViewModel : ViewModelBase
    {
        private void RemoveOrientationFields()
        {
            // Leaving LoadOrientationInfo true keeps all three fields untouched.
            if (!OrientationParameters.LoadOrientationInfo)
            {
                var fieldRecs = new List<string>
                {
                    "Omega",
                    "Phi",
                    "Kappa"
                };
                fieldRecs?.ForEach(rec =>
                {
                    // Each name is removed from the mappings before the sample records.
                    RemoveFieldMappingFields(rec);
                    RemoveSampleRecordFields(rec);
                });
            }
        }
    }
}
