/*
 * Copies the mensuration measurements stored under a project output into new point, line, area and
 * volume feature classes in a file geodatabase, and formats measurement values as unit labels
 * driven by the raster mensuration settings. CreateMensurationSharingFeatureClassAsync reads the
 * source class's spatial reference, turns matching rows into MensurationFeature subclasses through
 * ConstructFeature, has the native service create the target class with localized field
 * properties, then writes each feature back through PopulateBuffer. The labels written there come
 * from the Convert*ToLabel methods, which read the unit indices that SetMensurationUnits stores in
 * the shared settings, so changing units changes later labels. The read and write steps call
 * EnsureWorkerThread first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.DataSourcesRaster.Mensuration;
using ArcGIS.Desktop.Drone2Map.Geometry;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Internal.DesktopService;
using ServiceContracts;
using RasterSettings = ArcGIS.Desktop.DataSourcesRaster.Properties.Settings;

namespace ArcGIS.Desktop.Drone2Map.Mensuration
{
    static class MensurationUtils
    {
        /// <summary>
        /// Indexed directly by the Mensuration_DistanceUnit setting, so position matters: index 9
        /// gives "Meters" and 3 gives "Feet", the values SetMensurationUnits stores.
        /// </summary>
        internal static string[] DistanceUnitNames = new string[] { "Unknown", "Inches", "Points", "Feet", "Yards",
            "Miles", "Nautical Miles", "Millimeters", "Centimeters", "Meters", "Kilometers", "Decimal Degrees", "Decimeters" };

        /// <summary>
        /// Indexed directly by the Mensuration_AreaUnit setting: index 9 gives "Square Meters" and
        /// 2 gives "Square Feet", matching SetMensurationUnits.
        /// </summary>
        internal static string[] AreaUnitNames = new string[] { "Unknown", "Square Inches", "Square Feet", "Square Yards", "Acres",
            "Square Miles", "Square Millimeters", "Square Centimeters", "Square Decimeters", "Square Meters", "Ares", "Hectares", "SquareKilometers" };

        /// <summary>
        /// Returns true only when the key exists and the cast value is not null; on a failed cast v
        /// falls back to default(T).
        /// </summary>
        internal static bool TryGetMemberValue<T>(this System.Collections.Generic.IDictionary<string, object> xObj, string name, out T v)
        {
            // A missing key leaves value null, which still casts for reference types but throws
            // for value types and lands in the catch.
            bool had = xObj.TryGetValue(name, out object value);
            try
            {
                v = (T)value;
            }
            catch
            {
                v = default(T);
            }
            // For a value-type T the null check is always true, so the result then depends only on
            // whether the key existed, even if the cast failed and v is 0.
            return had && v != null;
        }

        /// <summary>
        /// Public entry point that only forwards to the async implementation.
        /// </summary>
        internal static Task<string> CreateMensurationSharingFeatureClassAsync(string fgdbPath, IProjectOutput output)
        {
            return CreateMensurationSharingFeatureClassAsyncInternal(fgdbPath, output);
        }

        /// <summary>
        /// Returns the path of the main target class, or an empty string when fgdbPath is blank,
        /// the output type is not one of the three mensuration types, or the spatial reference
        /// lookup fails.
        /// </summary>
        private static async Task<string> CreateMensurationSharingFeatureClassAsyncInternal(string fgdbPath, IProjectOutput output)
        {
            Drone2MapModule.EnsureWorkerThread();
            // Checked before any geodatabase access, so a blank path skips all reads.
            if (string.IsNullOrWhiteSpace(fgdbPath)) return string.Empty;

            var fcpath = string.Empty;
            try
            {
                // Read before the switch; it does its own I/O without a catch, so a failure here
                // is logged below and the method returns an empty path.
                var sr = await GetSpatialReferenceForMensurationOutputAsync(output.OutputPath);
                switch (output.Type)
                {
                    case ProjectProductTypeEnum.MensurationPoint:
                        // fcpath is set before reading, so the path is returned even when no rows
                        // exist and nothing is created.
                        fcpath = Path.Combine(fgdbPath, "Point_Measurements");
                        var points = await ReadMensurationFeaturesAsync<MensurationPointFeature>(output.OutputPath, MeasurementTypeEnum.AllFeatures);
                        // The class is only created and filled when at least one row was read, so
                        // an empty source leaves the geodatabase untouched.
                        if (points.Count > 0)
                        {
                            // The target must exist before WriteFeatureClassAsync, which opens it
                            // by name directly under fgdbPath.
                            CreatePointFeatureClass(fgdbPath, sr.ToXml());
                            await WriteFeatureClassAsync(fcpath, points);
                        }
                        break;
                    case ProjectProductTypeEnum.MensurationLine:
                        fcpath = Path.Combine(fgdbPath, "Line_Measurements");
                        var lines = await ReadMensurationFeaturesAsync<MensurationLineFeature>(output.OutputPath, MeasurementTypeEnum.AllFeatures);
                        if (lines.Count > 0)
                        {
                            CreateLineFeatureClass(fgdbPath, sr.ToXml());
                            await WriteFeatureClassAsync(fcpath, lines);
                        }
                        break;
                    case ProjectProductTypeEnum.MensurationPolygon:
                        fcpath = Path.Combine(fgdbPath, "Area_Measurements");
                        // Area and 2D area rows live in the same source class and are read in two
                        // passes, so the area list holds all Area rows first, then all Area2D
                        // rows.
                        var areas = await ReadMensurationFeaturesAsync<MensurationAreaFeature>(output.OutputPath, MeasurementTypeEnum.Area);
                        var features = await ReadMensurationFeaturesAsync<MensurationAreaFeature>(output.OutputPath, MeasurementTypeEnum.Area2D);
                        areas.AddRange(features);
                        if (areas.Count > 0)
                        {
                            CreateAreaFeatureClass(fgdbPath, sr.ToXml());
                            await WriteFeatureClassAsync(fcpath, areas);
                        }
                        // Volume rows share the polygon source but go to their own class; the
                        // returned path stays the area class even if only volumes are written.
                        var volumes = await ReadMensurationFeaturesAsync<MensurationVolumeFeature>(output.OutputPath, MeasurementTypeEnum.Volume);
                        if (volumes.Count > 0)
                        {
                            CreateVolumeFeatureClass(fgdbPath, sr.ToXml());
                            await WriteFeatureClassAsync(Path.Combine(fgdbPath, "Volume_Measurements"), volumes);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and the partly set fcpath is still returned, so a caller
                // may get a path whose class was not written.
                Drone2MapLogger.Error(ex, nameof(CreateMensurationSharingFeatureClassAsync), "MensurationUtils", ApplicationLoggerType.Main);
            }
            return fcpath;
        }
        /// <summary>
        /// Prefers the symbol saved in the raster settings and falls back to the service's default
        /// symbol dictionary only when that setting is empty.
        /// </summary>
        internal static async Task<string> GetSymbolAsync(MeasurementTypeEnum output)
        {
            // The default symbols are fetched on every call, even when a saved setting is used.
            Dictionary<string, object> symbolDefaults = await (Task<Dictionary<string, object>>)MensurationManager.GetDefaultSymbolsAsync();
            switch (output)
            {
                case MeasurementTypeEnum.Point:
                    var pattern = RasterSettings.Default.Mensuration_PointSymbol;
                    // The out argument overwrites pattern, so a missing or non-string default
                    // turns the empty setting into null, which is what gets returned.
                    if (string.IsNullOrEmpty(pattern)) MensurationUtils.TryGetMemberValue(symbolDefaults, "Point", out pattern);
                    return pattern;
                case MeasurementTypeEnum.Line:
                    var patternL = RasterSettings.Default.Mensuration_LineSymbol;
                    if (string.IsNullOrEmpty(patternL)) MensurationUtils.TryGetMemberValue(symbolDefaults, "Distance", out patternL);
                    return patternL;
                case MeasurementTypeEnum.Area:
                    var patternP = RasterSettings.Default.Mensuration_PolygonSymbol;
                    if (string.IsNullOrEmpty(patternP)) MensurationUtils.TryGetMemberValue(symbolDefaults, "Area", out patternP);
                    return patternP;
                case MeasurementTypeEnum.Volume:
                    var patternV = RasterSettings.Default.Mensuration_VolumePolygonSymbol;
                    if (string.IsNullOrEmpty(patternV)) MensurationUtils.TryGetMemberValue(symbolDefaults, "Volume", out patternV);
                    return patternV;
            }
            // Measurement types without a case, such as Area2D or AllFeatures, get an empty
            // string.
            return string.Empty;
        }

        /// <summary>
        /// outputPath must have the form gdb\dataset\featureclass; runs synchronously and hands
        /// back an already completed task.
        /// </summary>
        private static Task<List<T>> ReadMensurationFeaturesAsync<T>(string outputPath, MeasurementTypeEnum measurementType) where T : MensurationFeature, new()
        {
            Drone2MapModule.EnsureWorkerThread();

            var results = new List<T>();
            try
            {
                // For A\data.gdb\DS\FC this gives A\data.gdb as the geodatabase, DS as the feature
                // dataset and FC as the class name.
                string dssGdbPath = Path.GetDirectoryName(Path.GetDirectoryName(outputPath));
                string fds = Path.GetFileName(Path.GetDirectoryName(outputPath));
                string fcname = Path.GetFileName(outputPath);

                using (Geodatabase geodatabase = new Geodatabase(new FileGeodatabaseConnectionPath(new Uri(dssGdbPath))))
                {
                    using (var featureDataset = geodatabase.OpenDataset<FeatureDataset>(fds))
                    {
                        using (var featureClass = featureDataset.OpenDataset<FeatureClass>(fcname))
                        {
                            // Each row is disposed after its values are copied; ConstructFeature
                            // clones the shape so the feature object does not hold onto the row.
                            using var rowCursor = featureClass.Search();
                            while (rowCursor.MoveNext())
                            {
                                using Row row = rowCursor.Current;
                                try
                                {
                                    if (row is Feature feature)
                                    {
                                        // measurementType must hold an int. A different stored type,
                                        // or a failing ConstructFeature, throws into the catch below,
                                        // which logs and skips that row; the scan continues.
                                        int type = (int)feature["measurementType"];
                                        // AllFeatures takes every row; any other type keeps only
                                        // rows whose stored measurementType equals the enum's
                                        // integer value.
                                        if (measurementType == MeasurementTypeEnum.AllFeatures || type == (int)measurementType)
                                        {
                                            T v = new T();
                                            v.ConstructFeature(feature);
                                            results.Add(v);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Logs the bad row and moves to the next one, so one
                                    // unreadable row does not stop the scan.
                                    Drone2MapLogger.Error(ex, nameof(ReadMensurationFeaturesAsync), "MensurationUtils", ApplicationLoggerType.Main);
                                }
                            }
                        }
                    }
                }
                // Completed task with all matching rows; the caller awaits it but no work is
                // deferred.
                return Task.FromResult<List<T>>(results);
            }
            catch (Exception ex)
            {
                // Opening failures, such as a missing geodatabase, dataset or class, end here and
                // the rows collected so far, possibly none, are returned.
                Drone2MapLogger.Error(ex, nameof(ReadMensurationFeaturesAsync), "MensurationUtils", ApplicationLoggerType.Main);
            }
            return Task.FromResult<List<T>>(results);
        }

        /// <summary>
        /// Uses the same gdb\dataset\featureclass split as ReadMensurationFeaturesAsync; exceptions
        /// are not caught here and reach the caller's handler.
        /// </summary>
        private static Task<SpatialReference> GetSpatialReferenceForMensurationOutputAsync(string outputPath)
        {
            Drone2MapModule.EnsureWorkerThread();
            string dssGdbPath = Path.GetDirectoryName(Path.GetDirectoryName(outputPath));
            string fds = Path.GetFileName(Path.GetDirectoryName(outputPath));
            string fcname = Path.GetFileName(outputPath);

            using (Geodatabase geodatabase = new Geodatabase(new FileGeodatabaseConnectionPath(new Uri(dssGdbPath))))
            {
                using (var featureDataset = geodatabase.OpenDataset<FeatureDataset>(fds))
                {
                    using (var featureClass = featureDataset.OpenDataset<FeatureClass>(fcname))
                    {
                        using (var def = featureClass.GetDefinition())
                        {
                            // Builds a new spatial reference from the definition's one so it stays
                            // usable after the geodatabase objects are disposed; the caller turns
                            // it into XML for the native service.
                            return Task.FromResult(SpatialReferenceBuilder.CreateSpatialReference(def.GetSpatialReference()));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps each field name to its localized alias text; the keys match the field names
        /// PopulateBuffer writes.
        /// </summary>
        private static INativePropertySet GeneratePointFeatureClassFieldProperties()
        {
            var fieldProps = DataSourcesRasterModule.RasterTypeService.CreateNativePropertySet();
            fieldProps.AddKeyValue("Tag", Properties.Strings.Tag);
            fieldProps.AddKeyValue("Label", Properties.Strings.Label);
            fieldProps.AddKeyValue("CoordinateX", Properties.Strings.CoordinateX);
            fieldProps.AddKeyValue("CoordinateY", Properties.Strings.CoordinateY);
            fieldProps.AddKeyValue("CoordinateZ", Properties.Strings.CoordinateZ);
            return fieldProps;
        }

        /// <summary>
        /// The native service builds the point class in the given geodatabase from the spatial
        /// reference XML and the field property set.
        /// </summary>
        private static void CreatePointFeatureClass(string fgdbPath, string srXml)
        {
            Drone2MapModule.Instance.D2MService.Drone2MapNativeService.CreateMensurationPointFeatureClass(new CreateFeatureClassParameters()
            {
                SpatialReferenceXML = srXml,
                ProjectDataGdbPath = fgdbPath,
                FieldProperties = GeneratePointFeatureClassFieldProperties()
            });
        }
        private static INativePropertySet GenerateLineFeatureClassFieldProperties()
        {
            var fieldProps = DataSourcesRasterModule.RasterTypeService.CreateNativePropertySet();
            fieldProps.AddKeyValue("Tag", Properties.Strings.Tag);
            fieldProps.AddKeyValue("Label", Properties.Strings.Label);
            fieldProps.AddKeyValue("SegmentID", Properties.Strings.SegmentID);
            fieldProps.AddKeyValue("Measurement", Properties.Strings.Measurement);
            return fieldProps;
        }

        /// <summary>
        /// Same pattern as the point class, with the line fields; the name Line_Measurements used
        /// for writing comes from the caller, not from these parameters.
        /// </summary>
        private static void CreateLineFeatureClass(string fgdbPath, string srXml)
        {
            Drone2MapModule.EnsureWorkerThread();
            Drone2MapModule.Instance.D2MService.Drone2MapNativeService.CreateMensurationLineFeatureClass(new CreateFeatureClassParameters()
            {
                SpatialReferenceXML = srXml,
                ProjectDataGdbPath = fgdbPath,
                FieldProperties = GenerateLineFeatureClassFieldProperties()
            });
        }
        private static INativePropertySet GenerateAreaFeatureClassFieldProperties()
        {
            var fieldProps = DataSourcesRasterModule.RasterTypeService.CreateNativePropertySet();
            fieldProps.AddKeyValue("Tag", Properties.Strings.Tag);
            fieldProps.AddKeyValue("Label", Properties.Strings.Label);
            fieldProps.AddKeyValue("Area", Properties.Strings.Area);
            fieldProps.AddKeyValue("Perimeter", Properties.Strings.Perimeter);
            return fieldProps;
        }
        private static void CreateAreaFeatureClass(string fgdbPath, string srXml)
        {
            Drone2MapModule.EnsureWorkerThread();
            Drone2MapModule.Instance.D2MService.Drone2MapNativeService.CreateMensurationAreaFeatureClass(new CreateFeatureClassParameters()
            {
                SpatialReferenceXML = srXml,
                ProjectDataGdbPath = fgdbPath,
                FieldProperties = GenerateAreaFeatureClassFieldProperties()
            });
        }
        /// <summary>
        /// The fill volume field key is FillVolume, matching the buffer key
        /// MensurationVolumeFeature writes, while its alias text comes from Strings.Fill.
        /// </summary>
        private static INativePropertySet GenerateVolumeFeatureClassFieldProperties()
        {
            var fieldProps = DataSourcesRasterModule.RasterTypeService.CreateNativePropertySet();
            fieldProps.AddKeyValue("Tag", Properties.Strings.Tag);
            fieldProps.AddKeyValue("Label", Properties.Strings.Label);
            fieldProps.AddKeyValue("CutVolume", Properties.Strings.CutVolume);
            fieldProps.AddKeyValue("FillVolume", Properties.Strings.Fill);
            return fieldProps;
        }
        private static void CreateVolumeFeatureClass(string fgdbPath, string srXml)
        {
            Drone2MapModule.EnsureWorkerThread();
            Drone2MapModule.Instance.D2MService.Drone2MapNativeService.CreateMensurationVolumeFeatureClass(new CreateFeatureClassParameters()
            {
                SpatialReferenceXML = srXml,
                ProjectDataGdbPath = fgdbPath,
                FieldProperties = GenerateVolumeFeatureClassFieldProperties()
            });
        }

        /// <summary>
        /// outputPath is gdb\featureclass with no dataset level, so the class must sit at the root
        /// of the geodatabase.
        /// </summary>
        private static Task<bool> WriteFeatureClassAsync<T>(string outputPath, List<T> features) where T : MensurationFeature
        {
            Drone2MapModule.EnsureWorkerThread();

            // Returns false for a blank path or when the class opens as null; once past those
            // checks it returns true, even if rows failed and were logged.
            if (string.IsNullOrWhiteSpace(outputPath)) return Task.FromResult(false);
            try
            {
                string gdbPath = Path.GetDirectoryName(outputPath);
                string fc = Path.GetFileName(outputPath);

                using Geodatabase geodatabase = new Geodatabase(new FileGeodatabaseConnectionPath(new Uri(gdbPath)));
                using FeatureClass layerFeatureClass = geodatabase.OpenDataset<FeatureClass>(fc);
                if (layerFeatureClass == null) return Task.FromResult(false);
                string shapeField = string.Empty;
                using (var def = layerFeatureClass.GetDefinition())
                {
                    // The geometry field name is read from the class and passed in, so each
                    // feature type writes its shape without knowing the field name.
                    shapeField = def.GetShapeField();
                    foreach (var f in features)
                    {
                        // A fresh buffer per feature keeps values from one row from carrying into
                        // the next.
                        using var buffer = layerFeatureClass.CreateRowBuffer();
                        try
                        {
                            f.PopulateBuffer(buffer, shapeField);
                            // The created row is only needed to commit the buffer, so it is
                            // disposed right away.
                            layerFeatureClass.CreateRow(buffer).Dispose();
                        }
                        catch (Exception ex)
                        {
                            // A failing feature is logged and skipped; the remaining features are
                            // still written.
                            Drone2MapLogger.Error(ex, nameof(WriteFeatureClassAsync), "MensurationUtils", ApplicationLoggerType.Main);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(WriteFeatureClassAsync), "MensurationUtils", ApplicationLoggerType.Main);
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// Converts through the native service into the unit index in settings, then appends that
        /// index's name from DistanceUnitNames.
        /// </summary>
        public static string ConvertDistanceToLabel(double distance)
        {
            string title = string.Empty;
            double result = Drone2MapModule.Instance.D2MService.Drone2MapNativeService.ConvertDistance(distance, RasterSettings.Default.Mensuration_DistanceUnit);
            // With unit setting 9 and a converted value of 12.3456 this gives "12.346 Meters"; an
            // index outside 0 to 12 throws.
            return string.Format("{0:0.000} " + DistanceUnitNames[RasterSettings.Default.Mensuration_DistanceUnit], result);
        }

        /// <summary>
        /// Same as the distance label, but the setting is cast to esriAreaUnits for the conversion
        /// and looked up in AreaUnitNames for the suffix.
        /// </summary>
        public static string ConvertAreaToLabel(double area)
        {
            string title = string.Empty;
            double result = Drone2MapModule.Instance.D2MService.Drone2MapNativeService.ConvertArea(area, (esriAreaUnits)RasterSettings.Default.Mensuration_AreaUnit);
            return string.Format("{0:0.000} " + AreaUnitNames[RasterSettings.Default.Mensuration_AreaUnit], result);
        }

        /// <summary>
        /// Treats the input as cubic meters: setting 0 prints it unchanged, 1 and 2 convert it to
        /// cubic yards or cubic feet first.
        /// </summary>
        public static string ConvertVolumeToLabel(double volume)
        {
            string title = string.Empty;
            switch (RasterSettings.Default.Mensuration_VolumeUnit)
            {
                case 0:
                    title = string.Format("{0:0.000} Cubic Meters", volume);
                    break;
                case 1:
                    // With setting 1 and volume 10, the value is converted from cubic meters to
                    // cubic yards and printed with three decimals plus " Cubic Yards".
                    title = string.Format("{0:0.000} Cubic Yards", UnitConversion.Instance.ConvertVolume(volume, VolumeUnitsEnum.CubicMeters, VolumeUnitsEnum.CubicYards));
                    break;
                case 2:
                    title = string.Format("{0:0.000} Cubic Feet", UnitConversion.Instance.ConvertVolume(volume, VolumeUnitsEnum.CubicMeters, VolumeUnitsEnum.CubicFeet));
                    break;
            }
            // Any setting other than 0, 1 or 2 returns an empty string.
            return title;
        }

        /// <summary>
        /// Writes a matching set of point, distance, area and volume unit settings for a linear
        /// unit and saves them, so later labels follow it.
        /// </summary>
        public static void SetMensurationUnits(Unit unit)
        {
            // Non-linear units leave all settings unchanged.
            if (unit.UnitType != UnitType.Linear) return;
            switch (unit.FactoryCode)
            {
                // Preset for Meters
                case 9001:
                    // Distance 9 and area 9 index "Meters" and "Square Meters" in the name arrays,
                    // and volume 0 is the cubic meters case in ConvertVolumeToLabel.
                    RasterSettings.Default.Mensuration_PointUnit = 109; // Property value Meters
                    RasterSettings.Default.Mensuration_DistanceUnit = 9;
                    RasterSettings.Default.Mensuration_AreaUnit = 9;
                    RasterSettings.Default.Mensuration_VolumeUnit = 0;  // Meters
                    RasterSettings.Default.Save();
                    break;
                // Both codes share the foot-based preset.
                case 9002:
                case 9003:
                    RasterSettings.Default.Mensuration_PointUnit = 103; // Property value feet
                    // Distance 3 and area 2 index "Feet" and "Square Feet", and volume 2 selects
                    // cubic feet in ConvertVolumeToLabel.
                    RasterSettings.Default.Mensuration_DistanceUnit = 3;
                    RasterSettings.Default.Mensuration_AreaUnit = 2;
                    RasterSettings.Default.Mensuration_VolumeUnit = 2;  // Cubic Feet
                    RasterSettings.Default.Save();
                    break;
                // Any other linear unit falls back to the same values as the meters preset.
                default:
                    RasterSettings.Default.Mensuration_PointUnit = 109; // Property value Meters
                    RasterSettings.Default.Mensuration_DistanceUnit = 9;
                    RasterSettings.Default.Mensuration_AreaUnit = 9;
                    RasterSettings.Default.Mensuration_VolumeUnit = 0;  // Meters
                    RasterSettings.Default.Save();
                    break;
            }
        }
    }

    /// <summary>
    /// Base for the four measurement kinds: ReadMensurationFeaturesAsync creates one with new() and
    /// calls ConstructFeature on each row, and WriteFeatureClassAsync calls PopulateBuffer on each
    /// to copy it out.
    /// </summary>
    public abstract class MensurationFeature
    {
        /// <summary>
        /// The base versions do nothing; each subclass overrides both methods with its own fields.
        /// </summary>
        public virtual void ConstructFeature(Feature feature)
        {

        }
        public virtual void PopulateBuffer(RowBuffer buffer, string shapeField)
        {

        }
    }
    public class MensurationPointFeature : MensurationFeature
    {
        public MapPoint Geometry { get; set; }
        public string Tag { get; set; }
        public double CoordinateX { get; set; }
        public double CoordinateY { get; set; }
        public double CoordinateZ { get; set; }

        /// <summary>
        /// The casts throw if a field holds a different type, and the reader's per-row catch then
        /// skips that row.
        /// </summary>
        public override void ConstructFeature(Feature feature)
        {
            Drone2MapModule.EnsureWorkerThread();
            // as gives null for a non-point shape, and PopulateBuffer then throws on Clone, which
            // the writer logs and skips.
            this.Geometry = feature.GetShape().Clone() as MapPoint;
            this.Tag = (string)feature["Tag"];
            this.CoordinateX = (double)feature["CoordinateX"];
            this.CoordinateY = (double)feature["CoordinateY"];
            this.CoordinateZ = (double)feature["CoordinateZ"];
        }
        /// <summary>
        /// Copies the stored fields and builds a fresh Label instead of copying one from the
        /// source.
        /// </summary>
        public override void PopulateBuffer(RowBuffer buffer, string shapeField)
        {
            buffer[shapeField] = this.Geometry.Clone();
            buffer["Tag"] = Tag;
            buffer["CoordinateX"] = CoordinateX;
            buffer["CoordinateY"] = CoordinateY;
            buffer["CoordinateZ"] = CoordinateZ;

            // X=500123.4567, Y=4100000.1, Z=12.3456 gives "500123.457, 4100000.100 Meters,
            // Z=12.346"; the word Meters does not follow the unit settings.
            buffer["Label"] = $"{string.Format("{0:0.000}", CoordinateX)}, {string.Format("{0:0.000}", CoordinateY)} Meters, Z={string.Format("{0:0.000}", CoordinateZ)}";
        }
    }

    /// <summary>
    /// Reads a segment of a distance measurement; the label written out uses the current distance
    /// unit setting.
    /// </summary>
    public class MensurationLineFeature : MensurationFeature
    {
        public Polyline Geometry { get; set; }
        public string Tag { get; set; }
        public double Measurement { get; set; }
        public int SegmentID { get; set; }
        public string LinearUnit { get; set; }
        public override void ConstructFeature(Feature feature)
        {
            Drone2MapModule.EnsureWorkerThread();
            this.Geometry = feature.GetShape().Clone() as Polyline;
            this.Tag = (string)feature["Tag"];
            this.Measurement = (double)feature["Measurement"];
            this.SegmentID = (int)feature["SegmentID"];
            this.LinearUnit = (string)feature["LinearUnit"];
        }
        public override void PopulateBuffer(RowBuffer buffer, string shapeField)
        {
            buffer[shapeField] = Geometry.Clone();
            buffer["Tag"] = Tag;
            buffer["Measurement"] = Measurement;
            buffer["SegmentID"] = SegmentID;
            // The stored Measurement is converted only for the label; the Measurement field keeps
            // its original value.
            buffer["Label"] = MensurationUtils.ConvertDistanceToLabel(Measurement) ?? "";
        }
    }

    /// <summary>
    /// Area and perimeter are stored as read, and only the label is converted to the current area
    /// and distance units.
    /// </summary>
    public class MensurationAreaFeature : MensurationFeature
    {
        public Polygon Geometry { get; set; }
        public string Tag { get; set; }
        public double Area { get; set; }
        public double Perimeter { get; set; }
        public string LinearUnit { get; set; }

        public override void ConstructFeature(Feature feature)
        {
            Drone2MapModule.EnsureWorkerThread();
            this.Geometry = feature.GetShape().Clone() as Polygon;
            this.Tag = (string)feature["Tag"];
            this.Area = (double)feature["Area"];
            this.Perimeter = (double)feature["Perimeter"];
            this.LinearUnit = (string)feature["LinearUnit"];
        }
        public override void PopulateBuffer(RowBuffer buffer, string shapeField)
        {
            buffer[shapeField] = Geometry.Clone();
            buffer["Tag"] = Tag;
            buffer["Area"] = Area;
            buffer["Perimeter"] = Perimeter;
            // With both unit settings at 9 this reads like "Area: 150.000 Square Meters,
            // Perimeter: 50.000 Meters".
            buffer["Label"] = ("Area: " + MensurationUtils.ConvertAreaToLabel(Area) + ", Perimeter: " + MensurationUtils.ConvertDistanceToLabel(Perimeter));
        }
    }

    /// <summary>
    /// Cut and fill volumes feed ConvertVolumeToLabel, which treats them as cubic meters.
    /// </summary>
    public class MensurationVolumeFeature : MensurationFeature
    {
        public Polygon Geometry { get; set; }
        public string Tag { get; set; }
        public double Cut { get; set; }
        public double Fill { get; set; }

        public int VolumeUnit { get; set; }

        public override void ConstructFeature(Feature feature)
        {
            Drone2MapModule.EnsureWorkerThread();
            this.Geometry = feature.GetShape().Clone() as Polygon;
            this.Tag = (string)feature["Tag"];
            this.Cut = (double)feature["CutVolume"];
            this.Fill = (double)feature["FillVolume"];

            // VolumeUnit is read from the source row, while the label uses the current volume
            // setting.
            this.VolumeUnit = (int)feature["VolumeUnit"];
        }
        public override void PopulateBuffer(RowBuffer buffer, string shapeField)
        {
            buffer[shapeField] = Geometry.Clone();
            buffer["Tag"] = Tag;
            buffer["CutVolume"] = Cut;
            buffer["FillVolume"] = Fill;
            // With Cut=12, Fill=3.5 and volume setting 0 this gives "Cut: 12.000 Cubic Meters,
            // Fill: -3.500 Cubic Meters".
            buffer["Label"] = "Cut: " + MensurationUtils.ConvertVolumeToLabel(Cut) + ", Fill: -" + MensurationUtils.ConvertVolumeToLabel(Fill);
        }
    }
}
