/*
 * Sets up the current-slice display for a multidimensional raster layer. InitializeAsync stops
 * playback, checks the layer and the metadata helper, caches the variable-to-dimension map, the
 * dimension extents and the layer's active slice, then fills the UI settings. Property-change
 * handlers are detached for the whole rebuild and reattached in the finally block. On any invalid
 * input or failure, ResetSettings clears the UI settings. SetUISettings picks the selected
 * variable first, because the time and range-dimension settings and the playback texts depend on
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
    internal partial class CurrentDisplaySliceViewModel : CustomControl, IMultidimensionalExtentSync, IDisposable
    {
        /// <summary>
        /// Clears every variable, dimension and time list and selection so the control shows
        /// nothing to choose from.
        /// </summary>
        private void ResetSettings()
        {
            Settings.Variables = null;
            Settings.SelectedVariable = string.Empty;

            //range & temporal
            Settings.HasRangeDimension = false;
            Settings.RangeDimensions = null;
            Settings.SelectedRangeDimension = string.Empty;

            Settings.TimeValues = null;
            Settings.SelectedTime = null;

            //higher dimensions
            Settings.RangeDimensionValues = null;
            Settings.SelectedZ = null;
        }
        public async Task InitializeAsync(IInternalBasicRasterLayer rasterLyr, MultidimensionalInfoHelper2 mdimInfoHelper, string[] selectedVariables, List<(string variable, DimensionValue minExtent, DimensionValue maxExtent)> dimensionExtents)
        {
            try
            {
                // Settings are rewritten while handlers are off, so intermediate values trigger no
                // reactions; the finally block reattaches them on early returns and exceptions
                // too.
                DisconnectPropChanged();
                bool isPlaying = false;
                // Time and range playback are both stopped on every reinitialization.
                Settings.IsPlayingTime = isPlaying;
                Settings.IsPlayingRange = isPlaying;

                if (rasterLyr is null
                 || !rasterLyr.IsMultidimensional)
                {
                    ResetSettings();
                    return;
                }

                _mdimInfoHelper = mdimInfoHelper;
                // A null or invalid helper gives no dimension metadata to show, so the settings
                // are cleared.
                if (_mdimInfoHelper is null
                    || (_mdimInfoHelper != null && !_mdimInfoHelper.IsValid))
                {
                    ResetSettings();
                    return;
                }

                _varToDimsMap = _mdimInfoHelper.GetDimensionsForAllVariables();
                _isOutputWithoutVariable = _mdimInfoHelper.GetPropertyValue<bool>("DEFAULT", "IsOutputWithoutVariable");

                _dimensionExtents = dimensionExtents;

                // This lookup depends on _dimensionExtents being assigned on the line above.
                _timeExtent = GetDimensionExtent("StdTime");
                _activeSliceDef = await rasterLyr.GetActiveSliceAsync();
                // Earlier dimension values and Z and time selections are dropped, so SetUISettings
                // starts from no prior selection.
                _lastDimensionValues.Clear();
                Settings.SelectedTime = null;
                Settings.SelectedZ = null;

                // This must run after _activeSliceDef and _isOutputWithoutVariable are set, since
                // both decide the selected variable.
                SetUISettings(selectedVariables);
                SetupPlaybackCommands();
                await VerifyActiveSliceRangeDimensionValuesAsync();
            }
            catch (Exception ex)
            {
                // The exception is reported and not rethrown; the control is left with cleared
                // settings.
                DataSourcesRasterUtils.ProcessException("CurrentDisplaySliceViewModel", "InitializeAsync", ex);
                ResetSettings();
            }
            finally
            {
                ConnectPropChanged();
            }
        }

        private async Task VerifyActiveSliceRangeDimensionValuesAsync()
        {
        }

        #region UI Displays
        private void SetUISettings(string[] selectedVariables)
        {
            Settings.Variables = selectedVariables?.ToList()?.AsReadOnly();

            // For example, with variables ["temp","salt"] and active slice variable "salt", "salt"
            // is chosen. With no active slice, no match, or output without a variable, the first
            // entry, "temp", is used. A null array gives null.
            string selectedVar = !(_activeSliceDef is null) && !_isOutputWithoutVariable ? selectedVariables?.FirstOrDefault(variable => variable == _activeSliceDef.VariableName) : null;
            if (string.IsNullOrWhiteSpace(selectedVar))
            {
                selectedVar = selectedVariables?.FirstOrDefault();
            }
            Settings.SelectedVariable = selectedVar;

            SetTimeSettings(selectedVar, _activeSliceDef);
            // The string returned here fills the placeholder of the three playback resource texts
            // below.
            string rd = SetRangeDimensionSettings(selectedVar, _activeSliceDef);

            Settings.PlaySlicesStdTimeDesc = string.Format(LocalResources.MdimRasterResources.PlaySlicesStdTimeDesc, rd);
            Settings.PlaySlicesRangeDim = string.Format(LocalResources.MdimRasterResources.PlaySlicesRangeDim, rd);
            Settings.PlaySlicesRangeDimDesc = string.Format(LocalResources.MdimRasterResources.PlaySlicesRangeDimDesc, rd);
        }
        #endregion
    }
}
