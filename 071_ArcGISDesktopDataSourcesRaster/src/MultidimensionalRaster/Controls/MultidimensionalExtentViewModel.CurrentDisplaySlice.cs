/*
 * Keeps the current display slice view model in step with the extent settings.
 * CanUpdateCurrentDisplaySliceVM accepts only the six settings names that matter. For those names,
 * UpdateCurrentDisplaySliceVM pushes the matching values to the slice view model, first rebuilding
 * its extent when the caller marks it invalid. GetDimensionValuesInRange gathers the values of the
 * selected variables that fall between the chosen start and end, using the time bounds or the Z
 * bounds.
 */
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
    internal partial class MultidimensionalExtentViewModel : Framework.Contracts.CustomControl, IDisposable
    {
        private bool CanUpdateCurrentDisplaySliceVM(string name)
        {
            return name == "SelectedVariables" || name == "HasRangeDimension" || name == "SelectedStartTime"
                || name == "SelectedEndTime" || name == "SelectedStartZ" || name == "SelectedEndZ";
        }

        private IEnumerable<DimensionValue> GetDimensionValuesInRange(string dimensionName)
        {
            // A null or empty name returns null, not an empty sequence, so callers must check the
            // result.
            if (string.IsNullOrEmpty(dimensionName))
                return default;
            DimensionValue startDimensionValue = default;
            DimensionValue endDimensionValue = default;
            // Only the exact, case-sensitive name "StdTime" uses the time bounds; every other name
            // uses the Z bounds. A bound that is not a DimensionValue becomes null.
            if (string.Compare(dimensionName, "StdTime") == 0)
            {
                startDimensionValue = this.Settings.SelectedStartTime as DimensionValue;
                endDimensionValue = this.Settings.SelectedEndTime as DimensionValue;
            }
            else
            {
                startDimensionValue = this.Settings.SelectedStartZ as DimensionValue;
                endDimensionValue = this.Settings.SelectedEndZ as DimensionValue;
            }
            return this._mdimInfoHelper.GetUnionOfAllDimensionValues(this.GetSelectedVariables(), dimensionName, startDimensionValue, endDimensionValue, false, true);
        }

        private void UpdateCurrentDisplaySliceVM(string name, bool isInit = false, bool isInvalidCDS = false)
        {
            var currentDisplaySliceVM = this.GetCurrentDisplaySliceVM();
            // Without a slice view model there is nothing to update, and the invalid-extent
            // rebuild is skipped too.
            if (currentDisplaySliceVM is null)
                return;
            if (isInvalidCDS)
                currentDisplaySliceVM.MultidimensionalExtent = this.PrepareMdimExtentDef();
            var hasRangeDimensionUpdated = false;
            if (name == "HasRangeDimension")
            {
                currentDisplaySliceVM.OnMultidimensionalExtentPropertyChanged("HasRangeDimension", (bool)this.Settings.HasRangeDimension);
                // This is true only when the range dimension is switched on, so that case also
                // resends the range values below.
                hasRangeDimensionUpdated = this.Settings.HasRangeDimension;
            }

            if (name == "SelectedVariables")
                currentDisplaySliceVM.OnMultidimensionalExtentPropertyChanged("Variables", this.GetSelectedVariables());

            if (name == "SelectedStartTime" || name == "SelectedEndTime")
                currentDisplaySliceVM.OnMultidimensionalExtentPropertyChanged("TimeValues", this.CreateTimeExtentTuple());

            if (name == "SelectedStartZ" || name == "SelectedEndZ" || hasRangeDimensionUpdated)
                currentDisplaySliceVM.OnMultidimensionalExtentPropertyChanged("RangeDimensionValues", this.CreateRangeExtentTuple());
        }

        /// <summary>
        /// A time range needs at least two start time values; null or a single value gives false.
        /// </summary>
        private bool CanDefineTimeRange => this.Settings.StartTimeValues != null && (this.Settings.StartTimeValues.Count) > 1;
    }
}
