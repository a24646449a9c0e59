/*
 * Builds a drone-processing quality report in two stages. GenerateReportContentsAsync checks that
 * the project has the required outputs and asks the native service to write a JSON contents file.
 * It copies that file into a fresh temp folder as output.bjson, and the image and chart steps
 * write their PNGs into the same folder. GenerateHTMLReportAsync takes that JSON path, fills
 * missing control-point RMSE values, writes report_values.json into the project, embeds any PNGs
 * found beside the JSON and renders the HTML template. A progress integer is passed through every
 * step, raised, published and handed back, and all callers share one lazily created instance.
 */
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Sharing;
using Newtonsoft.Json;
using ServiceContracts;
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Drone2Map.ControlPoints;

namespace ArcGIS.Desktop.Drone2Map.ProcessingReport
{
    using Map = ArcGIS.Desktop.Mapping.Map;
    internal partial class ProcessingReportUtils
    {
        #region Fields
        /// <summary>
        /// Backing store for Instance; the default Lazy mode builds the object once, on first
        /// access, even when several threads ask at the same time.
        /// </summary>
        private static readonly Lazy<ProcessingReportUtils> _instance = new Lazy<ProcessingReportUtils>(() =>
        {
            return new ProcessingReportUtils();
        });

        /// <summary>
        /// Image names are shared by both stages: the generators write files under these names next
        /// to the contents JSON, and GenerateHTMLReportAsync looks for the same names in that
        /// folder.
        /// </summary>
        private static string _imagePosImageFileName = "images_pos.png";
        private static string _overlapImageFileName = "overlap.png";
        private static string _overlapLegendImageFileName = "overlap_legend.png";
        private static string _crossMatchesImageFileName = "matches.png";
        private static string _crossMatchesLegendImageFileName = "matches_legend.png";
        private static string _tiepointErrorChartFileName = "TiePointsChart.png";
        private static string _tiepointsChartFileName = "TiePointsPerImageChart.png";

        private static int _pointSize = 1;
        private static int _mapWidth = 550;
        private static int _mapHeight = 300;
        private static int _resampleWidth = 550;

        /// <summary>
        /// Placeholder assigned to the positions, matches and overlap images before the folder is
        /// searched, so a missing PNG still leaves an image reference in the report.
        /// </summary>
        public static string GenericImage = "https://upload.wikimedia.org/wikipedia/commons/thumb/a/a3/Image-not-found.png/240px-Image-not-found.png";
        public static string BlankLegendImage = "";
        public static string GenericWarningImage = "https://upload.wikimedia.org/wikipedia/commons/thumb/6/64/Warning_icon_red_triangle.svg/50px-Warning_icon_red_triangle.svg.png";
        public static string GenericCheckMarkGreenImage = "https://upload.wikimedia.org/wikipedia/commons/thumb/0/02/Red_X.svg/50px-Red_X.svg.png";
        public static string GenericErrorImage = "https://upload.wikimedia.org/wikipedia/commons/thumb/0/02/Red_X.svg/50px-Red_X.svg.png";

        private static List<ProcessingReportLink> ReportLinks = new List<ProcessingReportLink>();

        public static string AverageObservationCloserLookWarning;
        #endregion Fields

        #region Public methods

