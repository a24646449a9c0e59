/*
 * Fills the view model's Settings with the time and Z dimension choices for the currently selected
 * variables. SetupTimeExtent records whether any selected variable has time, then either clears
 * start and end time or passes the first "StdTime" subset to PopulateDimensions. Each method
 * returns early when Settings or _mdimInfoHelper is null. The end-time and start-Z value lists
 * come from the helper's union of dimension values across the selected variables.
 */
using System;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
	internal partial class MultidimensionalExtentViewModel : CustomControl, IDisposable
	{
		private void SetupEndTime(bool enableEndTime, DimensionValue startTime, DimensionValue endTime)
		{
			if (Settings == null)
				return;
			if (_mdimInfoHelper == null)
				return;

			Settings.EnableEndTime = enableEndTime;

			var endTimeValues = _mdimInfoHelper.GetUnionOfAllDimensionValues(GetSelectedVariables(), "StdTime", startTime, null, false, true);
			Settings.EndTimeValues = enableEndTime ? endTimeValues : null;
			// When enabled with no endTime given, the selection defaults to the last value in the
			// list, or null if the list is null or empty.
			Settings.SelectedEndTime = enableEndTime ? (endTime ?? endTimeValues?.LastOrDefault()) : null;
		}

		private void SetupTimeExtent(CIMRasterDimensionalDefinition[] mdimSubsets)
		{
			if (Settings == null)
				return;
			if (_mdimInfoHelper == null)
				return;

			// HasTime is assigned before the test, so it is left false when the method returns
			// here.
			if (!(Settings.HasTime = _mdimInfoHelper.HasAtLeastOnePropertyValue(GetSelectedVariables(), "HasTime")))
				return;

			// A null subset array is treated the same as having no "StdTime" subset.
			var timesubset = (mdimSubsets is null) ? null : mdimSubsets.Where((item) => item.DimensionName == "StdTime")?.FirstOrDefault();
			if (timesubset is null)
			{
				SetupStartTime(null, false);
				SetupEndTime(false, null, null);
				return;
			}

			PopulateDimensions("StdTime", timesubset);
		}

		private void SetupStartZ(DimensionValue startZ, bool hasEndZ, bool enableStartZ = true)
		{
			if (Settings == null)
				return;
			if (_mdimInfoHelper == null)
				return;

			// Z values are cleared only when there is no start value and start Z is disabled; an
			// enabled call with a null startZ still loads the list.
			if (startZ == null && !enableStartZ)
			{
				Settings.StartZValues = null;
				Settings.SelectedStartZ = null;
				return;
			}

			var startZValues = _mdimInfoHelper.GetUnionOfAllDimensionValues(GetSelectedVariables(), Settings.RangeDimensionName as string, null, null, !hasEndZ, true);
			Settings.StartZValues = startZValues;
			// An "all" start value paired with an end Z is replaced by the first listed value;
			// otherwise a null startZ falls back to that first value.
			if (startZ?.IsAll == true && hasEndZ)
				Settings.SelectedStartZ = startZValues?.FirstOrDefault();
			else
				Settings.SelectedStartZ = startZ ?? startZValues?.FirstOrDefault();
		}
	}
}
