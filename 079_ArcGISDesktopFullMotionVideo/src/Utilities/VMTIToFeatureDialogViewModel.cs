/*
 * Sets up the VMTI export dialog: the base limits output to geodatabases, a Data frequency unit is
 * added, and defaults are adjusted so the prefix begins with a letter.
 */
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.FullMotionVideo.LocalResources;
using System;

namespace ArcGIS.Desktop.FullMotionVideo.Utilities
{
    internal class VMTIToFeatureDialogViewModel : ExportDialogViewModelBase
    {
        public VMTIToFeatureDialogViewModel() :
            base(ItemFilters.Geodatabases, true)
        {
            ExportFrequencyUnits.Add(PulseType.Data, FMVResources.ExportDialog_FreqUnit_VMTI);
        }

        internal override void SetDialogDefaultValues(ExportParams @params)
        {
            base.SetDialogDefaultValues(@params);

            // An empty prefix becomes "VMTI_", and a prefix such as "3d" becomes "VMTI_3d".
            if (string.IsNullOrEmpty(OutputPrefix) || !Char.IsLetter(OutputPrefix[0]))
                OutputPrefix = @"VMTI_" + OutputPrefix;
        }
    }
}
