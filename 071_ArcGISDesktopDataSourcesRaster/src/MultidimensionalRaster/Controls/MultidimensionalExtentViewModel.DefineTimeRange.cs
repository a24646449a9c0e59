/*
 * Toggles between a single time and a start-to-end time range, rebuilding the time choices and
 * display slice before updating the extent definition, and decides whether a Z range can be
 * defined.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
	internal partial class MultidimensionalExtentViewModel : CustomControl, IDisposable
	{
		private async Task OnDefineTimeRangeAsync()
		{
			try
			{
				// Suppresses property-change reactions while settings are rewritten; the finally
				// block clears it even on failure.
				_ignorePropChange = true;
				Settings.EnableEndTime = !Settings.EnableEndTime;
				SetupStartTime(Settings.SelectedStartTime, Settings.EnableEndTime);
				SetupEndTime(Settings.EnableEndTime, Settings.SelectedStartTime, Settings.SelectedEndTime);
				UpdateCurrentDisplaySliceVM("SelectedStartTime", false, false);
				await UpdateMdimExtentDefAsync();
			}
			catch (Exception ex)
			{
				DataSourcesRasterUtils.ProcessException("MultidimensionalExtentViewModel", "OnDefineTimeRangeAsync", ex, "");
			}
			finally
			{
				_ignorePropChange = false;
			}
		}

		private bool CanDefineZRange
		{
			get
			{
				// Needs at least two start Z values; a null list or a single value gives false.
				return Settings.HasRangeDimension && Settings.StartZValues != null && Settings.StartZValues.Count > 1;
			}
		}
	}
}
