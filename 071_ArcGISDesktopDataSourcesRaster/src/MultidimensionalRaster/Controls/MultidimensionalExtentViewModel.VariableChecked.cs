/*
 * Responds to a variable checkbox changing its checked state by rebuilding the shared Settings:
 * the selected-variable label, whether the selected variables have time or a range dimension, and
 * the start and end time and Z setups. It then refreshes the current display slice for the
 * variable and range-dimension changes and awaits an update of the multidimensional extent
 * definition. _ignorePropChange stays true for the whole update and is reset in finally, even when
 * an exception is reported.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Geoprocessing;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
	internal partial class MultidimensionalExtentViewModel : CustomControl, IDisposable
	{
		/// <summary>
		/// Handling the Checked event of the variables checkboxes.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private async void OnVariableChecked(object sender, PropertyChangedEventArgs e)
		{
			// Changes to any other property of a variable item are ignored.
			if (e.PropertyName != "IsChecked")
				return;
			try
			{
				_ignorePropChange = true;
				ReadOnlyCollection<dynamic> variableInfos = Settings.VariableInfos as ReadOnlyCollection<dynamic>;
				if (variableInfos != null)
				{
					int? count = variableInfos.Where(item => item.IsChecked)?.ToList()?.Count();

					if (Settings.SelectedVariable != null)
					{
						Settings.SelectedVariable.SelectedItemText = count != 1
							? MdimRasterResources.MultipleSelected
							: variableInfos.Where(item => item.IsChecked)?.FirstOrDefault()?.Name;
					}
					// The assignment stores the result in Settings.HasTime, so time setups are
					// reset only when at least one selected variable has time.
					if (Settings.HasTime = _mdimInfoHelper.HasAtLeastOnePropertyValue(GetSelectedVariables(), "HasTime"))
					{
						SetupStartTime(Settings.HasTime ? new DimensionValue("", "", true) : null);
						SetupEndTime();
						Settings.EnableEndTime = false;
					}
					Settings.HasRangeDimension = _mdimInfoHelper.HasAtLeastOnePropertyValue(GetSelectedVariables(), "HasRangeDimension");
					if (!Settings.HasRangeDimension)
					{
						SetupStartZ(null);
						SetupEndZ();
					}
					else
					{
						SetupStartZ(Settings.SelectedStartZ ?? new DimensionValue("", "", false), false);
					}
					// End Z is disabled whether or not a range dimension applies.
					Settings.EnableEndZ = false;
					UpdateCurrentDisplaySliceVM("SelectedVariables");
					UpdateCurrentDisplaySliceVM("HasRangeDimension");
					// Because the method is async void, failures from this await are caught below.
					await UpdateMdimExtentDefAsync();
				}
			}
			catch (Exception ex)
			{
				DataSourcesRasterUtils.ProcessException("MultidimensionalExtentViewModel", nameof(OnVariableChecked), ex, "");
			}
			finally
			{
				_ignorePropChange = false;
			}
		}
	}
}
