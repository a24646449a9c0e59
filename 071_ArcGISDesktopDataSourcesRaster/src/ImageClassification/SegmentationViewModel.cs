/*
 * Builds and runs the segmentation geoprocessing tool for the current layer and settings.
 * OnExecuteSegmentationGPToolAsync chooses a path by the host's remote processing mode. Remotely,
 * it creates a virtual segmented image template and wraps a raster analysis Segment task. Locally,
 * it runs SegmentMeanShift_sa on a colorized raster file. Both paths read the current settings
 * through MakeSegmentationParamsFromCurrentSettings, and the result of running the queued tool
 * sets IsValid.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using EventsLayouts = ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification
{
    internal partial class SegmentationViewModel : ImageClassificationContentsProviderBase
    {
        internal async Task OnExecuteSegmentationGPToolAsync()
        {
            try
            {
                // Each branch adds exactly one tool, so the list holds a single entry when it is
                // executed.
                List<GPToolInfo> toolsList = new List<GPToolInfo>();

                if (Host.IsRemoteProcessingMode)
                {
                    // Only Item1 of the returned pair is used, as the remote task's input raster.
                    // The output goes to the web item and service URL held in Settings.
                    var virtualFPKTuple = await DataSourcesRasterModule.CreateVirtualSegmentedImageTemplateAsync(OperationalLayer, MakeSegmentationParamsFromCurrentSettings());
                    toolsList.Add(GetRemoteSegmentationGPToolInfo(virtualFPKTuple.Item1, Settings.OutputWebItemID, Settings.OutputServiceURL));
                }
                else
                {
                    // The colorized file is created once and kept in _colorizedAfrFile, so later
                    // runs reuse it without calling CreateVirtualSegmentedImageAsync again. Only
                    // Item2 of that call is kept.
                    if (String.IsNullOrWhiteSpace(_colorizedAfrFile))
                    {
                        var virtualRasterAndColormapTuple = await DataSourcesRasterModule.CreateVirtualSegmentedImageAsync(OperationalLayer, MakeSegmentationParamsFromCurrentSettings());
                        _colorizedAfrFile = virtualRasterAndColormapTuple.Item2;
                    }
                    // Parameters are rebuilt here, so the local tool gets the settings as they are
                    // at this call, even when the file came from an earlier run.
                    var clsgParameters = MakeSegmentationParamsFromCurrentSettings();
                    toolsList.Add(GetLocalSegmentationGPToolInfo(_colorizedAfrFile, _settings.OutputLocation, clsgParameters));
                }

                // A failure from template creation or tool execution is shown to the user
                // and marks IsValid as false.
                IsValid = await ExecuteGPToolsAsync(toolsList, GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.RefreshProjectItems, null);
            }
            catch (Exception ex)
            {
                IsValid = false;
                ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message, LocalResources.ImageClassificationResources.SegmentationToolName);
            }
        }

        internal static GPToolInfo GetRemoteSegmentationGPToolInfo(string inRaster, string outputItemID, string outputURI)
        {
            // Remote task parameters are all strings. The output name is a JSON value keyed by
            // itemId, and context is an empty JSON object.
            Dictionary<string, string> paramsDict = new Dictionary<string, string>
                {
                    { "inputRaster", inRaster},
                    { "outputName", RFxEditorUtils.MakeJSONString("itemId", outputItemID)},
                    { "removeTilingArtifacts", "true" },
                    { "outputURI", outputURI},
                    { "context", "{}" }
                };

            // The task proxy is built with an empty first argument, the Segment task name and the
            // RasterAnalysis task type.
            return new GPToolInfo(LocalResources.ImageClassificationResources.SegmentationToolName,
                ConstructRemoteTaskProxy("", "Segment", esriRemoteTaskType.RasterAnalysis, paramsDict, null), null, null);
        }

        internal static GPToolInfo GetLocalSegmentationGPToolInfo(string inRaster, string opRaster, SegmentationParams segParams)
        {
            // Values are positional: input raster, output raster, spectral detail, spatial detail,
            // then minimum segment size. Numbers are formatted in the current culture, so a
            // spectral detail of 15.5 becomes "15,5" under a comma-decimal culture.
            // SegmentBoundariesOnly is not passed.
            List<string> parameters = new List<string> {
                    inRaster,
                    opRaster,
                    segParams.SpectralDetail.ToString(CultureInfo.CurrentCulture),
                    segParams.SpatialDetail.ToString(CultureInfo.CurrentCulture),
                    segParams.MinPixelsPerSegment.ToString(CultureInfo.CurrentCulture)
                };

            return new GPToolInfo(LocalResources.ImageClassificationResources.SegmentationToolName,
                "SegmentMeanShift_sa", parameters, null, null, null, null, true);
        }

        /// <summary>
        /// Reads the four segmentation settings into a new SegmentationParams on each call, casting
        /// each setting's Value to the field's type.
        /// </summary>
        private SegmentationParams MakeSegmentationParamsFromCurrentSettings()
        {
            SegmentationParams clsgParams = new SegmentationParams();
            clsgParams.SpectralDetail = (double)_settings.SpectralDetail.Value;
            clsgParams.SpatialDetail = (int)_settings.SpatialDetail.Value;
            clsgParams.MinPixelsPerSegment = (int)_settings.MinPixelsPerSegment.Value;
            clsgParams.SegmentBoundariesOnly = (bool)_settings.SegmentBoundariesOnly.Value;
            return clsgParams;
        }
    }
}
