/*
 * Builds the processing report's three map images (image positions, overlap and tie-point cross
 * matches) and, for the last two, their legend images, all written into a temporary folder.
 * GenerateImagesAsync runs the three generators in a fixed order and publishes progress after each
 * one. Each generator creates its own throwaway map with a streets basemap, adds layers read from
 * the project outputs or the OM output folder, styles them through CIM definitions, and hands the
 * map to ExportMapAsync. The legend helpers turn colours and labels into an image through
 * CreateLegendImage and ByteArrayToFile.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Drone2Map.Events;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Map;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Mapping;
using ServiceContracts;

namespace ArcGIS.Desktop.Drone2Map.ProcessingReport
{
    internal partial class ProcessingReportUtils
    {
        /// <summary>
        /// Runs the positions, overlap and cross-matches generators one after another and returns
        /// the progress value advanced by 5 after each finished step, so a caller passing 40 gets
        /// 55 when all three complete. The generators catch their own errors, so one failed image
        /// does not stop the next. An exception that escapes one of them lands in the catch below,
        /// and the returned value then counts only the steps published before it.
        /// </summary>
        internal async Task<int> GenerateImagesAsync(IDroneProject project, string tempFolder, string omOutputFolder, int progress)
        {
            // Every generator repeats this check, because map and layer creation here must run off
            // the UI thread.
            Drone2MapModule.EnsureWorkerThread();

            try
            {
                Drone2MapLogger.Debug("Processing Report: Generating Images");
                
                var swImages = Stopwatch.StartNew();
                await GeneratePostionsImageAsync(project, tempFolder, omOutputFolder, _imagePosImageFileName);
                // The compound assignment both advances the local counter that is returned at the
                // end and publishes the new value, so listeners and the caller see the same
                // number.
                DroneProcessingProgressChangedEvent.Publish(progress += 5);

                await GenerateOverlapImageAsync(project, tempFolder, omOutputFolder, _overlapImageFileName, _overlapLegendImageFileName);
                DroneProcessingProgressChangedEvent.Publish(progress += 5);

                await GenerateCrossMatchesImageAsync(project, tempFolder, omOutputFolder, _crossMatchesImageFileName, _crossMatchesLegendImageFileName);
                DroneProcessingProgressChangedEvent.Publish(progress += 5);
                swImages.Stop();

                Drone2MapLogger.Debug($"Processing Report: Generated Images: {swImages.Elapsed}");
            }
            catch (Exception e)
            {
                Drone2MapLogger.Error(e);
                Drone2MapLogger.Error("Error building report contents");
            }

            return progress;
        }

        /// <summary>
        /// Exports a map of the image-centre points and, when AdjustedPositions.shp exists in the
        /// OM output folder, a second point layer split into calibrated and uncalibrated classes.
        /// The project outputs must contain an ImageCenters entry, because its OutputPath is read
        /// without a null check. Without it the outer catch logs the error and no image is
        /// exported.
        /// </summary>
        internal async Task GeneratePostionsImageAsync(IDroneProject project, string tempFolder,  string omOutputFolder, string imageFilename)
        {
            Drone2MapModule.EnsureWorkerThread();

            Drone2MapLogger.Debug("Processing Report: Generating Positions Image");
            // A fresh map is created for each image so that layers from one report image never
            // appear in another. If creation fails, the method returns without writing any file.
            var exportSource =
                MappingModule.Internal.CreateNewMap(MapViewingMode.Map, MapType.Map, true,
                    "exportsource");
            if (exportSource == null)
                return;

            exportSource.SetBasemapLayers(Basemap.Streets);

            try
            {
                var swImagePos = Stopwatch.StartNew();
                var imageFilePath = Path.Combine(tempFolder, imageFilename);

                var adjustedImagePositions = Path.Combine(omOutputFolder, "AdjustedPositions.shp");

                var capturePointsLayerParams = new LayerCreationParams(Item.CreateFromPath(project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.ImageCenters).OutputPath))
                {
                    Name = "Images"
                };
                var newCapturePointLayer = LayerFactory.Instance.CreateLayer<Layer>(capturePointsLayerParams, exportSource) as FeatureLayer;
                // The image-centre layer is styled with the same point size used for the adjusted
                // positions, so both point sets draw at one scale.
                await MapUtils.Instance.SetImageCenterSymbologyAsync(newCapturePointLayer, _pointSize);

                // The adjusted positions are optional. When the shapefile is absent, the exported
                // image holds only the basemap and the image centres.
                if (File.Exists(adjustedImagePositions))
                {
                    var adjImagePositionIteam = Item.CreateFromPath(adjustedImagePositions);

                    if (adjImagePositionIteam != null)
                    {
                        var capturePointsLayerParams2 = new LayerCreationParams(adjImagePositionIteam)
                        {
                            Name = "AdjustedPositions"
                        };
                        var newCapturePointLayer2 = LayerFactory.Instance.CreateLayer<Layer>(capturePointsLayerParams2, exportSource) as FeatureLayer;

                        if (newCapturePointLayer2 != null)
                        {
                            // The label attribute and the renderer field below both use
                            // Strings.Calibrated, so that field name must exist in the shapefile
                            // for the classes to match.
                            LayerUtils.Instance.SetLabelAttribute(newCapturePointLayer2, Strings.Calibrated);

                            // Any failure while building the unique-value renderer is logged as a
                            // warning only. The layer then keeps its default symbology and the map
                            // is still exported.
                            try
                            {
                                var calibratedPointStyle = SymbolFactory.Instance.ConstructMarker(
                                    ColorFactory.Instance.CreateRGBColor(76d, 230, 0, 100d),
                                    _pointSize, SimpleMarkerStyle.Circle) as CIMVectorMarker;

                                // Outline removal is best effort. If the marker has no graphics or
                                // its first graphic is not a polygon symbol, the exception is
                                // swallowed and the marker keeps whatever outline it was built
                                // with.
                                try
                                {
                                    (calibratedPointStyle?.MarkerGraphics[0].Symbol as CIMPolygonSymbol)
                                        .SetOutlineColor(CIMColor.NoColor());
                                }
                                catch
                                {
                                }

                                // The uncalibrated marker is built with no fill colour, and its
                                // outline is then cleared in the same way as the calibrated one.
                                var uncalibratedPointStyle = SymbolFactory.Instance.ConstructMarker(
                                    CIMColor.NoColor(),
                                    _pointSize, SimpleMarkerStyle.Circle) as CIMVectorMarker;

                                try
                                {
                                    (uncalibratedPointStyle?.MarkerGraphics[0].Symbol as CIMPolygonSymbol)
                                        .SetOutlineColor(CIMColor.NoColor());
                                }
                                catch
                                {
                                }

                                // Both classes are keyed on the text of the field value. A feature
                                // whose value equals Strings.Calibrated gets the filled marker,
                                // and one whose value equals Strings.Uncalibrated gets the
                                // unfilled marker.
                                CIMUniqueValueGroup uniqueValueGroup = new CIMUniqueValueGroup();
                                uniqueValueGroup.Heading = Strings.Calibrated;
                                uniqueValueGroup.Classes = new CIMUniqueValueClass[]
                                {
                                    new CIMUniqueValueClass
                                    {
                                        Label = Strings.Calibrated,
                                        Values = new CIMUniqueValue[]
                                        {
                                            new CIMUniqueValue()
                                            {
                                                FieldValues = new string[] {Strings.Calibrated}
                                            }
                                        },
                                        Symbol = SymbolFactory.Instance.ConstructPointSymbol(calibratedPointStyle)
                                            .MakeSymbolReference()
                                    },
                                    new CIMUniqueValueClass
                                    {
                                        Label = Strings.Uncalibrated,
                                        Values = new CIMUniqueValue[]
                                        {
                                            new CIMUniqueValue()
                                            {
                                                FieldValues = new string[] {Strings.Uncalibrated}
                                            }
                                        },
                                        Symbol = SymbolFactory.Instance.ConstructPointSymbol(uncalibratedPointStyle)
                                            .MakeSymbolReference()
                                    }
                                };

                                if (newCapturePointLayer2 != null)
                                {
                                    var layer = newCapturePointLayer2;

                                    // With UseDefaultSymbol turned off, features whose field value
                                    // matches neither class are given no symbol.
                                    var uvRenderer = new CIMUniqueValueRenderer()
                                    {
                                        UseDefaultSymbol = false,
                                        Fields = new string[] {Strings.Calibrated},
                                        Groups = new CIMUniqueValueGroup[] {uniqueValueGroup}
                                    };
                                    layer.SetRenderer(uvRenderer);
                                }
                            }
                            catch (Exception ex)
                            {
                                Drone2MapLogger.Warn(ex, this);
                            }
                        }
                    }
                }

                var exportSw1 = Stopwatch.StartNew();
                // The export runs even when the adjusted-positions layer was skipped or left with
                // default styling.
                await ExportMapAsync(exportSource, imageFilePath);
                exportSw1.Stop();
                Drone2MapLogger.Debug($"Processing Report: ...exported Map: {exportSw1.Elapsed}");

                swImagePos.Stop();
                Drone2MapLogger.Debug($"Processing Report: Generated Positions Image: {swImagePos.Elapsed}");
            }
            catch (Exception e)
            {
                Drone2MapLogger.Error(e);
                Drone2MapLogger.Error("Error building report contents");
            }
        }

        /// <summary>
        /// Exports a map of the overlap raster made from the OM mosaic dataset, optionally drawn
        /// over a resampled ortho preview, and writes a six-entry legend image. The map uses the
        /// project's spatial reference. Projects that are not LoggingAndGpSupport export a map that
        /// shows only the basemap. A missing mosaic-dataset output, or a missing colour ramp, makes
        /// the method return before exporting, so no image file is written.
        /// </summary>
        internal async Task GenerateOverlapImageAsync(IDroneProject project, string tempFolder, string omOutputFolder, string imageFilename, string legendFilename)
        {
            Drone2MapModule.EnsureWorkerThread();

            Drone2MapLogger.Debug("Processing Report: Beginning Overlap Image");
            var exportSource =
                MappingModule.Internal.CreateNewMap(MapViewingMode.Map, MapType.Map, true,
                    "exportsource");
            if (exportSource == null)
                return;

            exportSource.SetBasemapLayers(Basemap.Streets);
            exportSource.SetSpatialReference(project.ProjectSpatialReference);

            try
            {
                // swOverlaps0 times the whole image. swOverlaps1 is stopped and restarted around
                // each stage, so each debug line reports only that stage's time.
                var swOverlaps0 = Stopwatch.StartNew();
                var swOverlaps1 = Stopwatch.StartNew();

                var imageFilePath = Path.Combine(tempFolder, imageFilename);
                var legendFilePath = Path.Combine(tempFolder, legendFilename);

                if (project is LoggingAndGpSupport)
                {
                    // The mosaic dataset output must be a MosaicDatasetOutput. If it is absent or
                    // of another type, the pattern match fails and the method returns with no
                    // image.
                    if (!(project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OMWorkspaceMosaicDataset) is
                        MosaicDatasetOutput mosaicDatasetOutput))
                        return;

                    var localProject = project as OMDroneProject;

                    // The ortho preview is added only for OMDroneProject instances whose report
                    // parameters ask for it. Other projects go straight to the overlap raster.
                    if (localProject != null && localProject.ProcessingOptions.GenerateReportParameters
                            .IncludeOrthoPreview)
                    {
                        var tempOrthoPath = Path.Combine(tempFolder, "ortho.tif");

                        // The native service writes a downsampled copy of the mosaic to ortho.tif
                        // at _resampleWidth. The layer is then built only if that file actually
                        // appears.
                        Drone2MapModule.Instance.D2MService.Drone2MapNativeService.ResampleMosaicDataset(
                            mosaicDatasetOutput.OutputPath, _resampleWidth, tempOrthoPath);

                        swOverlaps1.Stop();
                        Drone2MapLogger.Debug($"Processing Report: ...resampled ortho from Image Collection: {swOverlaps1.Elapsed}");

                        swOverlaps1.Restart();
                        if (File.Exists(tempOrthoPath))
                        {
                            var orthoLayerParams = new LayerCreationParams(Item.CreateFromPath(tempOrthoPath))
                            {
                                Name = "Ortho"
                            };
                            var orthoPreviewLayer =
                                LayerFactory.Instance.CreateLayer<Layer>(orthoLayerParams, exportSource) as
                                    BasicRasterLayer;

                            // The colorizer is edited on the layer's CIM definition and written
                            // back with SetDefinition, because changing the definition object
                            // alone does not restyle the layer.
                            var orthoRenderer = orthoPreviewLayer.GetDefinition() as CIMRasterLayer;
                            if (orthoRenderer != null)
                            {
                                // Thermal and panchromatic projects are expected to get a stretch
                                // colorizer, and other projects an RGB one. If the actual
                                // colorizer is of the other kind, the cast yields null and its
                                // colours are left unchanged.
                                if (project.IsThermalProject || project.IsPanchromaticProject)
                                {
                                    var rasterStretchColorizer = orthoRenderer.Colorizer as CIMRasterStretchColorizer;
                                    if (rasterStretchColorizer != null)
                                    {
                                        // Background and NoData are given alpha 0, so empty areas
                                        // around the ortho let the basemap show through.
                                        rasterStretchColorizer.BackgroundColor =
                                            CIMColor.CreateRGBColor(255, 255, 255, 0);
                                        rasterStretchColorizer.NoDataColor =
                                            CIMColor.CreateRGBColor(0, 0, 0, 0);
                                        rasterStretchColorizer.DisplayBackgroundValue = true;
                                        orthoRenderer.Colorizer = rasterStretchColorizer;
                                    }
                                }
                                else
                                {
                                    var rgbRasterRenderer = orthoRenderer.Colorizer as CIMRasterRGBColorizer;
                                    if (rgbRasterRenderer != null)
                                    {
                                        rgbRasterRenderer.BackgroundColor =
                                            CIMColor.CreateRGBColor(255, 255, 255, 0);
                                        rgbRasterRenderer.NoDataColor =
                                            CIMColor.CreateRGBColor(0, 0, 0, 0);
                                        rgbRasterRenderer.DisplayBackgroundValue = true;
                                        orthoRenderer.Colorizer = rgbRasterRenderer;
                                    }
                                }

                                orthoPreviewLayer.SetDefinition(orthoRenderer);
                            }
                        }

                        swOverlaps1.Stop();
                        Drone2MapLogger.Debug($"Processing Report: ...created layer: {swOverlaps1.Elapsed}");

                        swOverlaps1.Restart();
                    }

                    var tempOverlapRaster = Path.Combine(tempFolder, "overlapraster.tif");

                    // The overlap raster is generated whether or not the ortho preview was made.
                    // If the output file does not exist afterwards, only the ortho, if any, and
                    // the basemap are exported.
                    Drone2MapModule.Instance.D2MService.Drone2MapNativeService.GenerateOverlapRaster(
                        mosaicDatasetOutput.OutputPath, tempOverlapRaster);
                    swOverlaps1.Stop();

                    Drone2MapLogger.Debug(
                        $"Processing Report: ...converted overlaps to raster: {swOverlaps1.Elapsed}");

                    swOverlaps1.Restart();
                    if (File.Exists(tempOverlapRaster))
                    {
                        var overlapLayerParams = new LayerCreationParams(Item.CreateFromPath(tempOverlapRaster))
                        {
                            Name = "Overlap"
                        };
                        var overlapPreviewLayer =
                            LayerFactory.Instance.CreateLayer<Layer>(overlapLayerParams, exportSource) as
                                RasterLayer;

                        var colorRamp =
                            LayerUtils.Instance.CreateColorRamp(
                                "Red to Green_Diverging_2");

                        // Returning here skips the export, so a missing ramp leaves no overlap
                        // image at all rather than an unstyled one.
                        if (colorRamp == null)
                        {
                            return;
                        }

                        var overlapRenderer = overlapPreviewLayer.GetDefinition() as CIMRasterLayer;

                        if (overlapRenderer != null)
                        {
                            var rasterStretchColorizer = overlapRenderer.Colorizer as CIMRasterStretchColorizer;
                            if (rasterStretchColorizer != null)
                            {
                                // The custom minimum-maximum stretch maps 1 to 6 across the ramp,
                                // so a cell value of 6 or more takes the end colour. This matches
                                // the "6+" legend label below.
                                rasterStretchColorizer.CustomStretchMin = 1;
                                rasterStretchColorizer.CustomStretchMax = 6;
                                rasterStretchColorizer.UseCustomStretchMinMax = true;
                                rasterStretchColorizer.StretchType =
                                    RasterStretchType.MinimumMaximum;
                                rasterStretchColorizer.ColorRamp = colorRamp;
                                rasterStretchColorizer.BackgroundColor = CIMColor.CreateRGBColor(0, 0, 0, 0);
                                rasterStretchColorizer.DisplayBackgroundValue = true;
                                overlapRenderer.Colorizer = rasterStretchColorizer as CIMRasterColorizer;

                                overlapPreviewLayer.SetDefinition(overlapRenderer);
                            }
                        }

                        // The 50 percent layer transparency is applied on top of the transparent
                        // background, letting the ortho or the basemap show through the overlap
                        // colours.
                        overlapPreviewLayer.SetTransparency(50);

                        // The legend colours are built by hand rather than read from the renderer.
                        // Each colour pairs with the value label at the same position, so the two
                        // lists must stay the same length and order.
                        int transparency = 99;
                        var colors = new List<System.Drawing.Color>
                        {
                            System.Drawing.Color.FromArgb(transparency, 249, 30, 22),
                            System.Drawing.Color.FromArgb(transparency, 252, 143, 11),
                            System.Drawing.Color.FromArgb(transparency, 244, 214, 27),
                            System.Drawing.Color.FromArgb(transparency, 200, 248, 39),
                            System.Drawing.Color.FromArgb(transparency, 114, 247, 33),
                            System.Drawing.Color.FromArgb(transparency, 0, 244, 26)
                        };
                        var values = new List<string> {"1", "2", "3", "4", "5", "6+"};
                        // The legend is written to its own file next to the map image and is not
                        // drawn on the exported map.
                        GenerateLegendImage(colors, values, legendFilePath, 50);
                        swOverlaps1.Stop();
                        Drone2MapLogger.Debug(
                            $"Processing Report: ...generated Legend Image: {swOverlaps1.Elapsed}");

                        swOverlaps1.Restart();
                    }
                }

                // This export also runs when the project was not LoggingAndGpSupport or the
                // overlap raster was missing, producing a map of whatever layers were added.
                await ExportMapAsync(exportSource, imageFilePath);
                swOverlaps1.Stop();

                Drone2MapLogger.Debug($"Processing Report: ...exported Map: {swOverlaps1.Elapsed}");

                swOverlaps0.Stop();
                Drone2MapLogger.Debug(
                    $"Processing Report: Completed Overlap Image: {swOverlaps0.Elapsed}");
            }
            catch (Exception e)
            {
                Drone2MapLogger.Error(e);
                Drone2MapLogger.Error("Error building report contents");
            }
        }

        /// <summary>
        /// Exports a map of the TiePointMatches.shp lines, styled as graduated colours on the
        /// MATCHES field with the colour ramp reversed, and writes a legend built from that
        /// renderer. When the project is not LoggingAndGpSupport or the shapefile is absent, only
        /// the basemap is exported. A missing colour ramp returns before any export.
        /// </summary>
        internal async Task GenerateCrossMatchesImageAsync(IDroneProject project, string tempFolder,  string omOutputFolder, string imageFilename, string legendFilename)
        {
            Drone2MapModule.EnsureWorkerThread();

            var exportSource =
                MappingModule.Internal.CreateNewMap(MapViewingMode.Map, MapType.Map, true,
                    "exportsource");
            if (exportSource == null)
                return;

            exportSource.SetBasemapLayers(Basemap.Streets);

            try
            {
                var swMatches = Stopwatch.StartNew();
                var imageFilePath = Path.Combine(tempFolder, imageFilename);
                var legendFilePath = Path.Combine(tempFolder, legendFilename);

                if (project is LoggingAndGpSupport)
                {
                    var matchesPath = Path.Combine(omOutputFolder, "TiePointMatches.shp");
                    if (File.Exists(matchesPath))
                    {
                        var matchesParams = new LayerCreationParams(Item.CreateFromPath(matchesPath))
                        {
                            Name = "CrossMatches"
                        };
                        var matchesLayer =
                            LayerFactory.Instance.CreateLayer<Layer>(matchesParams, exportSource) as
                                FeatureLayer;

                        var colorRamp =
                            LayerUtils.Instance.CreateColorRamp("Plasma_Sequential_2");

                        if (colorRamp == null)
                        {
                            return;
                        }

                        // Ten classes are requested. The renderer may return a different number of
                        // breaks, and both loops below size themselves from renderer.Breaks rather
                        // than from this count.
                        var classes = 10;

                        GraduatedColorsRendererDefinition graduatedColorsRendererDefinition =
                            new GraduatedColorsRendererDefinition()
                            {
                                ClassificationField = "MATCHES",
                                BreakCount = classes,
                                ColorRamp = colorRamp,
                            };

                        var renderer = matchesLayer.CreateRenderer(graduatedColorsRendererDefinition) as CIMClassBreaksRenderer;

                        var colors = new List<CIMColor>();
                        int groupNumber = 0;

                        // The first pass records each break's colour in break order and names the
                        // first symbol layer of each line symbol "Group 1", "Group 2" and so on.
                        // The symbols must be line symbols; otherwise lineSymbol is null and the
                        // outer catch logs the error with no export.
                        foreach (var classBreak in renderer.Breaks)
                        {
                            colors.Add(classBreak.Symbol.Symbol.GetColor());

                            var lineSymbol = classBreak.Symbol.Symbol as CIMLineSymbol;
                            var symbolLayer = lineSymbol.SymbolLayers[0];
                            symbolLayer.Name = $"Group {++groupNumber}";
                            classBreak.Symbol.Symbol = lineSymbol;
                        }

                        // Reversing the recorded colours and reassigning them by index flips the
                        // ramp. With 10 breaks, break 0 takes the colour that break 9 had, and
                        // break 9 takes break 0's. The indices stay in range because the colour
                        // count equals the break count.
                        colors.Reverse();
                        int i = 0;
                        foreach (var classBreak in renderer.Breaks)
                        {
                            classBreak.Symbol.Symbol.SetColor(colors[i]);
                            i++;
                        }
                        
                        matchesLayer.SetRenderer(renderer as CIMRenderer);
                        // Symbol layer drawing is switched on so the named symbol layers can be
                        // ordered. Reversing the generated SymbolLayers array flips the order in
                        // which the groups are drawn.
                        matchesLayer.AddSymbolLayerDrawing();
                        var featureLayerDef = matchesLayer.GetDefinition() as CIMFeatureLayer;
                        var slDrawing = featureLayerDef.SymbolLayerDrawing;
                        slDrawing.SymbolLayers = slDrawing.SymbolLayers.Reverse().ToArray();
                        featureLayerDef.SymbolLayerDrawing = slDrawing;
                        matchesLayer.SetDefinition(featureLayerDef);
                        
                        // The legend is read from the renderer after the colours were swapped, so
                        // it shows the reversed colours.
                        GenerateLegendImage(renderer, legendFilePath, 50);
                    }
                }

                await ExportMapAsync(exportSource, imageFilePath);

                swMatches.Stop();
                Drone2MapLogger.Debug($"Processing Report: Generated Cross Matches Image: {swMatches.Elapsed}");
            }
            catch (Exception e)
            {
                Drone2MapLogger.Error(e);
                Drone2MapLogger.Error("Error building report contents");
            }
        }

        /// <summary>
        /// Builds one legend entry per class break, in break order. The label is the break's upper
        /// bound, except for an upper bound of int.MaxValue. That case is labelled with its 1-based
        /// position plus "+", so a third break with that bound reads "3+".
        /// </summary>
        private void GenerateLegendImage(CIMClassBreaksRenderer renderer, string imageFilepath, int boxSize = 50)
        {
            var colors = new List<System.Drawing.Color>();

            var labels = new List<string>();

            int groupNumber = 1;

            foreach (var classBreak in renderer.Breaks)
            {
                labels.Add(classBreak.UpperBound == int.MaxValue
                    ? groupNumber.ToString() + "+"
                    : classBreak.UpperBound.ToString());

                // Worked example for the alpha scaling: a CIM alpha of 100 gives 255, and 50 gives
                // 127.5, which Math.Round takes to 128.
                var symbol = classBreak.Symbol.Symbol.GetColor();
                var rgb = ColorFactory.Instance.ConvertToRGB(symbol);
                // The CIM colour is converted to RGB first so its channels can be cast, and its
                // 0–100 alpha scaled, to the 0–255 ints that System.Drawing expects.
                var color = System.Drawing.Color.FromArgb((int) Math.Round(rgb.Alpha * 255 / 100), (int) rgb.R, (int) rgb.G, (int) rgb.B);

                colors.Add(color);
                groupNumber++;
            }

            // Labels and colours are collected in the same loop, so position i in both arrays
            // always describes the same break.
            var legend = CreateLegendImage(boxSize, labels.ToArray(), colors.ToArray());
            ByteArrayToFile(imageFilepath, legend);
        }

        /// <summary>
        /// Writes a legend from caller-supplied colours and labels, paired by position as passed,
        /// for cases where no class-breaks renderer exists.
        /// </summary>
        private void GenerateLegendImage(List<System.Drawing.Color> colors, List<string> values, string imageFilepath, int boxSize = 50)
        {
            var legend = CreateLegendImage(boxSize, values.ToArray(), colors.ToArray());
            ByteArrayToFile(imageFilepath, legend);
        }
    }
}
