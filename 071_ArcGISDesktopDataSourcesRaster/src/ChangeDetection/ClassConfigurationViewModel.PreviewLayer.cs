/*
 * Builds and refreshes a change-detection preview layer for the class configuration step.
 * PrepareComputeChangeParamsJSONAsync collects the filter and color settings, the selected from
 * and to classes, the optional slices and the processing extent into a dictionary, then serializes
 * it to a JSON string. OnAddOrUpdatePreviewLayerAsync creates the layer from the two rasters on
 * first use and stores it in _previewLayer. While _previewLayer is set, later calls send freshly
 * built parameters to that layer's URI instead. The select-all and unselect-all command handlers
 * pass a true or false flag to shared helpers.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.ChangeDetection
{
    internal partial class ClassConfigurationViewModel : ChangeDetectionContentsProviderBase
    {
        #region Private Methods

        /// <summary>
        /// When IsComparingUnchangedPixels is set, toClasses reuses the from-class selection, so
        /// both sides list the same classes. A null selection becomes a null entry rather than an
        /// exception.
        /// </summary>
        private async Task<string> PrepareComputeChangeParamsJSONAsync()
        {
            // Prepare the arguments
            Dictionary<string, object> computeChangeParams = new()
            {
                { "method", 2 },
                { "keepMethod", Settings.SelectedFilterMethod },
                { "useColorMethod", Settings.SelectedTransitionColorMethod },
                { "fromClasses", GetSelectedFromClasses()?.ToArray() },
                { "fromClassNameField", CDWizardData?.FromClassNameField },
                { "toClasses", Settings.IsComparingUnchangedPixels ? GetSelectedFromClasses()?.ToArray() : GetSelectedToClasses()?.ToArray() },
                { "toClassNameField", CDWizardData?.ToClassNameField },
            };

            // For raster dataset input
            if (CDWizardData?.FromSlice != null && CDWizardData?.ToSlice != null)
            {
                // Slices are added only when both exist, so a lone from or to slice is dropped and
                // the pair stays matched.
                computeChangeParams.Add("fromSlice", CDWizardData.FromSlice.ToJson());
                computeChangeParams.Add("toSlice", CDWizardData.ToSlice.ToJson());
            }

            // Check the validation of the processing extent
            var processingExtentInfo = await GetProcessingExtentInfoAsync();
            // Item1 is the extent string and Item2 the clipping flag. The flag is sent only with a
            // non-blank extent, so a blank extent leaves both keys out.
            string processingExtent = processingExtentInfo.Item1;
            bool useFeaturesForClipping = processingExtentInfo.Item2;

            // Process the processing extent if available 
            if (!string.IsNullOrWhiteSpace(processingExtent))
            {
                computeChangeParams.Add("processingExtent", processingExtent);
                computeChangeParams.Add("useFeaturesForClipping", useFeaturesForClipping);
            }

            return RFxEditorUtils.JsonToString(computeChangeParams);
        }

        // Add or update the change detection preview layer
        private async Task OnAddOrUpdatePreviewLayerAsync()
        {
            try
            {
                // Create the preview layer if not existing
                if (_previewLayer == null)
                {
                    var _FromRasterIIV = await GetItemInfoValueAsync(CDWizardData?.FromRaster);
                    // Without a from-raster value no layer can be built. The method returns and
                    // _previewLayer stays null, so the next call tries creation again.
                    if (!_FromRasterIIV.HasValue || _FromRasterIIV == default)
                        return;
                    var _ToRasterIIV = await GetItemInfoValueAsync(CDWizardData?.ToRaster);
                    // A missing to-raster falls back to a default ItemInfoValue. The nullable then
                    // holds a value, so the .Value read below does not throw.
                    if (!_ToRasterIIV.HasValue || _ToRasterIIV == default)
                        _ToRasterIIV = default(ItemInfoValue);

                    var computChangeParams = await PrepareComputeChangeParamsJSONAsync();

                    _previewLayer = await DataSourcesRasterModule.CreateComputeChangePreviewLayerAsync(
                        Project.Current.GetID(),
                        DataSourcesRasterModule.MappingInternal.ActiveMapView?.Map?.URI,
                        _FromRasterIIV.Value,
                        _ToRasterIIV.Value,
                        computChangeParams);

                    // The caption switches to the update text only when creation returns a layer.
                    // A null result leaves both the caption and _previewLayer unchanged, so
                    // creation is retried.
                    if (_previewLayer != null)
                        UpdatePreviewCommandCaption(ChangeDetectionResources.UpdatePreview);
                } // Just update it if it's there
                else
                {
                    var computChangeParams = await PrepareComputeChangeParamsJSONAsync();
                    await DataSourcesRasterModule.UpdateComputeChangePreviewLayerAsync(
                        _previewLayer.GetFullURI(),
                        computChangeParams);
                }
            }
            catch (Exception ex)
            {
                // Failures from either creation or update are passed to ProcessException along
                // with the class and method names instead of being rethrown. The awaiting command
                // therefore sees a completed task.
                DataSourcesRasterUtils.ProcessException(
                    nameof(ClassConfigurationViewModel) + "",
                    nameof(OnAddOrUpdatePreviewLayerAsync),
                    ex);
            }
        }

        private Task OnAddOrUpdatePreviewLayer()
        {
            return OnAddOrUpdatePreviewLayerAsync();
        }

        private bool CanAddOrUpdatePreviewLayer()
        {
            // The preview command is enabled whenever a from-raster path is set. A missing
            // to-raster does not disable it, which matches the fallback used during creation.
            return !string.IsNullOrWhiteSpace(CDWizardData?.FromRaster);
        }

        private void OnSelectAllFromClasses(object classGroupObj)
        {
            OnSelectAllClasses(classGroupObj, true);
        }

        private bool CanSelectAllFromClasses(object classGroupObj)
        {
            // The group is cast with as, so a non-string argument reaches CanSelectAllClasses as
            // null. Select-all and unselect-all share this same check.
            return CanSelectAllClasses(classGroupObj as string);
        }

        private void OnUnSelectAllFromClasses(object classGroupObj)
        {
            OnSelectAllClasses(classGroupObj, false);
        }

        private bool CanUnSelectAllFromClasses(object classGroupObj)
        {
            return CanSelectAllClasses(classGroupObj as string);
        }
        #endregion

        #region Public Methods

        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();
        }
        #endregion
    }
}
