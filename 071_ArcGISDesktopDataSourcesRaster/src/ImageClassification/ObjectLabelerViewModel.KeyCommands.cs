/*
 * Routes object-labeling commands by their command ID to image navigation, semantic object
 * detection and multi-click interactive segmentation. For auto detection, it moves to the first
 * image, then runs detection on each raster item and advances to the next. Before each image it
 * checks a cancelable progressor field, and the stop command cancels that same field, so the two
 * commands work together through it. The multi-click start and stop commands set the mode flags
 * from the results of the segmentation service calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
    internal partial class ObjectLabelerViewModel : TrainingSamplesManagerViewModel, IObjectLabelerSync
    {
        /// <summary>
        /// Because the method is async void, callers cannot await it, so a stop command can be
        /// handled while the auto loop is suspended at one of its awaits.
        /// </summary>
        public async void AutoSemanticObjectDetectionImplAsync(string commandID)
        {
            switch (commandID)
            {
                case "esri_datasourcesraster_objectLabelingPreviousImageCmd":
                    await ImageCollectionVM.OnNavigateToItem("__PREVIOUS__");
                    break;

                case "esri_datasourcesraster_objectLabelingNextImageCmd":
                    await ImageCollectionVM.OnNavigateToItem("__NEXT__");
                    break;

                case "esri_datasourcesraster_objectLabelingRunSemanticObjectDetectionCmd":
                    await SamplesManagerVM?.SemanticObjectDetectionVM?.InvokeSemanticObjectDetection(false);
                    break;

                case "esri_datasourcesraster_objectLabelingRunAutoSemanticObjectDetectionCmd":
                    // The search text is null when either view model is null, and a null or empty
                    // search text skips the whole auto run.
                    var searchText = SamplesManagerVM?.SemanticObjectDetectionVM?.Settings.SearchText;
                    if (!string.IsNullOrEmpty(searchText))
                    {
                        // create a cancelable progress dialog - for now, don't need callback to cancel
                        _autoSemanticObjectDetectionProgressor?.Dispose();
                        // Any earlier progressor is disposed before this one replaces it, so the
                        // stop command always cancels the token of the current run.
                        _autoSemanticObjectDetectionProgressor = new CancelableProgressorSource(
                            string.Format(RasterResources.AutoSemanticObjectDetection, searchText),
                            RasterResources.CancelAutoSemanticObjectDetection);

                        // make sure we first land on the first image for auto 
                        await ImageCollectionVM.OnNavigateToItem("__FIRST__", showStatus: true);

                        // step thru each image and invoke semantic detection...
                        for(int index = 0; index < ImageCollectionVM.RasterItems.Count; index++)
                        {
                            // Cancellation is checked only between images, so a detection already
                            // under way finishes first, and return leaves the method at once. The
                            // navigation after each image gets true for every image but the last;
                            // with three items that is true for indexes 0 and 1 and false for 2.
                            if (_autoSemanticObjectDetectionProgressor.CancellationTokenSource.IsCancellationRequested)
                                return;
                            // auto labeling command
                            await SamplesManagerVM?.SemanticObjectDetectionVM.InvokeSemanticObjectDetection(true);
                            // go to the next image
                            await ImageCollectionVM.OnNavigateToItem("__NEXT__", index < ImageCollectionVM.RasterItems.Count - 1);
                        }
                    }
                    break;

                case "esri_datasourcesraster_objectLabelingStopAutoSemanticObjectDetectionCmd":
                    // cancel thru cancelable thread
                    _autoSemanticObjectDetectionProgressor?.CancellationTokenSource?.Cancel();
                    break;

                case "esri_datasourcesraster_objectLabelingStartMultiClickInteractiveSegmentationCmd":
                    var progressDialog = new ProgressDialog(ImageClassificationResources.EnableMulticlickInteractiveSegmentation, false);
                    progressDialog.Show();

                    // The mode flag takes the boolean returned by the start call, while the
                    // new-feature flag is set to true whatever that result is.
                    IsInteractiveSegmentationInMulticlickMode = await StartMulticlickInteractiveSegmentationAsync();
                    IsMulticlickModeNewFeature = true;
                    progressDialog.Hide();
                    break;

                case "esri_datasourcesraster_objectLabelingStopMultiClickInteractiveSegmentationCmd":
                    using (var progressor = new ProgressorSource(
                        ImageClassificationResources.DisableMulticlickInteractiveSegmentation,
                        false))
                    {
                        // StopMulticlick runs on the queued worker thread. The mode flag becomes
                        // its negation, so a true return turns multi-click mode off. A
                        // COMException is swallowed and leaves both flags unchanged.
                        await QueuedTask.Run(() =>
                        {
                            try
                            {
                                IsInteractiveSegmentationInMulticlickMode = !DataSourcesRasterModule.ImageClassificationService.StopMulticlick();
                                IsMulticlickModeNewFeature = false;
                            }
                            catch (COMException)
                            {
                            }
                            return;

                        }, progressor.Progressor);
                    }
                    break;
            }
        }
    }
}
