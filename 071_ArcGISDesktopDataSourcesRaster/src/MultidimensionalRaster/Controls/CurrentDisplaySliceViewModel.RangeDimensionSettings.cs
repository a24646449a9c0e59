/*
 * Updates the slice view model's range-dimension settings when a variable is selected, and fills
 * the active display definition with values for the dimensions that are not shown.
 * SetRangeDimensionSettings works out whether the variable has a range dimension and keeps the
 * last Z value when that flag turns off. It then refreshes the list of dimensions and passes the
 * choice of name and values to GetRangeDimensionName and SetRangeDimensionValues. When no display
 * definition is passed and several dimensions exist, SetHiddenRangeDimensionValues writes the
 * remaining dimensions into the shared _activeSliceDef.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
	internal partial class CurrentDisplaySliceViewModel : CustomControl, IMultidimensionalExtentSync, IDisposable
	{
		private string SetRangeDimensionSettings(string selectedVariable, CIMRasterMultidimensionalDisplayDefinition activeSliceDef = null)
		{
			// Despite its name, this flag is true when a range dimension exists, read from the
			// passed definition or, when that is null or false, looked up for the variable.
			bool noRangeDimensionInDisplayDef = activeSliceDef?.HasRangeDimension ?? false;
			if (!noRangeDimensionInDisplayDef)
			{
				noRangeDimensionInDisplayDef = _mdimInfoHelper.GetPropertyValue<bool>(selectedVariable, "HasRangeDimension");
			}
			// isConfigured is true only on a change from no range dimension to having one, and
			// SetRangeDimensionValues receives it.
			var isConfigured = !((bool)Settings.HasRangeDimension) && noRangeDimensionInDisplayDef;
			if ((bool)Settings.HasRangeDimension && !noRangeDimensionInDisplayDef && !string.IsNullOrEmpty(Settings.SelectedRangeDimension))
			{
				// When the range dimension goes away, the current Z value is stored under its
				// dimension name before the settings change.
				_lastDimensionValues[(string)Settings.SelectedRangeDimension] = Settings.SelectedZ as DimensionValue;
			}
			Settings.HasRangeDimension = noRangeDimensionInDisplayDef;

			string[] supportedDimensions = _mdimInfoHelper.GetSupportedDimensionNames(selectedVariable)
				.Where(dim => dim != "StdTime")
				.ToArray();
			// StdTime is excluded, and an empty list falls back to the default options.
			Settings.RangeDimensions = supportedDimensions != null && supportedDimensions.Any() ? supportedDimensions : _defatulRangeDimensionOptions;
			string selectedRangeDimension = GetRangeDimensionName(selectedVariable, noRangeDimensionInDisplayDef, Settings.RangeDimensions, activeSliceDef);
			SetRangeDimensionValues(selectedVariable, selectedRangeDimension, isConfigured, activeSliceDef);
			if (activeSliceDef is null && noRangeDimensionInDisplayDef && supportedDimensions.Length > 1)
				SetHiddenRangeDimensionValues(selectedVariable, supportedDimensions, selectedRangeDimension);

			return selectedRangeDimension;
		}

		private void SetHiddenRangeDimensionValues(string selectedVariable, string[] rangeDimensions, string newRangeDimName)
		{
            List<CIMRangeDimensionValue> hiddenRangeDimensionValue = null;
			foreach (var dimension in rangeDimensions
                .Where(dim => dim != newRangeDimName))
			{
                if (dimension == _activeSliceDef.RangeDimensionName)
                {
                    _activeSliceDef.RangeDimensionValue = null;
                    // Clearing the value first means GetRangeDimensionValue receives null, so the
                    // value is computed anew.
                    _activeSliceDef.RangeDimensionValue = GetRangeDimensionValue(selectedVariable, dimension, _activeSliceDef.RangeDimensionValue);
                }
                else
                {
                    var activeValue = _activeSliceDef.AdditionalDimensionValues?.FirstOrDefault(rdv => rdv.RangeDimensionName == dimension);
					if (activeValue is not null)
					{
						var range = GetRangeDimensionValue(selectedVariable, dimension, activeValue.RangeDimensionValue);
						hiddenRangeDimensionValue = hiddenRangeDimensionValue ?? new();
						hiddenRangeDimensionValue.Add(new CIMRangeDimensionValue()
						{
							RangeDimensionName = dimension,
							RangeDimensionValue = range
						});
					}
                    else if(string.IsNullOrWhiteSpace(_activeSliceDef.RangeDimensionName))
                    {
                        // With no primary range dimension yet, the first dimension not found among
                        // the additional values becomes the primary one, and later ones fall to
                        // the else branch; for [depth, height, wavelength] with depth chosen,
                        // height becomes primary and wavelength is added as an additional value.
                        _activeSliceDef.RangeDimensionName = dimension;
                        _activeSliceDef.RangeDimensionValue = null;
                        _activeSliceDef.RangeDimensionValue = GetRangeDimensionValue(selectedVariable, dimension, null);
                    }
                    else
					{
						var range = GetRangeDimensionValue(selectedVariable, dimension, null);
						hiddenRangeDimensionValue = hiddenRangeDimensionValue ?? new();
						hiddenRangeDimensionValue.Add(new CIMRangeDimensionValue()
						{
							RangeDimensionName = dimension,
							RangeDimensionValue = range
						});
					}
                }
			}
            _activeSliceDef.HasRangeDimension = true;
            // The additional values are replaced only when at least one was built; otherwise the
            // existing array is kept.
            if (hiddenRangeDimensionValue != null && hiddenRangeDimensionValue.Any())
            {
                _activeSliceDef.AdditionalDimensionValues = hiddenRangeDimensionValue.ToArray();
            }
        }
    }
}
