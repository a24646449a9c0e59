/*
 * Reacts to changes of the selected variable, time, range dimension or Z in the settings by
 * updating dependent dimension values, remembering the last chosen value per dimension, and then
 * rebuilding the display definition and refreshing the map view's time and range. A semaphore
 * makes each update run to completion before the next one starts, and any exception is passed to
 * the shared exception handler.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.ComponentModel;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
	internal partial class CurrentDisplaySliceViewModel : CustomControl, IMultidimensionalExtentSync, IDisposable
	{
		private async void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (_ignorePropChange)
				return;
			if (e.PropertyName != "SelectedVariable" && e.PropertyName != "SelectedTime" && e.PropertyName != "SelectedRangeDimension" && e.PropertyName != "SelectedZ")
			{
				return;
			}
			// The lock is taken before the try block, so the finally releases it only after a
			// successful wait.
			await _updateMdimExtentAndDisplaySliceLock.WaitAsync();
			try
			{
				try
				{
					if (sender == Settings && IsValid)
					{
						MapView mapView = GetMapView();
						if (!(mapView == null))
						{
							if (e.PropertyName == "SelectedVariable")
							{
								UpdateTimeDimensionValues();
								UpdateRangeDimensionSettings();
							}
							else if (e.PropertyName == "SelectedRangeDimension")
							{
								UpdateRangeDimensionValues();
								await SetMapActiveRangeAsync(mapView, Settings.SelectedRangeDimension);
							}
							else if (e.PropertyName == "SelectedZ")
							{
								if (!string.IsNullOrEmpty(Settings.SelectedRangeDimension) && Settings.SelectedZ != null)
								{
									_lastDimensionValues[Settings.SelectedRangeDimension] = Settings.SelectedZ as DimensionValue;
								}
							}
							else if (e.PropertyName == "SelectedTime")
							{
								bool lockTime = false;
								// If LockTime does not parse as a boolean, TryParse leaves
								// lockTime false, so the time is still recorded.
								bool.TryParse(Settings.LockTime.ToString(), out lockTime);
								if (!lockTime)
								{
									DimensionValue value = Settings.SelectedTime as DimensionValue;
									if (value != null)
									{
										_lastDimensionValues["StdTime"] = value;
									}
								}
							}
							// Only a variable change asks the display definition to recompute its
							// time dimension.
							await UpdateMdimDisplayDefAsync(updateTimeDimension: e.PropertyName == "SelectedVariable");
							await RefresMapViewTimeAndRange(mapView, e.PropertyName);
						}
					}
				}
				catch (Exception exception)
				{
					DataSourcesRasterUtils.ProcessException("CurrentDisplaySliceViewModel", "OnPropertyChanged", exception);
				}
			}
			finally
			{
				_updateMdimExtentAndDisplaySliceLock.Release();
			}
		}
	}
}
