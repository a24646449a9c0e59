/*
 * Toggles playback of a dimension range. Each call flips the playing flag, and a call that starts
 * playback steps SelectedZ through the range values every 2.5 seconds, forward or backward with
 * wraparound, until another call clears the flag. The variable and time locks and the map-range
 * suppression flag hold while playing and are reset in finally.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
    // **************************************************
    // INTERNAL USE ONLY
    // **************************************************
    internal partial class CurrentDisplaySliceViewModel : CustomControl, IMultidimensionalExtentSync, IDisposable
    {
        private async Task OnPlayRangeAsync()
        {
            try
            {
                _ignoreMapRangeChanged = true;
                // Both locks read the flag before it flips, so starting playback locks the
                // variable, and time is locked when starting or when there are no time values.
                Settings.LockVariable = !Settings.IsPlayingRange;
                Settings.LockTime = Settings.TimeValues == null || !Settings.IsPlayingRange;
                Settings.IsPlayingRange = !Settings.IsPlayingRange;

                if (!Settings.IsPlayingRange)
                    return;

                // Any other collection type gives null and ends playback at once.
                List<DimensionValue> rangeValues = (Settings.RangeDimensionValues as ReadOnlyCollection<DimensionValue>)?.ToList();
                if (rangeValues == null)
                    return;

                // If SelectedZ is not in the range, IndexOf gives -1 and the loop never runs.
                int index = rangeValues.IndexOf(Settings.SelectedZ as DimensionValue);
                while (Settings.IsPlayingRange && index >= 0)
                {
                    Settings.SelectedZ = rangeValues.ElementAt(index);

                    await Task.Delay(2500);
                    if (Settings.IsRangeDirectionForward)
                    {
                        // With 3 values, index 2 becomes 3, which is above 2, so it wraps to 0.
                        if (++index > rangeValues.Count - 1)
                            index = 0;
                    }
                    else
                    {
                        if (--index < 0)
                            index = rangeValues.Count - 1;
                    }
                }
            }
            catch (Exception e)
            {
                DataSourcesRasterUtils.ProcessException("CurrentDisplaySliceViewModel", "OnPlayRangeAsync", e, "");
            }
            finally
            {
                // This also runs on a stopping call's early return, so either call resets the
                // state.
                Settings.IsPlayingRange = Settings.LockVariable = false;
                Settings.LockTime = Settings.TimeValues == null;
                _ignoreMapRangeChanged = false;
            }
        }
    }
}
