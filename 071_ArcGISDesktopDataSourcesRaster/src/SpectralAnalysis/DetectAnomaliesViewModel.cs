/*
 * Drives one wizard page that runs the DetectImageAnomalies geoprocessing tool on the image held
 * in the shared wizard data. Settings is a dynamic observable bag that holds the method, cluster
 * count, statistics flag and background region. Any change to it marks the page dirty and invalid.
 * InitializeAsync builds the background-region picker and the processing command. A successful run
 * writes a CRF under the project home folder and stores its path in the wizard data for later
 * steps. Activation clears that stored output when the input image has changed, and
 * UninitializeAsync unhooks the handler and disposes the picker.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.ImageClassification;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis
{
    class DetectAnomaliesViewModel : AnomalyDetectionContentsProviderBase
    {
        public DetectAnomaliesViewModel(IContentsProviderHost host)
            : base(host, "ID_ADWZPG_DETECT", SpectralAnalysisResources.AnomalyCalculation)
        {
            Applies = true;
            IsValid = false;
            Settings = new ObservableDynamicObject();
            // RXD is the default method, so IsKMeans starts false to match it; OnSettingsChanged
            // only recomputes IsKMeans on later changes.
            Settings.AnomalyDetectionMethod = "RXD";
            Settings.AnomalyDetectionMethods = new List<object>
                {
                    CreateOptionRecord("RXD", SpectralAnalysisResources.RXD, SpectralAnalysisResources.RXDDesc),
                    CreateOptionRecord("UTD", SpectralAnalysisResources.UTD, SpectralAnalysisResources.UTDDesc),
                    CreateOptionRecord("KMEANS", SpectralAnalysisResources.KMEANS, SpectralAnalysisResources.KMEANSDesc),
                }.AsReadOnly();
            // The cluster count goes to the tool as text whatever method is chosen.
            Settings.NumberOfClusters = 1;
            Settings.RecomputeStats = true;
            Settings.BackgroundRegion = string.Empty;
            Settings.BackgroundRegionPicker = (LayerListViewModel)null;
            Settings.IsKMeans = false;
            // Starting empty means the first activation with a non-empty input image clears any
            // earlier DIAToolOutputRaster.
            Settings.PreviousDIAToolInputImage = string.Empty;
            Settings.BackgroundRegionInfoPopup = new { Title = SpectralAnalysisResources.BackgroundRegion, Description = SpectralAnalysisResources.BackgroundRegionInfoTip, HelpLink = (string)null };
        }

        /// <summary>
        /// Settings is dynamic, so its members are resolved at run time and a misspelled name fails
        /// only when that line runs.
        /// </summary>
        public dynamic Settings { get; private set; }

        public override Task InitializeAsync()
        {
            // Picking a layer stores its URI as BackgroundRegion, and the list offers only polygon
            // feature layers. The browse button's command fills the same setting from a catalog
            // item.
            Settings.BackgroundRegionPicker = new LayerListViewModel(
                (object selObj, string uri) => Settings.BackgroundRegion = uri,
                new List<Predicate<Layer>>() { ActiveViewLayerListBuilder.IsPolygonFeatureLayer },
                new RelayCommand(() => {
                    // Only the first browsed item is used; if nothing is returned the command does
                    // nothing.
                    var feature = RFxEditorUtils.ShowClippingGeometryBrowser(false)?.FirstOrDefault();
                    if (feature is IItemInternal eItem)
                    {
                        // Both the stored region and the picker text take the browsed item's
                        // catalog path.
                        dynamic itemInfo = eItem.ItemInfoValue;
                        Settings.BackgroundRegion = itemInfo.catalogPath;
                        if (Settings.BackgroundRegionPicker is LayerListViewModel pViewModel)
                            pViewModel.TextInput = itemInfo.catalogPath;
                    }
                    return;
                }, true), string.Empty, string.Empty, "_bgRgnPicker", "_bgRgnBrowseBtn", string.Empty, null, string.Empty, false);
            CreateProcessingCommand(
                new Func<Task>(async () =>
                {
                    try
                    {
                        // Outputs go to a folder under the project home folder. Errors while
                        // creating it are ignored and processing continues.
                        string outputDir = Path.Combine(Project.Current.HomeFolderPath, SpectralAnalysisResources.AnomalyDetection);
                        if (!Path.Exists(outputDir))
                        {
                            try { Directory.CreateDirectory(outputDir); } catch { }
                        }
                        // For input image "scene" and method RXD, the name is built from
                        // "ascore_scene_RXD" with the crf extension.
                        string outputRaster = Path.Combine(outputDir, ImageClassificationUtils.GetNewFileName($"ascore_{ADWizardData.InputImageName}_{Settings.AnomalyDetectionMethod}", "crf", false));
                        // The tool takes its arguments by position: input, output, method, cluster
                        // count, background region, statistics keyword.
                        List<GPToolInfo> gpTools = new List<GPToolInfo> 
                        { 
                            new GPToolInfo(SpectralAnalysisResources.DetectImageAnomalies,
                                "ia.DetectImageAnomalies",
                                new string[]
                                {
                                    ADWizardData.DIAToolInputImage,
                                    outputRaster,
                                    Settings.AnomalyDetectionMethod,
                                    $"{Settings.NumberOfClusters}",
                                    Settings.BackgroundRegion ?? string.Empty,
                                    Settings.RecomputeStats ? "RECOMPUTE_STATS" : "NOT_RECOMPUTE_STATS",
                                },
                                GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.AddToHistory,
                                showToolMessages: true),
                        };
                        var result = await ExecuteGPToolsAsync(gpTools, GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.AddToHistory);
                        // This is an assignment: IsValid takes the tool result. Only on success
                        // does the page become clean and the output path get recorded.
                        if (IsValid = result)
                        {
                            IsDirty = false;
                            ADWizardData.DIAToolOutputRaster = outputRaster;
                        }
                    }
                    catch(Exception ex) { DataSourcesRasterUtils.ProcessException(nameof(DetectAnomaliesViewModel), "InitializeAsync._onProcessCmd", ex); }
                }),
                new Func<bool>(() => !string.IsNullOrWhiteSpace(ADWizardData.DIAToolInputImage)));
            ((INotifyPropertyChanged)Settings).PropertyChanged += OnSettingsChanged;
            // The page starts dirty until a run succeeds.
            IsDirty = true;
            return base.InitializeAsync();
        }

        public override Task UninitializeAsync()
        {
            ((INotifyPropertyChanged)Settings).PropertyChanged -= OnSettingsChanged;
            // The picker is disposed before the reference is dropped.
            if (Settings.BackgroundRegionPicker is LayerListViewModel pViewModel)
                pViewModel.Dispose();
            Settings.BackgroundRegionPicker = null;
            return base.UninitializeAsync();
        }

        public override void OnWizardDataChanged()
        {
            // Any change to the wizard data makes this page applicable again.
            Applies = true;
        }

        public override Task OnBeforeActivateAsync()
        {
            // When the input image differs from the last one seen, the previous output belongs to
            // the old image and is cleared.
            if (ADWizardData.DIAToolInputImage != Settings.PreviousDIAToolInputImage)
            {
                ADWizardData.DIAToolOutputRaster = string.Empty;
                Settings.PreviousDIAToolInputImage = ADWizardData.DIAToolInputImage;
            }
            return Task.CompletedTask;
        }

        private void OnSettingsChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                // Only a method change recomputes IsKMeans, but every settings change sets the
                // page dirty and invalid, forcing a new run.
                if (e.PropertyName == "AnomalyDetectionMethod")
                    Settings.IsKMeans = Settings.AnomalyDetectionMethod == "KMEANS";
                IsDirty = true;
                IsValid = false;
            }
            catch (Exception ex) { DataSourcesRasterUtils.ProcessException(nameof(DetectAnomaliesViewModel), nameof(OnSettingsChanged), ex); }
        }

        /// <summary>
        /// Builds one entry for the method list, carrying the tool keyword as Value plus a display
        /// title and description.
        /// </summary>
        dynamic CreateOptionRecord(dynamic value, string title, string desc)
        {
            dynamic record = new ExpandoObject();
            record.Value = value;
            record.Title = title;
            record.Desc = desc;
            return record;
        }
    }
}
