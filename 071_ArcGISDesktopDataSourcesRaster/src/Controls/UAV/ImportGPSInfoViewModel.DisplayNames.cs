/*
 * Sets the display name of one named entry in both OrientationParameters lists, picking one of two
 * candidate names from two flags that are evaluated at runtime.
 */
using System.Collections.ObjectModel;
using System.Windows;

using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Mapping;

using Microsoft.Win32;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
    internal partial class ImportGPSInfoViewModel : ViewModelBase
    {
        private void AssignDefaultFieldAndSpec(ObservableCollection<object> coll, string name, string dn1, string dn2, dynamic useDefaults, dynamic useAlternate)
        {
            var fm = GetItemFromCollection(coll, name);
            if (fm != null)
            {
                // Gives dn2 only when both flags are false, so useDefaults false with useAlternate
                // true still gives dn1; the dynamic flags are tested as booleans at runtime.
                fm.DisplayName = useDefaults ? dn1 : (useAlternate ? dn1 : dn2);
            }
        }

        private void SetDisplayName(string name, string dn1, string dn2, dynamic useDefaults, dynamic useAlternate)
        {
            // Both lists get the same arguments, so they end with matching names.
            AssignDefaultFieldAndSpec(OrientationParameters.FieldMappings, name, dn1, dn2, useDefaults, useAlternate);

            AssignDefaultFieldAndSpec(OrientationParameters.SampleRecord, name, dn1, dn2, useDefaults, useAlternate);
        }
    }
}