        /// <summary>
        /// Returns the path of the copied contents JSON and the updated progress. The path is empty
        /// and progress is left as it was up to that point when the project is not a
        /// LoggingAndGpSupport, a required output is missing or the native report throws. Pass the
        /// returned path to GenerateHTMLReportAsync.
        /// </summary>
        internal async Task<(string, int)> GenerateReportContentsAsync(IDroneProject project, int progress)
        {
            Stopwatch sw = Stopwatch.StartNew();

            // Logging needs the LoggingAndGpSupport type, so any other project falls through to
            // the empty result at the end.
            var loggedProject = project as LoggingAndGpSupport;
            if (loggedProject != null)
            {
                // Two separate empty folders are used: the native service writes into
                // tempOutFolder, while tempFolder receives the JSON copy plus every generated
                // image and chart.
                string tempFolder = Drone2MapModule.Instance.GetEmptyTempDirectory();
                string tempOutFolder = Drone2MapModule.Instance.GetEmptyTempDirectory();
                string contentFilePath = string.Empty;

                //
                // Verify that report exists.
                //
                IProjectOutput omDS = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OMWorkspaceMosaicDataset);
                // FirstOrDefault takes the first output of each type, so if a type appears more
                // than once, later entries of that type are ignored.
                IProjectOutput solutionTableDS = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.SolutionTable);
                IProjectOutput solutionPointsTableDS = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.SolutionPointTable);
                IProjectOutput tiepointsTableDS = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.TiepointTable);
                // The tiepoint table is checked here as well, because its OutputPath is read below
                // for ControlPointsTablePath. This check returns early when the mosaic
                // dataset, solution table, solution point table or tiepoint table is missing.
                if (omDS == null || solutionTableDS == null || solutionPointsTableDS == null || tiepointsTableDS == null)
                {
                    loggedProject.Log(OMProcessingTasks.CannotGenerateQualityReportMissingRequiredInputs, ProjectWorkflowCategory.Product, ProjectLogLevel.Basic, MessageType.Error);
                    return (string.Empty, progress);
                }

                // Called before the native report is built and has no bearing on the values passed
                // to it.
                TryOutputOMReportForDebug(project);

                contentFilePath = (FileUtils.Instance.NormalizePath(Path.Combine(tempOutFolder, "output.d2mjson")));
                // Both OutReportFolder and DemPath point at tempOutFolder, so all native output
                // lands beside output.d2mjson.
                var parameters = new QualityReportParameters
                {
                    FgdbPath = project.ProjectDataGdbPath,
                    MdPath = omDS.OutputPath,
                    SolutionTablePath = solutionTableDS.OutputPath,
                    SolutionPointsTablePath = solutionPointsTableDS.OutputPath,
                    ControlPointsTablePath = tiepointsTableDS.OutputPath,
                    ProjectName = project.Name,
                    OutReportFile = contentFilePath,
                    OutReportFolder = tempOutFolder,
                    DemPath = tempOutFolder
                };

                // Only the native call and the progress event are guarded; a failure here is
                // logged and ends the method with an empty path.
                try
                {
                    Drone2MapModule.Instance.D2MService.Drone2MapNativeService.GenerateAdjustmentReport(parameters);

                    // The compound assignment runs before Publish, so the published value and the
                    // local both carry the increase; for example, 10 becomes 60 in both places.
                    ArcGIS.Desktop.Drone2Map.Events.DroneProcessingProgressChangedEvent.Publish(progress += 50);
                }
                catch (Exception ex)
                {
                    // The exception goes to the log first, followed by a general message naming
                    // this method.
                    Drone2MapLogger.Error(ex, nameof(ProcessingReportUtils), nameof(GenerateReportContentsAsync));

                    Drone2MapLogger.Error("Error building report contents", nameof(ProcessingReportUtils), nameof(GenerateReportContentsAsync));
                    return (string.Empty, progress);
                }

                Drone2MapLogger.Debug($"Processing Report: Generated Content: {sw.Elapsed}");


                // If the native service did not write output.d2mjson, the bundled contents.json
                // under the extensions folder is used instead, so the report can still be built.
                contentFilePath = File.Exists(contentFilePath) ? contentFilePath :
                    Path.Combine(Drone2MapModule.Drone2MapExtensionsFolder, "Data", "Report", "contents.json");

                // This only fails when the bundled fallback is also absent, and then the method
                // returns an empty path.
                if (File.Exists(contentFilePath))
                {
                    string jsonFile = Path.Combine(tempFolder, "output.bjson");
                    // File.Copy throws when the target already exists; tempFolder came back empty,
                    // so output.bjson is new. Exceptions from here on are not caught in this
                    // method and reach the caller.
                    File.Copy(contentFilePath, jsonFile);

                    // Images come before charts, and both write into tempFolder, the folder that
                    // GenerateHTMLReportAsync later searches by taking the directory of the
                    // returned JSON path.
                    progress = await GenerateImagesAsync(project, tempFolder, tempOutFolder, progress);

                    progress = await GenerateChartsAsync(project, tempFolder, progress);

                    sw.Stop();

                    Drone2MapLogger.Debug($"Processing Report: COMPLETED REPORT GRAPHICS: {sw.Elapsed}");

                    // Only this successful return clears IsGeneratingProduct; the other returns
                    // leave it unchanged.
                    Drone2MapModule.Instance.D2MService.IsGeneratingProduct = false;
                    return (jsonFile, progress);
                }
            }

            return (string.Empty, progress);
        }

        /// <summary>
        /// Returns the path of a new output.html in its own temp folder, or an empty string when
        /// project is null, jsonPath is empty or missing, or any step throws.
        /// </summary>
        internal async Task<string> GenerateHTMLReportAsync(IDroneProject project, string jsonPath, int progress)
        {
            if (project == null)
            {
                return string.Empty;
            }

            if (string.IsNullOrEmpty(jsonPath))
            {
                return string.Empty;
            }

            if (!File.Exists(jsonPath))
            {
                return string.Empty;
            }

            try
            {
                // sw times the whole HTML stage, and sw2 below times only the template transform.
                Stopwatch sw = Stopwatch.StartNew();
                string tempFolder = Drone2MapModule.Instance.GetEmptyTempDirectory();

                string htmlPath = FileUtils.Instance.NormalizePath(Path.Combine(tempFolder, "output.html"));

                var content = File.ReadAllText(jsonPath);
                // If the content deserializes to null, the field reads below throw, the catch
                // handles it and the method returns empty.
                ReportContentsJSON deserializedContents = JsonConvert.DeserializeObject<ReportContentsJSON>(content);

                // All three GCP components at exactly zero count as "not reported", and the values
                // are then computed from the project's Gcp control-point residuals. If any one is
                // non-zero, for example X=0, Y=0, Z=0.02, the JSON values are kept.
                if (deserializedContents.m_GCPRMSEX == 0 && deserializedContents.m_GCPRMSEY == 0 && deserializedContents.m_GCPRMSEZ == 0)
                {
                    var residuals = Instance.GetControlPointResiduals(project, ControlType.Gcp);
                    deserializedContents.m_GCPRMSEX = residuals.ResidualX;
                    deserializedContents.m_GCPRMSEY = residuals.ResidualY;
                    deserializedContents.m_GCPRMSEZ = residuals.ResidualZ;
                }

                // The same rule applies to check points: the three values are replaced only when
                // every one of them is exactly zero.
                if (deserializedContents.m_CheckRMSEX == 0 && deserializedContents.m_CheckRMSEY == 0 && deserializedContents.m_CheckRMSEZ == 0)
                {
                    var residuals = Instance.GetControlPointResiduals(project, ControlType.CheckPoint);
                    deserializedContents.m_CheckRMSEX = residuals.ResidualX;
                    deserializedContents.m_CheckRMSEY = residuals.ResidualY;
                    deserializedContents.m_CheckRMSEZ = residuals.ResidualZ;
                }

                // Initialize must complete before ToJson, so the saved values include everything
                // it derives from the project.
                ReportContents contents = new ReportContents();
                await contents.Initialize(project, deserializedContents);


                var reportValues = contents.ToJson();
                if (!string.IsNullOrEmpty(reportValues))
                {
                    // The file goes into the project's Project/Data/Report folder; if that folder
                    // does not exist the write throws, the catch runs and no HTML is produced.
                    await File.WriteAllTextAsync(Path.Combine(project.ProjectFolder, "Project", "Data", "Report", "report_values.json"), reportValues);
                }

                // Defaults are set first, and each block below replaces one slot only when its PNG
                // exists, so missing graphics never leave a slot unset.
                contents.PositionsImageHTML = GenericImage;
                contents.MatchesImageHTML = GenericImage;
                contents.MatchesLegendImageHTML = BlankLegendImage;
                contents.OverlapMapImageHTML = GenericImage;
                contents.OverlapMapLegendImageHTML = BlankLegendImage;

                // Images are searched only in the JSON's own folder; a JSON path from elsewhere
                // gets placeholders for every image.
                var folder = Path.GetDirectoryName(jsonPath);

                string imagePos = Path.Combine(folder, _imagePosImageFileName);
                if (File.Exists(imagePos))
                {
                    contents.PositionsImageHTML = HTMLUtils.Instance.EncodeImage(imagePos);
                }

                string matches = Path.Combine(folder, _crossMatchesImageFileName);
                if (File.Exists(matches))
                {
                    contents.MatchesImageHTML = HTMLUtils.Instance.EncodeImage(matches);
                }

                string matchesLegend = Path.Combine(folder, _crossMatchesLegendImageFileName);
                if (File.Exists(matchesLegend))
                {
                    contents.MatchesLegendImageHTML = HTMLUtils.Instance.EncodeImage(matchesLegend);
                }

                string overlap = Path.Combine(folder, _overlapImageFileName);
                if (File.Exists(overlap))
                {
                    contents.OverlapMapImageHTML = HTMLUtils.Instance.EncodeImage(overlap);
                }

                string overlapLegend = Path.Combine(folder, _overlapLegendImageFileName);
                if (File.Exists(overlapLegend))
                {
                    contents.OverlapMapLegendImageHTML = HTMLUtils.Instance.EncodeImage(overlapLegend);
                }

                // TiePointErrorSVG receives the encoded histogram PNG written by
                // GenerateTiePointsErrorChartAsync, or stays empty when that file is absent.
                contents.TiePointErrorSVG = string.Empty;
                var tiePointErrorChart = Path.Combine(folder, _tiepointErrorChartFileName);
                if (File.Exists(tiePointErrorChart))
                {
                    contents.TiePointErrorSVG = HTMLUtils.Instance.EncodeImage(tiePointErrorChart);
                }

                // Two increments of 5 bracket the transform; a start of 60 publishes 65 and then
                // 70, but the final value is not returned to the caller.
                ArcGIS.Desktop.Drone2Map.Events.DroneProcessingProgressChangedEvent.Publish(progress += 5);

                Stopwatch sw2 = Stopwatch.StartNew();
                // The template renders from the fully filled contents object, so every field
                // assignment above must happen before TransformText.
                var processingReport = new ProcessingReport(contents);
                string html = processingReport.TransformText();
                // The HTML goes into the fresh temp folder created above, not into the JSON
                // folder.
                File.WriteAllText(htmlPath, html);
                Drone2MapLogger.Debug($"Processing Report: Transform Html: {sw2.Elapsed}");

                ArcGIS.Desktop.Drone2Map.Events.DroneProcessingProgressChangedEvent.Publish(progress += 5);

                sw.Stop();

                Drone2MapLogger.Debug($"Processing Report: Generated Html: {sw.Elapsed}");

                return htmlPath;
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(ProcessingReportUtils), nameof(GenerateHTMLReportAsync));

                Drone2MapLogger.Error("Error building report contents", nameof(ProcessingReportUtils), nameof(GenerateHTMLReportAsync));
            }

            return string.Empty;
        }
        
        /// <summary>
        /// Produces only the residual histogram; GenerateTiePointsPerImageChartAsync is not called
        /// here. The chart method logs its own failures, so the increment of 5 is published whether
        /// or not the PNG was written.
        /// </summary>
        internal async Task<int> GenerateChartsAsync(IDroneProject project, string tempFolder, int progress)
        {
            Stopwatch sw = Stopwatch.StartNew();

            // Create a chart based on the Solution point Table for the tie point residuals
            await GenerateTiePointsErrorChartAsync(project, tempFolder, _tiepointErrorChartFileName);

            ArcGIS.Desktop.Drone2Map.Events.DroneProcessingProgressChangedEvent.Publish(progress += 5);

            sw.Stop();
            Drone2MapLogger.Debug($"Processing Report: Generated Charts: {sw.Elapsed}");
            return progress;
        }
        
        /// <summary>
        /// Runs synchronously and returns a completed Task on every path. It draws a bar chart that
        /// counts tiepoint-table rows per ImageID and saves it as an 800×300 image in tempFolder.
        /// </summary>
        internal Task GenerateTiePointsPerImageChartAsync(IDroneProject project, string tempFolder, string imageFileName)
        {
            // This runs before the argument checks, so even a call with bad arguments goes through
            // it.
            Drone2MapModule.EnsureWorkerThread();
            
            // Missing arguments return at once, before any map is created.
            if (project == null || string.IsNullOrEmpty(tempFolder) || string.IsNullOrEmpty(imageFileName))
            {
                return Task.CompletedTask;
            }

            Stopwatch sw = Stopwatch.StartNew();

            // The chart needs a map and a layer to attach to, so a scratch map named exportsource
            // is created to host the layer.
            Map exportSource = MappingModule.Internal.CreateNewMap(MapViewingMode.Map, MapType.Map, true, "exportsource");
            if (exportSource == null)
            {
                return Task.CompletedTask;
            }

            exportSource.SetBasemapLayers(Basemap.Dark);

            try
            {
                string imageFilePath = Path.Combine(tempFolder, imageFileName);

                //
                // Now create image
                //
                IProjectOutput tiepointTableOut = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.TiepointTable);
                if (tiepointTableOut == null)
                {
                    return Task.CompletedTask;
                }

                // Item.CreateFromPath opens the tiepoint table, and the layer made from it is the
                // data source the chart draws from.
                var item = Item.CreateFromPath(tiepointTableOut.OutputPath);
                if (item == null)
                {
                    return Task.CompletedTask;
                }
                var lcp = new LayerCreationParams(item) { Name = "TiePoints" };
                var newLayer = LayerFactory.Instance.CreateLayer<Layer>(lcp, exportSource);
                if (newLayer == null)
                {
                    return Task.CompletedTask;
                }

                // The filter is applied only when the created layer is a FeatureLayer; any other
                // layer type is charted without it.
                if (newLayer is FeatureLayer fl)
                {
                    fl.SetDefinitionQuery(@"Type = 1 and Status = 1");
                }

                // CreateChart must come first, because AddChartSeries, SetChartAxis and
                // SaveChartGraphics all refer to the chart named TiePointsChart on this layer's
                // URI.
                Drone2MapModule.Instance.D2MService.Drone2MapNativeService.CreateChart(ArcGIS.Desktop.Core.Project.Current.ID, exportSource.URI,
                   newLayer.URI, "bar", "TiePointsChart", "", false, "");
                // create the orderfields - note that graphing is dependent on the order being in numerical/alphabetical order
                CIMChartBarSeries chartSeries = new CIMChartBarSeries
                {
                    Name = "1",
                    UniqueName = "Series1",
                    Fields = new string[] { "ImageID", "" }, // for a bar chart you need to specify x & y values." Just ImageID as a field gives the same result as N of Features for the count value
                    OrderFields = new string[] { "ImageID" }, // this determines the order of the bars in the chart
                    GroupFields = new string[] { "ImageID" }, // <- without this, scaling ui will be duplicated for "ImageID"
                    VerticalAxis = 1,
                    HorizontalAxis = 0,
                    ColorType = ChartColorType.SimpleColorCustom,
                    FieldAggregation = new string[] { "", "COUNT" },
                    OrderFieldsSortTypes = new int[] { 0 },
                    Visible = true,
                    MultipleBarType = ChartMultiBarType.Stacked,
                    BarSize = 90,  //used to set the bar thickness in the Bar charts
                    FillSymbolProperties = new CIMChartFillSymbolProperties
                    {
                        Color = new CIMRGBColor { R = 38, G = 115, B = 0, Alpha = 90 }

                    },
                    VerticalOrientation = true,
                    MovingAverageLineSymbolProperties = new CIMChartLineSymbolProperties()
                    {

                        Style = ChartLineDashStyle.Solid,
                        Width = 2,
                        Visible = true,
                        Color = new CIMRGBColor { R = 255, G = 0, B = 0, Alpha = 100 }
                    },
                    MovingAveragePeriod = 7
                };

                // The native service takes the series as serialized CIM text, not as an object.
                string serializedSeries = CartoXSerializer.SerializeObject(chartSeries);

                Drone2MapModule.Instance.D2MService.Drone2MapNativeService.AddChartSeries(ArcGIS.Desktop.Core.Project.Current.ID, exportSource.URI, newLayer.URI, "TiePointsChart", serializedSeries, true);
                // The first axis label is the image ID text and the second is the tie-point count
                // text.
                Drone2MapModule.Instance.D2MService.Drone2MapNativeService.SetChartAxis(ArcGIS.Desktop.Core.Project.Current.ID, exportSource.URI, newLayer.URI, "TiePointsChart", ProcessingReportStrings.ImageID, ProcessingReportStrings.TiePoints, "", "");
                // Saving last means the image holds the series and the axis labels set above.
                Drone2MapModule.Instance.D2MService.Drone2MapNativeService.SaveChartGraphics(ArcGIS.Desktop.Core.Project.Current.ID, newLayer.URI, "TiePointsChart", imageFilePath, 800, 300);

                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, and the method still returns a completed
                // task.
                Drone2MapLogger.Error(ex, nameof(ProcessingReportUtils), nameof(GenerateTiePointsPerImageChartAsync));

                Drone2MapLogger.Error("Error building report contents", nameof(ProcessingReportUtils), nameof(GenerateTiePointsPerImageChartAsync));
            }
            finally
            {
                sw.Stop();
                Drone2MapLogger.Debug($"Processing Report: Generated Tie Points Per Image Chart: {sw.Elapsed}");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Draws a histogram of the Residual field from the solution point table, filtered like the
        /// per-image chart, and saves it as an 800×300 image in tempFolder. The scratch map is
        /// removed in finally for every path that reaches the try block.
        /// </summary>
        internal async Task GenerateTiePointsErrorChartAsync(IDroneProject project, string tempFolder, string imageFileName)
        {
            // This runs before the argument checks, as in the per-image chart.
            Drone2MapModule.EnsureWorkerThread();
            
            if (project == null || string.IsNullOrEmpty(tempFolder) || string.IsNullOrEmpty(imageFileName))
            {
                return;
            }

            Stopwatch sw = Stopwatch.StartNew();

            // Returns before the try block do not reach the finally that removes the map; this
            // null check is the only such return after the map is created.
            Map exportSource = MappingModule.Internal.CreateNewMap(MapViewingMode.Map, MapType.Map, true, "exportsource");
            if (exportSource == null)
            {
                return;
            }

            exportSource.SetBasemapLayers(Basemap.Dark);

            try
            {
                string imageFilePath = Path.Combine(tempFolder, imageFileName);

                //
                // Now create image
                //
                IProjectOutput solutionPointTableOut = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.SolutionPointTable);
                if (solutionPointTableOut == null)
                {
                    return;
                }

                var item = Item.CreateFromPath(solutionPointTableOut.OutputPath);
                if (item == null)
                {
                    return;
                }

                var lcp = new LayerCreationParams(item) { Name = "TiePoints" };
                var newLayer = LayerFactory.Instance.CreateLayer<Layer>(lcp, exportSource);
                if (newLayer == null)
                {
                    return;
                }

                if (newLayer is FeatureLayer fl)
                {
                    // The same filter string is used again for the point count below, so the bin
                    // count matches the rows the layer shows, at least when the layer is a
                    // FeatureLayer.
                    fl.SetDefinitionQuery(@"Type = 1 and Status = 1");
                }

                Drone2MapModule.Instance.D2MService.Drone2MapNativeService.CreateChart(ArcGIS.Desktop.Core.Project.Current.ID, exportSource.URI,
                   newLayer.URI, "histogram", "TiePointsChart", "", false, "");
                CIMChartHistogramSeries chartSeries = new CIMChartHistogramSeries
                {
                    Name = "residual",
                    UniqueName = "Series0",
                    Fields = new string[] { @"Residual" },
                    VerticalAxis = 1,
                    HorizontalAxis = 0,
                    ColorType = ChartColorType.SimpleColorCustom,
                    Visible = true
                };
                var pointCount = await DatasetUtils.Instance.GetFeatureCountAsync(solutionPointTableOut.OutputPath, @"Type = 1 and Status = 1");
                // The bin count is the square root of the filtered point count, truncated. For
                // example, 2500 points give 50 bins and 10 points give 3. A count of zero uses 64
                // instead, so the count is never zero.
                chartSeries.BinCount = pointCount != 0 ? (int)Math.Sqrt(pointCount) : 64;
                chartSeries.FillSymbolProperties = new CIMChartFillSymbolProperties
                {
                    Color = new CIMRGBColor { R = 38, G = 115, B = 0, Alpha = 90 }
                };


                // The bin count and fill are set before serialization, because the native service
                // only sees the serialized text.
                string serializedSeries = CartoXSerializer.SerializeObject(chartSeries);

                Drone2MapModule.Instance.D2MService.Drone2MapNativeService.AddChartSeries(ArcGIS.Desktop.Core.Project.Current.ID, exportSource.URI, newLayer.URI, "TiePointsChart", serializedSeries, true);
                // The first axis label combines the reprojection text with the pixels unit in
                // parentheses, and the second is the tie-point count text.
                Drone2MapModule.Instance.D2MService.Drone2MapNativeService.SetChartAxis(ArcGIS.Desktop.Core.Project.Current.ID, exportSource.URI, newLayer.URI, "TiePointsChart", @$"{ProcessingReportStrings.TiePointReprojection} ({ProcessingReportStrings.Pixels})", ProcessingReportStrings.TiePoints, "N2", "");
                Drone2MapModule.Instance.D2MService.Drone2MapNativeService.SaveChartGraphics(ArcGIS.Desktop.Core.Project.Current.ID, newLayer.URI, "TiePointsChart", imageFilePath, 800, 300);
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(ProcessingReportUtils), nameof(GenerateTiePointsErrorChartAsync));

                Drone2MapLogger.Error("Error building report contents", nameof(ProcessingReportUtils), nameof(GenerateTiePointsErrorChartAsync));
            }
            finally
            {
                // The scratch map is removed by URI even after an exception, so repeated report
                // runs do not pile up exportsource maps.
                await MappingModule.Internal.RemoveMapAsync(exportSource.URI);
                sw.Stop();
                Drone2MapLogger.Debug($"Processing Report: Generated Tie Points Error Chart: {sw.Elapsed}");
            }
        }
        
        #endregion //Public Methods

        #region Singleton
        /// <summary>
        /// Every caller, including GenerateHTMLReportAsync through Instance, uses this one object.
        /// </summary>
        internal static ProcessingReportUtils Instance
        {
            get
            {
                return _instance.Value;
            }
        }
        #endregion

    }


}
