/*
 * Runs one of two accuracy-assessment geoprocessing tools using the current settings and reports
 * the outcome through the shared Settings object. Run checks Settings.Mode: 0 builds positional
 * arguments for the object detection accuracy tool and 1 builds them for the pixel classification
 * accuracy tool. Any other mode runs no tool. The argument list goes through MakeValueArray into
 * ExecuteToolAsync. On success, the tool's output table is added to the map through AddToMap; on
 * failure or an exception, the message label shows a formatted error. The progress bar is shown at
 * the start and hidden in the finally block.
 */
using System.Collections.Generic;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using System.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification.Review
{
    internal partial class AutoReviewViewModel : ViewModelBase
    {
        /// <summary>
        /// Execute the Auto Review Tool, gather valid arguments src depending on the Mode
        /// and call the geoprocessing tool
        /// </summary>
        public async void Run()
        {
            // The message label is cleared and hidden before the run, so a result from an earlier
            // run is not shown while this one executes.
            Settings.IsProgressBarVisible = true;
            Settings.IsMessageLabelVisible = false;
            Settings.MessageLabelText = string.Empty;
            Settings.MessageLabelTooltip = string.Empty;
            IGPResult result = null;
            try
            {
                // The tool reads its arguments by position, so each Add below must follow the
                // tool's parameter order.
                var parameters = new List<string>();
                if (Settings.Mode == 0) // Object Detection
                {
                    parameters.Add(Settings.LabelsFC);
                    parameters.Add(Settings.GroundTruthFeatures);
                    parameters.Add(Settings.OutputAccuracyTable);
                    parameters.Add(Settings.OutputAccuracyReport);

                    // An index of -1 means no field is chosen. The field is then passed as empty
                    // so the later arguments keep their positions.
                    if (Settings.DetectedClassValueField != -1)
                    {
                        // The chosen index picks a name from the field list; for example, index 2
                        // passes the third entry of DetectedClassValueFields.
                        parameters.Add(Settings.DetectedClassValueFields[Settings.DetectedClassValueField]);
                    }
                    else
                    {
                        parameters.Add(string.Empty);
                    }

                    if (Settings.GroundTruthClassValueField != -1)
                    {
                        parameters.Add(Settings.GroundTruthClassValueFields[Settings.GroundTruthClassValueField]);
                    }
                    else
                    {
                        parameters.Add(string.Empty);
                    }

                    // Specify IOU
                    parameters.Add(Settings.IOU);
                    // MaskFeatures is the last positional argument and follows IOU.
                    parameters.Add(Settings.MaskFeatures);

                    // The tool is named by its toolbox alias and tool name. Awaiting it means the
                    // label settings below are written only after the tool finishes.
                    result = await Geoprocessing.ExecuteToolAsync("ia.ComputeAccuracyForObjectDetection", Geoprocessing.MakeValueArray(parameters.ToArray()));
                    Settings.IsMessageLabelVisible = true;
                    // On failure, the label shows a generic failure text built from resources, and
                    // the tooltip shows the first error message the tool returned.
                    if (result.IsFailed)
                    {
                        Settings.MessageLabelText = string.Format(ImageClassificationResources.Failed, ImageClassificationResources.AutoReview);
                        Settings.MessageLabelTooltip = result.ErrorMessages.FirstOrDefault().Text;
                        Settings.MessageType = "Error";
                    }
                    else
                    {
                        // On success, the label shows the last message the tool reported.
                        Settings.MessageLabelText = result.Messages.LastOrDefault().Text;
                        Settings.MessageType = "Confirmation";

                        // Only the accuracy table is added to the map; the accuracy report path is
                        // passed to the tool but not added.
                        await AddToMap(Settings.OutputAccuracyTable);
                    }
                }
                else if (Settings.Mode == 1) // Pixel Classification
                {
                    parameters.Add(Settings.LabelsRaster);
                    parameters.Add(Settings.GroundTruthData);
                    parameters.Add(Settings.OutputConfusionMatrix);

                    parameters.Add(Settings.NumberOfRandomPoints);
                    // The strategy index is turned into a resource string: 0 is stratified random,
                    // 1 is equalized stratified random and 2 is random.
                    if (Settings.SamplingStrategy == 0)
                    {
                        parameters.Add(ImageClassificationResources.StratifiedRandom);
                    }
                    else if (Settings.SamplingStrategy == 1)
                    {
                        parameters.Add(ImageClassificationResources.EqualizedStratifiedRandom);
                    }
                    else if (Settings.SamplingStrategy == 2)
                    {
                        parameters.Add(ImageClassificationResources.Random);
                    }
                    parameters.Add(Settings.MinimumPointDistance);

                    result = await Geoprocessing.ExecuteToolAsync("ia.ComputeAccuracyForPixelClassification", Geoprocessing.MakeValueArray(parameters.ToArray()));
                    Settings.IsMessageLabelVisible = true;
                    if (result.IsFailed)
                    {
                        Settings.MessageLabelText = string.Format(ImageClassificationResources.Failed, ImageClassificationResources.AutoReview);
                        Settings.MessageLabelTooltip = result.ErrorMessages.FirstOrDefault().Text;
                        Settings.MessageType = "Error";
                    }
                    else
                    {
                        Settings.MessageLabelText = result.Messages.LastOrDefault().Text;
                        Settings.MessageType = "Confirmation";

                        // The confusion matrix output is added to the map once the tool succeeds.
                        await AddToMap(Settings.OutputConfusionMatrix);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // This catch handles any exception thrown while building arguments, running the
                // tool or adding output to the map, and puts the exception message in the tooltip.
                Settings.IsMessageLabelVisible = true;
                Settings.MessageLabelText = string.Format(ImageClassificationResources.Failed, ImageClassificationResources.AutoReview);
                Settings.MessageLabelTooltip = ex.Message;
                Settings.MessageType = "Error";
            }
            finally
            {
                // This runs on every path, including after a caught exception, so the progress bar
                // is hidden when Run ends.
                Settings.IsProgressBarVisible = false;
            }
        }
    }
}
