/*
 * Creates, or on later calls refreshes, the two toggle commands that let the Extent UI switch on
 * an end value for the time dimension and for the range dimension. Both command infos are stored
 * on the shared Settings object, so each is built only once. Later calls only copy the current
 * EnableEndTime and EnableEndZ flags into IsChecked.
 */
using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
    //The command that are available on the Extent UI
    internal partial class MultidimensionalExtentViewModel : CustomControl, IDisposable
    {
        /// <summary>
        /// The time block never returns early, so the range block below runs on every call.
        /// </summary>
        private void SetupDimensionValueToggleRangeCmds()
        {
            if (Settings.DefineTimeRangeCmdInfo == null)
            {
                // The time toggle's texts are formatted with the fixed "StdTime" name, while the
                // range toggle uses Settings.RangeDimensionName.
                string name = string.Format(LocalResources.MdimRasterResources.DefineEndDimension, new object[] { "StdTime" });
                string desc = string.Format(LocalResources.MdimRasterResources.DefineEndDimensionDesc, new object[] { "StdTime" }); ;
                string disabledTips = string.Format(LocalResources.MdimRasterResources.DefineEndDimensionDisabled, new object[] { "StdTime" });
                // Execution runs OnDefineTimeRangeAsync, and the lambda reads CanDefineTimeRange
                // afresh each time enablement is queried.
                Settings.DefineTimeRangeCmdInfo = new RasterFunctionEditor.ToggleCommandInfo(
                     new RelayCommand(async () => await OnDefineTimeRangeAsync(),
                     () => CanDefineTimeRange, true, true),
                     Settings.IsRTL ? "RTL" : "", name, desc, "", disabledTips, null, "_defineTimeRange", Settings.EnableEndTime);
            }
            else
            {
                //update the valid state base on the settings
                var timeToggle = Settings.DefineTimeRangeCmdInfo as RasterFunctionEditor.ToggleCommandInfo;
                // If the stored info is not a ToggleCommandInfo, the cast gives null and the check
                // state is left unsynced.
                if (timeToggle != null)
                    timeToggle.IsChecked = Settings.EnableEndTime;
            }


            if (Settings.DefineZRangeCmdInfo == null)
            {
                var name = string.Format(LocalResources.MdimRasterResources.DefineEndDimension, Settings.RangeDimensionName);
                var desc = string.Format(LocalResources.MdimRasterResources.DefineEndDimensionDesc, Settings.RangeDimensionName); ;
                var disabledTips = string.Format(LocalResources.MdimRasterResources.DefineEndDimensionDisabled, Settings.RangeDimensionName);
                Settings.DefineZRangeCmdInfo = new RasterFunctionEditor.ToggleCommandInfo(
                     new RelayCommand(async () => await OnDefineZRangeAsync(),
                     () => CanDefineZRange, true, true),
                     Settings.IsRTL ? "RTL" : "", name, desc, "", disabledTips, null, "_defineZRange", Settings.EnableEndZ);
                // A freshly built Z toggle is created from EnableEndZ, so the resync below is
                // skipped for it.
                return;
            }
            //update the valid state base on the settings
            var zToggle = Settings.DefineZRangeCmdInfo as RasterFunctionEditor.ToggleCommandInfo;
            if (zToggle != null)
                zToggle.IsChecked = Settings.EnableEndZ;
        }
    }
}
