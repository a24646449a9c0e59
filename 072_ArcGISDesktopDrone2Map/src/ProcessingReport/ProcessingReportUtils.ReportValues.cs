/*
 * Gathers the values, images and status flags that go into a processing report for a drone
 * project. Most helpers read processing options, camera parameters, control points or output
 * products from an IDroneProject and turn them into localized display strings or HTML image
 * markup, falling back to "Unknown", zero or a warning image when data is absent. Other helpers
 * render map snapshots to JPEG, draw colour legends, query WMI and CUDA for hardware details, and
 * measure the coverage area from project outputs. GetProjectResolution relies on ConvertCMUnits
 * and GetUnitsString applying the same unit matching, so that a number and its unit label agree.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Mapping;
using System.IO;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Geometry;
using System.Management;
using ArcGIS.Core.Data;
using System.Drawing;
using System.Drawing.Imaging;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Processing.OM;
using System.Text.RegularExpressions;
using ArcGIS.Desktop.Drone2Map.Project.Options.OM.Model;
using System.Xml.XPath;
using MetadataExtractor.Formats.Exif.Makernotes;
using System.Xml.Serialization;
using Newtonsoft.Json;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;
using MetadataExtractor.Formats.Exif;
using ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters.Products;
using ArcGIS.Desktop.Drone2Map.Camera.Model;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.Geometry;
using System.Security.Cryptography;
using ArcGIS.Core.Data.Raster;

namespace ArcGIS.Desktop.Drone2Map.ProcessingReport
{
    internal partial class ProcessingReportUtils
    {
        #region Methods

        /// <summary>
        /// Renders a one-row colour legend as JPEG bytes, with each swatch on top and its label
        /// written vertically underneath. values must have at least as many entries as colors,
        /// because labels are read by the same index as the swatches.
        /// </summary>
        private byte[] CreateLegendImage(int boxSize, string[] values, System.Drawing.Color[] colors)
        {
            var numBoxes = colors.Length;
            var numRows = 2;

            // Width leaves one empty box-width on the left, one on the right and one extra pixel;
            // height is two box rows plus one pixel. For example, a boxSize of 50 with 5 colours
            // gives a 351 x 101 bitmap.
            using (var bitmap = new System.Drawing.Bitmap(((numBoxes * boxSize) + 1) + (2 * boxSize), (numRows * boxSize) + 1))
            {
                using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    graphics.Clear(System.Drawing.Color.White);
                    var fontFamily = new System.Drawing.FontFamily("Arial");
                    var font = new System.Drawing.Font(fontFamily, 16, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
                    var brush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);

                    // The loop starts at 1 so that swatch i sits at x = boxSize * i, which leaves
                    // the left margin empty; colors and values are read at i - 1.
                    for (int i = 1; i <= numBoxes; i++)
                    {
                        var rect = new System.Drawing.Rectangle(boxSize * i, 0, boxSize, boxSize);
                        using (var boxBrush = new System.Drawing.SolidBrush(colors[i - 1]))
                        {
                            graphics.FillRectangle(boxBrush, rect);
                        }
                        var posX = (boxSize * i);
                        var posY = boxSize;
                        var format = new System.Drawing.StringFormat();
                        format.FormatFlags = System.Drawing.StringFormatFlags.DirectionVertical;
                        var measuredString = new System.Drawing.SizeF();
                        measuredString = graphics.MeasureString(values[i - 1], font, new System.Drawing.PointF(posX, posY), format);
                        // With vertical text the measured width is the thickness of the text
                        // column, so this centres the label under its swatch. For example, a
                        // boxSize of 50 and a measured width of 18 shift the label right by 16
                        // pixels.
                        posX += (boxSize - (int)measuredString.Width) / 2;
                        // The string is drawn with the same DirectionVertical format used for the
                        // measurement.
                        graphics.DrawString(values[i - 1], font, brush, new System.Drawing.PointF(posX, posY), format);
                        format.Dispose();

                    }
                    brush.Dispose();
                    font.Dispose();
                    fontFamily.Dispose();
                }
                using (var byteStream = new System.IO.MemoryStream())
                {
                    // The bitmap is encoded as JPEG in memory and returned as bytes, so nothing is
                    // written to disk here.
                    bitmap.Save(byteStream, ImageFormat.Jpeg);
                    return byteStream.ToArray();
                }
            }


        }

        /// <summary>
        /// Writes the bytes to fileName, creating the file or truncating an existing one. Returns
        /// true on success; any exception, including a null array or an inaccessible path, is
        /// logged and turns into false rather than being thrown.
        /// </summary>
        private bool ByteArrayToFile(string fileName, byte[] byteArray)
        {
            try
            {
                using (var fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    fs.Write(byteArray, 0, byteArray.Length);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(ProcessingReportUtils), nameof(ByteArrayToFile));
                Drone2MapLogger.Error("Error building report contents", nameof(ProcessingReportUtils), nameof(ByteArrayToFile));
                return false;
            }
        }

        /// <summary>
        /// Builds a simple renderer for the layer from the circle symbol made by
        /// ConstructPointSymbol. The marker size of 8 set there is replaced by pointSize.
        /// </summary>
        private CIMRenderer ConstructPointRenderer(FeatureLayer layer, CIMColor color, int pointSize)
        {
            CIMSymbolReference pointSymbolRef = ConstructPointSymbol(color);
            pointSymbolRef.Symbol.SetSize(pointSize);

            // create a simple renderer using the new point symbol
            var rendererDef = new SimpleRendererDefinition { SymbolTemplate = pointSymbolRef };
            return layer.CreateRenderer(rendererDef);
        }

        private CIMSymbolReference ConstructPointSymbol(CIMColor color)
        {
            // use predefined factory shape for the marker
            var markerShape = SymbolFactory.Instance.ConstructMarkerShape(SimpleMarkerStyle.Circle);

            // a circle marker polygon symbol with its outline color
            CIMPolygonSymbol markerSymbol = SymbolFactory.Instance.ConstructPolygonSymbol(color, SimpleFillStyle.Solid);
            // Only the outline colour is fixed here; the fill comes from the caller's color.
            markerSymbol.SetOutlineColor(ColorFactory.Instance.CreateRGBColor(128, 128, 0, 0));

            // make the symbol reference for the point symbol.
            var pointSymbol = SymbolFactory.Instance.ConstructPointSymbol(SymbolFactory.Instance.ConstructMarker(markerSymbol, 8, markerShape));
            return new CIMSymbolReference() { Symbol = pointSymbol };
        }

        /// <summary>
        /// Opens a map view in Map viewing mode for the current project and exports it as a JPEG
        /// sized by the _mapWidth and _mapHeight fields. The work runs synchronously and the
        /// returned task is always already complete. Exceptions are logged and swallowed, so a
        /// caller cannot tell a failed export from a successful one and should check that
        /// imageFilename exists.
        /// </summary>
        private Task ExportMapAsync(ArcGIS.Desktop.Mapping.Map exportSource, string imageFilename)
        {
            try
            {
                var proj = Drone2MapModule.Instance.D2MService.CurrentProProject;

                var mapViewDef = new CIMMapView {
                    ViewingMode = MapViewingMode.Map
                };
                var mv = MappingModule.Internal.CreateMapView(proj.GetID(), exportSource, mapViewDef).ToMapView();

                var jPEGFormat = new JPEGFormat() {
                    OutputFileName = imageFilename,
                    Height = _mapHeight,
                    Width = _mapWidth
                };

                mv.ExportInternal(proj.GetID(), exportSource.URI, jPEGFormat, new NullExportCallback());


            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(ProcessingReportUtils), nameof(ExportMapAsync));
            }

            return Task.CompletedTask;
        }

        internal string GetProcessingTime(IDroneProject project, AdvancedProjectParametersEnum parm)
        {
            // A missing parameter defaults to "00:00", which parses as a zero span; FormatTimeSpan
            // then finds no positive component and returns "00h:00m:00s".
            string timeSpan = project.HasAdvancedProjectParameter(parm) ? project.GetAdvancedProjectParameter(parm) : "00:00";
            return Instance.FormatTimeSpan(timeSpan);
        }
       
        /// <summary>
        /// Maps the dense point cloud quality to a localized label. A project that is not an
        /// OMDroneProject, missing RealityEngineParameters or dense point cloud parameters, or any
        /// other quality value all give the literal "Unknown".
        /// </summary>
        internal string GetPointCloudDensity(IDroneProject project)
        {
            if (project is OMDroneProject omDroneProject)
            {
                var parms = omDroneProject.ProcessingOptions.RealityEngineParameters?.DensePointCloudParameters;
                if (parms != null)
                {
                    switch (parms.ProductQuality)
                    {
                        case DenseMatchingQualityEnum.MEDIUM: return Properties.OMProcessingOptionsResource.Medium;
                        case DenseMatchingQualityEnum.HIGH: return Properties.OMProcessingOptionsResource.High;
                        case DenseMatchingQualityEnum.ULTRA: return Properties.OMProcessingOptionsResource.Ultra;

                    }
                }
            }
            return "Unknown";
        }

        internal string GetImageScale(IDroneProject project)
        {
            if (project is OMDroneProject omDroneProject)
            { 
                // there are 4 options, SourceResolutionX1,X2,X4,Xs
                switch ((int)omDroneProject.ProcessingOptions.ComputeCameraModelParameters.InitialTiepointResolution)
                {
                    case 1: return Properties.OMProcessingOptionsResource.SourceResolutionX1;
                    case 2: return Properties.OMProcessingOptionsResource.SourceResolutionX2;
                    case 4: return Properties.OMProcessingOptionsResource.SourceResolutionX4;
                    case 8: return Properties.OMProcessingOptionsResource.SourceResolutionX8;
                   
                }
            }
            return "Unknown";
        }
   

        /// <summary>
        /// Expects an OMDroneProject, because both casts are unchecked. Refinement counts as on
        /// only when Refine is exactly "REFINE"; a RefineSize of 1 then reports the original image
        /// size, and any other size reports double size. Otherwise the report shows No.
        /// </summary>
        internal string GetRefineAdjustmentScale(IDroneProject project)
        {
            // if refineSize is anything other than 1 - its double size
      
            if ((((OMDroneProject)project).ProcessingOptions.ComputeCameraModelParameters.Refine == "REFINE"))
            {
                if (((OMDroneProject)project).ProcessingOptions.ComputeCameraModelParameters.RefineSize == 1)
                {
                    return Properties.OMProcessingOptionsResource.OriginalImageSize;
                }
                else
                {
                    return Properties.OMProcessingOptionsResource.DoubleImageSize;

                }
            }
            return Properties.ProcessingReportStrings.No;
        }

        internal string GetMatchingNeighborhood(IDroneProject project)
        {
            // GpsAccuracyType is a string, so it is compared case-sensitively against the enum
            // member names. VERY_HIGH and HIGH both map to the small neighbourhood; any other
            // string, such as the fixed accuracy type, gives "Unknown".
            var rat = ((OMDroneProject)project).ProcessingOptions.ComputeCameraModelParameters.GpsAccuracyType;
            if (rat == GPSAccuracyEnum.VERY_HIGH.ToString()) return Properties.OMProcessingOptionsResource.MNSmall;
            if (rat == GPSAccuracyEnum.HIGH.ToString()) return Properties.OMProcessingOptionsResource.MNSmall;
            if (rat == GPSAccuracyEnum.MEDIUM.ToString()) return Properties.OMProcessingOptionsResource.Medium;
            if (rat == GPSAccuracyEnum.LOW.ToString()) return Properties.OMProcessingOptionsResource.MNLarge;
            if (rat == GPSAccuracyEnum.VERY_LOW.ToString()) return Properties.OMProcessingOptionsResource.MNXLarge;

            return "Unknown";
        }

        internal bool GetRollingShutterMode(IDroneProject project)
        {
            // True when at least one camera has RollingShutter set to 1; an empty camera list
            // gives false.
            return ((OMDroneProject)project).CameraParameters.Any(x => x.RollingShutter.HasValue && x.RollingShutter.Value == 1);

        }

        /// <summary>
        /// Builds the orthomosaic resolution text. In automatic mode the stored value is a GSD
        /// multiplier, cut to an integer and shown next to the processing GSD, for example
        /// "Automatic 2 x GSD (0.035 m)". In user mode the value is in cm per pixel and is
        /// converted into project units, so 5 cm with a metersPerUnit of 1 shows "(0.05 m)".
        /// Passing gsd skips the OMTaskUtils lookup.
        /// </summary>
        internal string GetProjectResolution(IDroneProject project, double metersPerUnit, double? gsd = null)
        {
            var resType = project.GetOutputProductSetting<ResolutionType>(ProjectProductTypeEnum.Orthomosaic, "resolutionType");
            double orthoRes = 1;
            if (resType == ResolutionType.AutoResolution)
            {
                orthoRes = project.GetOutputProductSetting<double>(ProjectProductTypeEnum.Orthomosaic, "autoResolution");
            }
            else
            {
                orthoRes = project.GetOutputProductSetting<double>(ProjectProductTypeEnum.Orthomosaic, "userResolution");
            }

            // The fallback lookup casts to OMDroneProject, so a caller must pass gsd when the
            // project might be of another type.
            var processingGSD = gsd.HasValue ? gsd.Value : OMTaskUtils.Instance.GetProcessingGsdForProjectOutput((OMDroneProject)project, ProjectProductTypeEnum.Orthomosaic, 1.0);
            if (resType == ResolutionType.AutoResolution)
            {
                return $"{Properties.ProcessingReportStrings.Automatic} {(int)orthoRes} x {Properties.ProcessingReportStrings.GSD} ({string.Format("{0:0.###}", processingGSD)} {GetUnitsString(metersPerUnit)})";
            }
            else
            {

                return $"{Properties.OMProcessingOptionsResource.UserDefined} {orthoRes} {Properties.ProcessingReportStrings.cmpixel} ({string.Format("{0:0.###}", ConvertCMUnits(orthoRes, metersPerUnit))} {GetUnitsString(metersPerUnit)})";
            }
        }

        internal bool GetFixImageLocation(IDroneProject project)
        {
            // A project that is not an OMDroneProject, including null, reports false instead of
            // throwing.
            if (!(project is OMDroneProject omDroneProject))
            {
                return false;
            }
            return omDroneProject.ProcessingOptions.ComputeCameraModelParameters.GpsAccuracyType == ComputeCameraModelParameters.FixedGpsAccuracyType;
        }

        internal bool GetUseImageOrientations(IDroneProject project)
        {
            // Only null is guarded; a non-null project of another type fails at the cast.
            if (project == null)
            {
                return false;
            }
            return ((OMDroneProject)project).ProcessingOptions.ComputeCameraModelParameters.UseImageOrientations;
        }

        /// <summary>
        /// Pairs each current camera with the initial camera that has the same CameraID. A missing
        /// focal length counts as 0. The last element is the absolute relative change as a
        /// fraction, and it is 0 when the initial length is 0. For example, 8.8 going to 9.0 gives
        /// 0.0227, which GetFocalLengthFlagHTML compares with 0.25.
        /// </summary>
        internal List<(string cameraId, double InitialFocalLenght, double FocalLength, double OptimizedFocalLength)> GetOptimizedFocalLengths(IDroneProject project)
        {
            var cameraChanges = new List<(string CameraId, double Initial, double Final, double PercentChange)>();
            foreach (CameraParameters camera in project.CameraParameters)
            {
                var beforeGSDs = project.InitialCameraParameters.FirstOrDefault(x => x.CameraID == camera.CameraID).FocalLength ?? 0;
                var afterGSDs = camera.FocalLength ?? 0;
                double percentChange = beforeGSDs > 0 ? Math.Abs((afterGSDs - beforeGSDs) / beforeGSDs) : 0;
                cameraChanges.Add((camera.CameraID, beforeGSDs, afterGSDs, percentChange));
            }
            return cameraChanges;
        }

        /// <summary>
        /// Runs a WQL query of the form "SELECT property FROM key", for example
        /// GetSystemInfo&lt;string&gt;("Win32_Processor", "Name"), and returns the non-null values.
        /// </summary>
        public T[] GetSystemInfo<T>(string key, string property)
        {
            T[] info = new T[0];
            try
            {
                // Both names may only contain letters, digits and underscores; anything else,
                // including null or an empty string, gives an empty array before any query is
                // built.
                if (!Regex.IsMatch(key ?? string.Empty, "^[A-Za-z0-9_]+$") || !Regex.IsMatch(property ?? string.Empty, "^[A-Za-z0-9_]+$"))
                {
                    return info;
                }

                ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT " + property + " FROM " + key);
                // OfType<T> filters values and does not convert them, so T must match the WMI
                // runtime type or those values are silently dropped. If the query throws, info is
                // still the empty array.
                info = (from ManagementObject mo in mos.Get()
                        select mo.GetPropertyValue(property) into arr
                        where arr != null
                        select arr).ToList().OfType<T>().ToArray();
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(ProcessingReportUtils), nameof(GetSystemInfo));
                Drone2MapLogger.Error("Error building report contents", nameof(ProcessingReportUtils), nameof(GetSystemInfo));
            }
            return info;
        }

        /// <summary>
        /// Maps the CUDA device index to its PCI bus ID and returns the CudaUtils entry whose first
        /// item matches that bus. When no entry matches, FirstOrDefault yields null. Only an
        /// exception yields the placeholder tuple (0, "", ""), so callers must handle both results.
        /// </summary>
        public Tuple<int, string, string> GetGPUInfo(int gpuId)
        {
            try
            {
                int gpuBus = Drone2MapModule.Instance.D2MService.Drone2MapNativeService.GetCudaPCIBusId(gpuId);
                var gpuInfoList = CudaUtils.GetGPUInfo();
                var gpuInfoUsed = gpuInfoList.FirstOrDefault(x => x.Item1 == gpuBus);
                return gpuInfoUsed;

            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(ProcessingReportUtils), nameof(GetGPUInfo));
            }

            return new Tuple<int, string, string>(0, "", "");

        }

        /// <summary>
        /// Zero is shown as a plain "0". Any other value uses three decimals in scientific
        /// notation, so 12345.678 becomes "1.235e+004".
        /// </summary>
        public string FormatExponential(double d)
        {
            if (d == 0)
                return "0";

            return d.ToString("e3");
        }

        /// <summary>
        /// Drops leading zero-valued units, for example "01:02:03" gives "01h:02m:03s" and
        /// "1.02:03:04" gives "01d:02h:03m:04s". An unparsable string, a zero span or one with no
        /// positive day, hour, minute or second all end as "00h:00m:00s".
        /// </summary>
        public string FormatTimeSpan(string strTimeSpan)
        {
            try
            {
                TimeSpan t;
                var status = TimeSpan.TryParse(strTimeSpan, out t);

                if (status)
                {
                    if (t.Days > 0)
                    {
                        return t.ToString("dd\\d\\:hh\\h\\:mm\\m\\:ss\\s");
                    }
                    else if (t.Hours > 0)
                    {
                        return t.ToString("hh\\h\\:mm\\m\\:ss\\s");
                    }
                    else if (t.Minutes > 0)
                    {
                        return t.ToString("mm\\m\\:ss\\s");
                    }
                    else if (t.Seconds > 0)
                    {
                        return t.ToString("ss\\s");
                    }

                }
                else
                {
                    return "00h:00m:00s";
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(ProcessingReportUtils), nameof(FormatTimeSpan));
                Drone2MapLogger.Error("Error building report contents", nameof(ProcessingReportUtils), nameof(FormatTimeSpan));
            }
            return "00h:00m:00s";
        }

        /// <summary>
        /// Counts the tile features in TilesShape.shp, found under Internal\Shapefiles of the
        /// surface reconstruction output. Returns 0 for a null project, a missing product, a
        /// missing file, or a feature class that cannot be opened.
        /// </summary>
        public long GetNumberOfTiles(IDroneProject project)
        {
            if (project == null)
            {
                return 0;
            }
            var shapefileProduct = project.ProjectOutputs.FirstOrDefault(x => x.Type == ProjectProductTypeEnum.OMSurfaceReconstruction);
            if (shapefileProduct == null)
            {
                return 0;
            }
            var shapefilePath = Path.Combine(shapefileProduct.OutputPath, "Internal", "Shapefiles", "TilesShape.shp");
            if (!File.Exists(shapefilePath))
            {
                return 0;
            }
            using (var featureClass = DatasetUtils.Instance.GetFeatureClass(shapefilePath))
            {
                long? count = featureClass?.GetCount();
                if (count != null)
                {
                    return count.Value;
                }
            }
            return 0;
        }
        /// <summary>
        /// The meters and feet checks are exact equality; US feet is matched within 1e-7. Any other
        /// factor falls back to the meters label. ConvertCMUnits uses the same checks, so labels
        /// and converted values stay paired.
        /// </summary>
        public string GetUnitsString(double metersPerUnit)
        {
            if (metersPerUnit == 1) return Properties.ProcessingReportStrings.UnitsMeters;
            if (metersPerUnit == 0.3048) return Properties.ProcessingReportStrings.UnitsFeet;
            if (Math.Abs(metersPerUnit - 0.3048006096012192) < 0.0000001) return Properties.ProcessingReportStrings.UnitsUSFeet;
            return Properties.ProcessingReportStrings.UnitsMeters;
        }


       

        /// <summary>
        /// Picks the status image markup from the check's flag. A null check or an unknown flag
        /// gives the warning image, the same as an explicit Warning.
        /// </summary>
        internal string GetQualityCheckFlagHTML(QualityCheck qualityCheck)
        {
            string qualityCheckFlagHtml = GenericWarningImage;
            switch (qualityCheck?.Flag)
            {
                case QualityCheckFlagEnum.Pass:
                    qualityCheckFlagHtml = GenericCheckMarkGreenImage;
                    break;
                case QualityCheckFlagEnum.Warning:
                    qualityCheckFlagHtml = GenericWarningImage;
                    break;
                case QualityCheckFlagEnum.Error:
                    qualityCheckFlagHtml = GenericErrorImage;
                    break;
                default:
                    qualityCheckFlagHtml = GenericWarningImage;
                    break;
            }

            return qualityCheckFlagHtml;
        }


        internal string GetGeolocationQualityCheckHTML (ControlType type, IDroneProject project, double rmseX, double rmseY, double rmseZ, string units)
        {

            // This counts control points of the given type that are linked to at least one image;
            // it does not count the images themselves.
            int numImages = project.ControlPointCollection.Points.Where(x => x.ControlType.Type == type && x.ImageLinks > 0).Count();
            string tmpStr = type == ControlType.Gcp ? Properties.ProcessingReportStrings.GCPs : Properties.ProcessingReportStrings.CPs;
            // The text uses culture-dependent N0 and N3 formatting, for example "4 GCPs, XYZ RMSE
            // m: 0.012, 0.015, 0.030".
            return $"{numImages.ToString("N0")} {tmpStr}, {Properties.ProcessingReportStrings.XYZ} {Properties.ProcessingReportStrings.RMSE} {units}: {rmseX.ToString("N3")}, {rmseY.ToString("N3")}, {rmseZ.ToString("N3")}";

        }

        /// <summary>
        /// Shows a warning when any axis error exceeds 3 x GSD for a GCP or 5 x GSD for any other
        /// control type. For example, with a GSD of 0.02 a GCP has a threshold of 0.06, so a dZ of
        /// -0.07 warns, while an error exactly at the threshold passes.
        /// </summary>
        internal string GetGeolocationFlagHTML(ControlType type, double gsd, double dX, double dY, double dZ)
        {
            // abs each one so it doesnt matter positive or negative
            dX = Math.Abs(dX); dY = Math.Abs(dY); dZ = Math.Abs(dZ);
            var threshold = ((type == ControlType.Gcp ? 3 : 5) * gsd);
            if ((dX > threshold) || (dY > threshold) || (dZ > threshold))
            {
                return GenericWarningImage;
            }
            else
            {
                return GenericCheckMarkGreenImage;
            }
        }

        internal string GetFocalLengthFlagHTML(double percentChange)
        {

            // percentChange is a fraction, as produced by GetOptimizedFocalLengths, so 0.25 means
            // a 25% change; that value and anything above it warn.
            double threshold = .25;
            if (percentChange < threshold)
            {
                return GenericCheckMarkGreenImage;
            }
            else
            {
                return GenericWarningImage;
            }
        }

        /// <summary>
        /// Sums the geodesic area of every feature in the project area feature class. The loop runs
        /// inside QueuedTask.Run, and the await makes totalArea complete before it is returned. A
        /// null output or blank path gives 0.
        /// </summary>
        private async Task<double> GetAreaFromProjectAreaFeatureClassAsync(IProjectOutput projectArea)
        {
            if (string.IsNullOrWhiteSpace(projectArea?.OutputPath))
            {
                return 0;
            }
            double totalArea = 0;
            if (projectArea != null)
            {

                await QueuedTask.Run(() =>
                {
                    // count up all the feature areas
                    using (var fc = DatasetUtils.Instance.GetFeatureClass(projectArea.OutputPath))
                    {
                        var def = fc.GetDefinition();
                        var shapefield = def.GetShapeField();
                        using (var rc = fc.Search())
                        {
                            while (rc.MoveNext())
                            {
                                using (var row = rc.Current as Feature)
                                {
                                    var geo = row.GetShape();
                                    var area = GeometryEngine.Instance.GeodesicArea(geo);
                                    totalArea += area;
                                }
                            }
                        }
                    }
                });
            }
            return totalArea;
        }

        private double GetAreaFromMosaicDatasetBoundary(IProjectOutput md)
        {
            if (string.IsNullOrWhiteSpace(md?.OutputPath))
            {
                return 0;
            }
            // The boundary area is computed entirely by the native service from the mosaic dataset
            // path.
            var area = Drone2MapModule.Instance.D2MService.Drone2MapNativeService.GetMosaicDatasetBoundaryArea(md.OutputPath);
            
            return area;

        }

        /// <summary>
        /// Returns the coverage area, or 0 for a null project. The mosaic boundary is measured
        /// first, but a project area output with a path overwrites it, so the project area takes
        /// precedence. If a step throws, the error is logged and the last value assigned is
        /// returned, for example the mosaic area when reading the project area fails.
        /// </summary>
        internal async Task<double> GetProjectCoverageAreaAsync(IDroneProject project)
        {
            double area = 0;
            if (project == null)
            {
                return area;
            }
            try
            {
                // first see if there are Mosaic Dataset pyramids
                var mosaicPyramids = project.GetOutputProduct(ProjectProductTypeEnum.OMWorkspaceMosaicDataset);
                if (!string.IsNullOrWhiteSpace(mosaicPyramids?.OutputPath))
                {
                    area = GetAreaFromMosaicDatasetBoundary(mosaicPyramids);

                }

                // then the project areas
                var projectArea = project.GetOutputProduct(ProjectProductTypeEnum.ProjectArea);
                if (!string.IsNullOrWhiteSpace(projectArea?.OutputPath))
                {
                    area = await GetAreaFromProjectAreaFeatureClassAsync(projectArea);
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(ProcessingReportUtils), nameof(GetProjectCoverageAreaAsync));
            }
            return area;
        }

        // linear unit codes: 1033 centimeter, 9001 meter, 9002 foot, 9003 US survey foot
        private double ConvertCMUnits(double d, double metersPerUnit)
        {
            // Converts centimetres into the project's linear unit using the same factor matching
            // as GetUnitsString; an unmatched factor converts to meters. For example, 5 cm with a
            // factor of 0.3048 gives about 0.164 feet.
            if (metersPerUnit == 1) return d = UnitConversion.Instance.ConvertLength(d, 1033, 9001);
            if (metersPerUnit == 0.3048) return d = UnitConversion.Instance.ConvertLength(d, 1033, 9002);
            if (Math.Abs(metersPerUnit - 0.3048006096012192) < 0.0000001) return d = UnitConversion.Instance.ConvertLength(d, 1033, 9003);
            return d = UnitConversion.Instance.ConvertLength(d, 1033, 9001);
        }
        #endregion
    }
}
