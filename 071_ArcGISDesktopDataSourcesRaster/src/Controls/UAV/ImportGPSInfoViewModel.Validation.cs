/*
 * Recomputes the view model's IsValid flag from the orientation parameters, whose members are read
 * through dynamic binding and resolved only at run time. GPS import, frame import and editing are
 * checked in that order, so a later mode overwrites the flag when several are on. A busy check
 * then runs in every case.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
    internal partial class ImportGPSInfoViewModel : ViewModelBase
    {
        private void EnsureIsValid()
        {
            if (IsImportingGPSInfo)
            {
                // An index below zero marks an unassigned column, so GPS import needs image ID,
                // latitude, longitude and altitude all mapped.
                bool isValid = ((dynamic)OrientationParameters).CanImportGPSInfo && ((dynamic)OrientationParameters).ImageIDIndex >= 0 && ((dynamic)OrientationParameters).LatitudeIndex >= 0 && ((dynamic)OrientationParameters).LongitudeIndex >= 0 && ((dynamic)OrientationParameters).AltitudeIndex >= 0;
                if (((dynamic)OrientationParameters).LoadOrientationInfo)
                {
                    // Loading orientation adds omega, phi and kappa to the required columns.
                    isValid &= ((dynamic)OrientationParameters).OmegaIndex >= 0 && ((dynamic)OrientationParameters).PhiIndex >= 0 && ((dynamic)OrientationParameters).KappaIndex >= 0;
                }
                this.IsValid = isValid;
            }
            if (IsImportingFrames)
            {
                ObservableCollection<object> fieldMappings = ((dynamic)OrientationParameters).FieldMappings as ObservableCollection<object>;
                // If FieldMappings is not an ObservableCollection<object>, the cast yields null
                // and IsValid keeps its earlier value.
                if (fieldMappings != null)
                {
                    bool mappingsValid = true;
                    foreach (dynamic mapping in fieldMappings)
                    {
                        // Optional fields, and the _ioFields names when HasStripNum is set, need
                        // no mapped index.
                        if (_optionalFields.Contains(mapping.Name))
                            continue;
                        if (HasStripNum && _ioFields.Contains(mapping.Name))
                            continue;
                        mappingsValid &= mapping.FieldIndex >= 0;
                    }
                    this.IsValid = mappingsValid && ((dynamic)OrientationParameters).GPSSRS != null && !string.IsNullOrEmpty(((dynamic)OrientationParameters).ImageFormat);
                }
            }
            if (IsEditingGPSInfo)
            {
                this.IsValid = true;
            }
            // Applied last, so a busy parameter set is never reported valid.
            this.IsValid &= !((dynamic)OrientationParameters).IsBusy;
        }
    }
}
