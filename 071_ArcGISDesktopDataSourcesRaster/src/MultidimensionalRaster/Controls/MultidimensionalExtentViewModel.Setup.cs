/*
 * Builds and tears down the view model's multidimensional extent settings for a raster layer.
 * Initialize runs SetupAsync, which takes the given layer or else the most recently selected one
 * in the table of contents, loads its multidimensional info and current extent, then fills
 * variables, time and range extents, toggle commands and the area-of-interest picker before
 * initializing the current display slice view model. Only after setup finishes are the gallery
 * state updated and events connected. Dispose undoes the variable subscriptions, settings objects
 * and event connections.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.MultidimensionalRaster.Controls
{
    internal partial class MultidimensionalExtentViewModel : CustomControl, IDisposable
    {
        #region IDisposable Support
        public void Dispose()
        {
            // Repeated Dispose calls do nothing, because the flag is set once all cleanup has
            // finished.
            if (_disposed)
                return;

            // Each variable info is detached from OnVariableChecked before it is disposed, so the
            // items no longer reference this view model.
            foreach (var item in Settings.VariableInfos)
            {
                ((INotifyPropertyChanged)item).PropertyChanged -= OnVariableChecked;
                (item as IDisposable)?.Dispose();
            }
            (Settings.AOIPickerVM as RasterFunctionEditor.LayerListViewModel)?.Dispose();
            (Settings as IDisposable)?.Dispose();

            DisconnectFromEvents();

            _disposed = true;
        }
        #endregion

        /// <summary>
        /// Settings is dynamic, so members such as SelectedStartTime are resolved at run time and a
        /// misspelled name fails only when that line executes.
        /// </summary>
        public dynamic Settings
        {
            get { return _settings; }
        }

        private (DimensionValue Start, DimensionValue End) CreateTimeExtentTuple()
        {
            // The `as` casts give null for any selection that is not a DimensionValue, so either
            // element of the tuple may be null.
            var start = Settings.SelectedStartTime as DimensionValue;
            var end = Settings.SelectedEndTime as DimensionValue;
            return (start, end);
        }

        private (DimensionValue Start, DimensionValue End) CreateRangeExtentTuple()
        {
            var start = Settings.SelectedStartZ as DimensionValue;
            var end = Settings.SelectedEndZ as DimensionValue;
            return (start, end);
        }

        private IMultidimensionalExtentSync GetCurrentDisplaySliceVM()
        {
            return DataSourcesRasterUtils.GetPluginDataContext<IMultidimensionalExtentSync>(
                "esri_datasourcesraster_currentDisplaySliceControl");
        }

        private async Task SetupAsync(
            IInternalBasicRasterLayer rasterLyr = null)
        {
            try
            {
                if (rasterLyr == null)
                    rasterLyr = DataSourcesRasterModule.MapTOC_MostRecentlySelectedRasterLayer;
                // If no layer is found or the layer is not multidimensional, Settings is left as
                // it was.
                if (rasterLyr == null || !rasterLyr.IsMultidimensional)
                    return;

                await _mdimInfoHelper.InitializeAsync(rasterLyr as Layer);
                if (!_mdimInfoHelper.IsValid)
                    return;

                var mdimExtentDef = await rasterLyr.GetMultidimensionalExtentAsync();
                // A layer without an extent definition passes null subset definitions to every
                // setup step below.
                var subsetDefs = mdimExtentDef?.SubsetDefinitions;

                Settings.IsOutputWithoutVariable = _mdimInfoHelper.GetPropertyValue<bool>(
                    "DEFAULT", "IsOutputWithoutVariable");

                var rangeDim = _mdimInfoHelper.GetPropertyValue<string>(
                    "DEFAULT", "RangeDimensionName");
                // "StdZ" is used when the property is missing, empty or only whitespace.
                Settings.RangeDimensionName = !string.IsNullOrWhiteSpace(rangeDim) ? rangeDim : "StdZ";

                var XYdims = await QueuedTask.Run(() => _mdimInfoHelper.GetMultidimensionalNames());
                SetupVariables(subsetDefs, XYdims);

                SetupTimeExtent(subsetDefs);
                SetupRangeExtent(subsetDefs);

                SetupDimensionValueToggleRangeCmds();

                SetupAOIPicker(mdimExtentDef?.AreaOfInterest);

                await InitializeCurrentDisplaySliceVMAsync();
            }
            catch (Exception ex)
            {
                // The failure is reported and swallowed, so Initialize still goes on to update the
                // gallery and connect events.
                DataSourcesRasterUtils.ProcessException(
                    "MultidimensionalExtentViewModel",
                    "SetupAsync", ex, "");
            }
        }

        /// <summary>
        /// This is async void, so its callers cannot await it, and events are connected only after
        /// setup completes.
        /// </summary>
        private async void Initialize()
        {
            await SetupAsync();
            UpdateAnalysisGalleryState();
            ConnectToEvents();
        }
    }
}
