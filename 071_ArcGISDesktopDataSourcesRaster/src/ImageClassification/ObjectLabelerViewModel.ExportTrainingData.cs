/*
 * Exports the labeled training samples by running the Export Training Data for Deep Learning
 * geoprocessing tool. The method first checks that samples exist and that they can be written to a
 * dataset, and it shows a warning notification and stops if either check fails. It then builds the
 * tool's argument list from ExportDataParams and runs the tool through ExecuteGPToolsAsync. The
 * boolean outcome of that run is stored in IsValid.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
    internal partial class ObjectLabelerViewModel : TrainingSamplesManagerViewModel, IObjectLabelerSync
    {
        public async Task OnExecuteExportTrainingDataGPToolAsync()
        {
            try
            {
                // Clears any earlier notification so that a warning from a previous attempt is not
                // still shown after this run.
                HideNotification();

                if (!HasSamples)
                {
                    ShowNotification(MessageType.Warning,
                        DataSourcesRaster.LocalResources.ImageClassificationResources.NoLabeledSamples);
                    return;
                }

                // The project's default geodatabase is preferred here, and the export folder is
                // used only when that path is blank. This location only affects where the samples
                // dataset is saved, because the tool's output folder below always comes from
                // ExportDataParams.
                var outputFolder = String.IsNullOrWhiteSpace(Project.Current.DefaultGeodatabasePath)
                    ? ExportDataParams.OutputFolder
                    : Project.Current.DefaultGeodatabasePath;

                var outFC = await GetCollectedSamplesDatasetAsync(outputFolder);

                // A null or empty path means the collected samples were not written, so the tool
                // would have no input features.
                if (string.IsNullOrEmpty(outFC))
                {
                    ShowNotification(MessageType.Warning, DataSourcesRaster.LocalResources.ImageClassificationResources.LabeledSamplesNotSaved);
                    return;
                }

                Layer layer = OperationalLayer;
                // When the operational layer sits inside a mosaic layer, the tool is given the
                // mosaic layer's URI instead.
                var mosLayer = layer.Parent as MosaicLayer;
                if (mosLayer != null)
                    layer = mosLayer;

                string messageText =
                        DataSourcesRaster.LocalResources.ImageClassificationResources.ExportTrainingDataForDLEx;

                // Create the required parameters for the Export Training Data for Deep Learning tool.
                string toolName = "ExportTrainingDataForDeepLearning_ia";
                // The values are positional, so their order must follow the tool's parameter
                // order. Inserting or removing an entry shifts every later value onto the wrong
                // parameter.
                var levelOfDetailParams = new List<string> { ((ArcGIS.Desktop.Mapping.MapMember)layer).URI };
                levelOfDetailParams.Add(ExportDataParams.OutputFolder);

                levelOfDetailParams.Add(outFC);
                levelOfDetailParams.Add(ExportDataParams.ImageChipFormat);
                // Numbers are formatted with the current culture, so 256 becomes "256".
                levelOfDetailParams.Add(ExportDataParams.TileSizeX.ToString(CultureInfo.CurrentCulture));
                levelOfDetailParams.Add(ExportDataParams.TileSizeY.ToString(CultureInfo.CurrentCulture));
                levelOfDetailParams.Add(ExportDataParams.StrideX.ToString(CultureInfo.CurrentCulture));
                levelOfDetailParams.Add(ExportDataParams.StrideY.ToString(CultureInfo.CurrentCulture));
                // A true NoFeatureTiles exports every tile. A false value keeps only tiles that
                // contain features.
                levelOfDetailParams.Add(ExportDataParams.NoFeatureTiles ? "ALL_TILES" : "ONLY_TILES_WITH_FEATURES");
                levelOfDetailParams.Add(ExportDataParams.MetadataFormat);
                levelOfDetailParams.Add(ExportDataParams.StartIndex.ToString(CultureInfo.CurrentCulture));
                levelOfDetailParams.Add(ExportDataParams.ClassValueField);
                levelOfDetailParams.Add(ExportDataParams.BufferRadius.ToString(CultureInfo.CurrentCulture));
                levelOfDetailParams.Add(ExportDataParams.MaskPolygons);
                levelOfDetailParams.Add(ExportDataParams.RotationAngle.ToString(CultureInfo.CurrentCulture));
                levelOfDetailParams.Add(ExportDataParams.ReferenceSystem);
                levelOfDetailParams.Add("PROCESS_AS_MOSAICKED_IMAGE");
                levelOfDetailParams.Add(ExportDataParams.BlackenAroundFeatures ? "BLACKEN_AROUND_FEATURE" : "NO_BLACKEN");
                levelOfDetailParams.Add(ExportDataParams.CropMode);
                // An empty string still fills the final slot when no auxiliary raster applies.
                levelOfDetailParams.Add(ExportDataParams.OptionalAuxRasterApplies ? ExportDataParams.AuxRaster : string.Empty);

                var gpToolInfo = new GPToolInfo(messageText, toolName, levelOfDetailParams, null);
                this.IsValid = await this.ExecuteGPToolsAsync(new GPToolInfo[] { gpToolInfo }, GPExecuteToolFlags.RefreshProjectItems);
            }
            catch (Exception ex)
            {
                // Failures are passed to the shared handler and not rethrown, so callers awaiting
                // this method do not see the exception.
                DataSourcesRasterUtils.ProcessException("ObjectLabelerViewModel", "OnExecuteExportTrainingDataGPToolAsync", ex, "");
            }
        }
    }
}
