using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Util
{
    /// <summary>
    /// Access to the datasets of the project geodatabases by path
    /// (<c>C:\folder\project.gdb\name</c>, or with a feature dataset between the two).
    /// </summary>
    internal class DatasetUtils
    {
        public static DatasetUtils Instance { get; } = new DatasetUtils();

        /// <summary>
        /// The file geodatabase and the dataset name of a dataset path; nulls for a path without a
        /// file geodatabase.
        /// </summary>
        internal static (string gdbPath, string datasetName) SplitDatasetPath(string datasetPath)
        {
            if (string.IsNullOrWhiteSpace(datasetPath))
                return (null, null);
            int index = datasetPath.IndexOf(Constants.c_GdbExtension + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
            if (index < 0)
                index = datasetPath.IndexOf(Constants.c_GdbExtension + "/", StringComparison.OrdinalIgnoreCase);
            if (index < 0)
                return (null, null);
            string gdb = datasetPath.Substring(0, index + Constants.c_GdbExtension.Length);
            string rest = datasetPath.Substring(gdb.Length + 1).TrimEnd('\\', '/');
            // a feature class in a feature dataset is opened by its own name
            string name = rest.Split('\\', '/').Last();
            return (gdb, string.IsNullOrWhiteSpace(name) ? null : name);
        }

        private static Geodatabase OpenGeodatabase(string gdbPath) =>
            new Geodatabase(new FileGeodatabaseConnectionPath(new Uri(gdbPath)));

        /// <summary>
        /// The file geodatabase of the path (the caller disposes it).
        /// </summary>
        public Geodatabase GetFileGeodatabase(string fileGeodatabasePath) => OpenGeodatabase(fileGeodatabasePath);

        /// <summary>
        /// The folder of shapefiles that holds the shapefile of the path, or the folder of the path
        /// (the caller disposes it).
        /// </summary>
        public FileSystemDatastore GetShapefileDataStore(string shapefilePath)
        {
            string folder = string.Equals(Path.GetExtension(shapefilePath), ".shp", StringComparison.OrdinalIgnoreCase)
                ? Path.GetDirectoryName(shapefilePath)
                : shapefilePath;
            return new FileSystemDatastore(new FileSystemConnectionPath(new Uri(folder), FileSystemDatastoreType.Shapefile));
        }

        /// <summary>
        /// The feature class of the path (the caller disposes it); null when it can't be opened,
        /// which is logged unless <paramref name="quiet"/> is set.
        /// </summary>
        public FeatureClass GetFeatureClass(string featureClassPath, bool quiet = false)
        {
            var (gdbPath, name) = SplitDatasetPath(featureClassPath);
            if (gdbPath == null || name == null || !Directory.Exists(gdbPath))
                return null;
            try
            {
                using (var gdb = OpenGeodatabase(gdbPath))
                    return gdb.OpenDataset<FeatureClass>(name);
            }
            catch (Exception ex)
            {
                if (!quiet)
                    Drone2MapLogger.Error(ex, nameof(DatasetUtils), nameof(GetFeatureClass));
                return null;
            }
        }

        /// <summary>
        /// True when the geodatabase of the path has a dataset of the definition's kind by the name.
        /// </summary>
        public Task<bool> FgdbFeatureClassExistsAsync<T>(string datasetPath) where T : Definition
        {
            return QueuedTask.Run(() =>
            {
                var (gdbPath, name) = SplitDatasetPath(datasetPath);
                if (gdbPath == null || name == null || !Directory.Exists(gdbPath))
                    return false;
                try
                {
                    using (var gdb = OpenGeodatabase(gdbPath))
                        return gdb.GetDefinitions<T>().Any(x => string.Equals(x.GetName(), name, StringComparison.OrdinalIgnoreCase));
                }
                catch (Exception ex)
                {
                    Drone2MapLogger.Warn(ex, nameof(DatasetUtils), nameof(FgdbFeatureClassExistsAsync));
                    return false;
                }
            });
        }

        /// <summary>
        /// True when the file geodatabase of the path holds a mosaic dataset by the name.
        /// </summary>
        public Task<bool> MosaicDatasetExistsAsync(string mosaicDatasetPath)
        {
            return QueuedTask.Run(() =>
            {
                var (gdbPath, name) = SplitDatasetPath(mosaicDatasetPath);
                if (gdbPath == null || name == null || !Directory.Exists(gdbPath))
                    return false;
                try
                {
                    using (var gdb = OpenGeodatabase(gdbPath))
                    using (gdb.OpenDataset<ArcGIS.Core.Data.Raster.MosaicDataset>(name))
                        return true;
                }
                catch (Exception ex)
                {
                    Drone2MapLogger.Debug(ex.Message, nameof(DatasetUtils), nameof(MosaicDatasetExistsAsync));
                    return false;
                }
            });
        }

        /// <summary>
        /// Deletes the feature class of the path from its geodatabase; a message given is written to
        /// the project's log first.
        /// </summary>
        public Task DeleteDatasetAsync(IDroneProject project, string datasetPath, string message = null)
        {
            return QueuedTask.Run(() =>
            {
                if (!string.IsNullOrWhiteSpace(message))
                    project?.Log(message, ProjectWorkflowCategory.Product, ProjectLogLevel.Basic);
                var (gdbPath, name) = SplitDatasetPath(datasetPath);
                if (gdbPath == null || name == null || !Directory.Exists(gdbPath))
                    return;
                try
                {
                    using (var gdb = OpenGeodatabase(gdbPath))
                    using (var definition = gdb.GetDefinition<FeatureClassDefinition>(name))
                    {
                        var builder = new SchemaBuilder(gdb);
                        builder.Delete(new FeatureClassDescription(definition));
                        if (!builder.Build())
                            project?.Log(string.Join(Environment.NewLine, builder.ErrorMessages), ProjectWorkflowCategory.Product, ProjectLogLevel.Basic, MessageType.Error);
                    }
                }
                catch (Exception ex)
                {
                    Drone2MapLogger.Error(ex, nameof(DatasetUtils), nameof(DeleteDatasetAsync));
                }
            });
        }

        /// <summary>
        /// Deletes a dataset: a feature class of a geodatabase, or a raster file with the files
        /// that go with it (world file, pyramids, statistics), or a dataset folder.
        /// </summary>
        public Task DeleteDatasetAsync(string datasetPath)
        {
            if (string.IsNullOrWhiteSpace(datasetPath))
                return Task.CompletedTask;
            if (SplitDatasetPath(datasetPath).Item1 != null)
                return DeleteDatasetAsync(null, datasetPath);
            return Task.Run(() =>
            {
                try
                {
                    if (Directory.Exists(datasetPath))
                    {
                        Directory.Delete(datasetPath, true);
                        return;
                    }
                    var folder = Path.GetDirectoryName(datasetPath);
                    if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                        return;
                    var fileName = Path.GetFileName(datasetPath);
                    var baseName = Path.GetFileNameWithoutExtension(datasetPath);
                    foreach (var file in Directory.GetFiles(folder, baseName + ".*"))
                    {
                        var name = Path.GetFileName(file);
                        // The dataset itself, its sidecars (name.ovr, name.aux.xml) and its world
                        // file (base.tfw): not another dataset that shares the base name.
                        if (name.Equals(fileName, StringComparison.OrdinalIgnoreCase)
                            || name.StartsWith(fileName + ".", StringComparison.OrdinalIgnoreCase)
                            || WorldFileExtensions.Contains(Path.GetExtension(name), StringComparer.OrdinalIgnoreCase))
                            File.Delete(file);
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
                {
                    Drone2MapLogger.Error(ex, nameof(DatasetUtils), nameof(DeleteDatasetAsync));
                }
            });
        }

        private static readonly string[] WorldFileExtensions = { ".tfw", ".tifw", ".jgw", ".pgw", ".wld" };

        /// <summary>
        /// Writes the values of the dictionary to the value field of the rows whose key field holds
        /// the dictionary's key.
        /// </summary>
        public Task SetFeatureValuesForFieldAsync(string featureClassPath, string keyField, string valueField, IDictionary<object, object> values)
        {
            return QueuedTask.Run(() =>
            {
                if (values == null || values.Count == 0)
                    return;
                using (var featureClass = GetFeatureClass(featureClassPath))
                {
                    if (featureClass == null)
                        return;
                    var keys = values.Keys.Select(x => x?.ToString()).ToList();
                    using (var cursor = featureClass.Search(null, false))
                    {
                        while (cursor.MoveNext())
                        {
                            using (var row = cursor.Current)
                            {
                                var key = row[keyField]?.ToString();
                                int index = keys.FindIndex(x => string.Equals(x, key, StringComparison.OrdinalIgnoreCase));
                                if (index < 0)
                                    continue;
                                row[valueField] = values[values.Keys.ElementAt(index)];
                                row.Store();
                            }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Deletes every feature of the feature class of the path (nothing when it can't be opened).
        /// </summary>
        public Task RemoveAllFeaturesFromFgdbFeatureClassAsync(string featureClassPath)
        {
            return QueuedTask.Run(() =>
            {
                using (var featureClass = GetFeatureClass(featureClassPath, true))
                    featureClass?.DeleteRows(new QueryFilter());
            });
        }

        /// <summary>
        /// A feature class name the project data geodatabase accepts: other characters than
        /// letters, digits and underscores become underscores and a leading digit gets an
        /// underscore before it; <paramref name="makeUnique"/> adds the time as a suffix.
        /// </summary>
        public string SanitizeProjectGDBFeatureClassName(string name, bool makeUnique = false)
        {
            var sanitized = new string((name ?? string.Empty).Select(c => char.IsLetterOrDigit(c) || c == '_' ? c : '_').ToArray());
            if (sanitized.Length == 0 || char.IsDigit(sanitized[0]))
                sanitized = "_" + sanitized;
            return makeUnique ? sanitized + "_" + DateTime.Now.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture) : sanitized;
        }

        /// <summary>
        /// The extent of the feature class of the path; null when it can't be opened.
        /// </summary>
        public Task<ArcGIS.Core.Geometry.Envelope> GetFeatureClassExtentAsync(string featureClassPath)
        {
            return QueuedTask.Run(() =>
            {
                using (var featureClass = GetFeatureClass(featureClassPath, true))
                    return featureClass?.GetExtent();
            });
        }

        /// <summary>
        /// When the feature class of the path was made: the creation time of the open project's
        /// output that it is; now for a feature class of no output.
        /// </summary>
        public Task<DateTime> GetFeatureClassCreationDateAsync(string featureClassPath)
        {
            var path = string.IsNullOrWhiteSpace(featureClassPath) ? null : FileSystem.FileUtils.Instance.NormalizePath(featureClassPath);
            var output = path == null ? null : Drone2MapModule.Instance?.D2MService.CurrentD2MProject?.ProjectOutputs?.FirstOrDefault(x =>
                !string.IsNullOrWhiteSpace(x?.OutputPath) && string.Equals(FileSystem.FileUtils.Instance.NormalizePath(x.OutputPath), path, StringComparison.OrdinalIgnoreCase));
            return Task.FromResult(output?.CreatedTime ?? DateTime.Now);
        }

        /// <summary>
        /// The extent of the raster file of the path; null when it can't be opened (logged).
        /// </summary>
        public Task<ArcGIS.Core.Geometry.Envelope> GetRasterExtentAsync(string rasterPath)
        {
            return QueuedTask.Run(() =>
            {
                if (string.IsNullOrWhiteSpace(rasterPath) || !File.Exists(rasterPath))
                    return null;
                try
                {
                    using (var store = new FileSystemDatastore(new FileSystemConnectionPath(new Uri(Path.GetDirectoryName(rasterPath)), FileSystemDatastoreType.Raster)))
                    using (var raster = store.OpenDataset<ArcGIS.Core.Data.Raster.RasterDataset>(Path.GetFileName(rasterPath)))
                        return raster.GetExtent();
                }
                catch (Exception ex)
                {
                    Drone2MapLogger.Error(ex, nameof(DatasetUtils), nameof(GetRasterExtentAsync));
                    return null;
                }
            });
        }

        /// <summary>
        /// A feature class name for a catalog dataset or its items: other characters than letters,
        /// digits and underscores become <paramref name="replacement"/> and a leading digit gets an
        /// underscore before it; an empty name stays empty. Both catalog path formats take the same
        /// names.
        /// </summary>
        public string SanitizeFeatureClassName(string name, bool useUpdatedCatalogPathFormat = true, string replacement = "_")
        {
            if (string.IsNullOrEmpty(name))
                return string.Empty;
            var sanitized = string.Concat(name.Select(c => char.IsLetterOrDigit(c) || c == '_' ? c.ToString() : replacement));
            return sanitized.Length > 0 && char.IsDigit(sanitized[0]) ? "_" + sanitized : sanitized;
        }

        /// <summary>
        /// The where clause that selects the rows whose field holds one of the values
        /// (<c>Field IN (1,2)</c>); text values are quoted where <paramref name="quoteValues"/> is
        /// set. No values select no row.
        /// </summary>
        public string GetWhereClause<T>(string fieldName, IEnumerable<T> values, bool quoteValues)
        {
            var items = (values ?? Enumerable.Empty<T>()).Select(value =>
            {
                string text = Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                return quoteValues ? "'" + text.Replace("'", "''") + "'" : text;
            }).ToList();
            return items.Count == 0 ? "1 = 0" : $"{fieldName} IN ({string.Join(",", items)})";
        }

        /// <summary>
        /// Deletes the features of the feature class of the path that the where clause selects;
        /// false when it can't be opened or the delete fails (logged).
        /// </summary>
        public Task<bool> RemoveFeaturesFromFgdbFeatureClassAsync(string featureClassPath, string whereClause)
        {
            return QueuedTask.Run(() =>
            {
                using (var featureClass = GetFeatureClass(featureClassPath, true))
                {
                    if (featureClass == null)
                        return false;
                    try
                    {
                        featureClass.DeleteRows(new QueryFilter { WhereClause = whereClause ?? "" });
                        return true;
                    }
                    catch (Exception ex)
                    {
                        Drone2MapLogger.Error(ex, nameof(DatasetUtils), nameof(RemoveFeaturesFromFgdbFeatureClassAsync));
                        return false;
                    }
                }
            });
        }

        /// <summary>
        /// True when the feature class of the path has a row that the where clause selects (all rows
        /// for a blank clause); false when it can't be opened.
        /// </summary>
        public Task<bool> FeaturesExistAsync(string featureClassPath, string whereClause = "")
        {
            return QueuedTask.Run(() =>
            {
                using (var featureClass = GetFeatureClass(featureClassPath, true))
                {
                    if (featureClass == null)
                        return false;
                    return featureClass.GetCount(new QueryFilter { WhereClause = whereClause ?? "" }) > 0;
                }
            });
        }

        /// <summary>
        /// The number of rows of the feature class of the path that the where clause selects (all
        /// rows for a blank clause); 0 when it can't be opened.
        /// </summary>
        public Task<long> GetFeatureCountAsync(string featureClassPath, string whereClause = "")
        {
            return QueuedTask.Run(() =>
            {
                using (var featureClass = GetFeatureClass(featureClassPath, true))
                {
                    if (featureClass == null)
                        return 0L;
                    return featureClass.GetCount(new QueryFilter { WhereClause = whereClause ?? "" });
                }
            });
        }

        /// <summary>
        /// The spatial reference of the feature class of the path; null when it can't be opened.
        /// </summary>
        public Task<ArcGIS.Core.Geometry.SpatialReference> GetFeatureClassSpatialReferenceAsync(string featureClassPath)
        {
            return QueuedTask.Run(() =>
            {
                using (var featureClass = GetFeatureClass(featureClassPath, true))
                {
                    return featureClass?.GetDefinition()?.GetSpatialReference();
                }
            });
        }
    

        /// <summary>
        /// Clips the features of a feature class to the polygons of another into a new feature
        /// class, in the spatial reference given (else in the input's). False when the project can't
        /// run geoprocessing or the tool fails.
        /// </summary>
        public async Task<bool> ClipFeatureClassAsync(IDroneProject project, string inputFeatureClass, string clipFeatureClass, string outputFeatureClass,
            ArcGIS.Core.Geometry.SpatialReference outputSpatialReference = null)
        {
            if (project is not Project.Interfaces.IGeoprocessingProject gpProject
                || string.IsNullOrWhiteSpace(inputFeatureClass) || string.IsNullOrWhiteSpace(clipFeatureClass) || string.IsNullOrWhiteSpace(outputFeatureClass))
                return false;
            var environments = outputSpatialReference == null ? null
                : new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("outputCoordinateSystem", outputSpatialReference.Wkt) };
            var tool = new GP.GPToolInfo(Properties.GeoprocessingLabels.ClippingFeatures, "analysis.Clip", ProjectWorkflowCategory.Clipping,
                ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.MakeValueArray(inputFeatureClass, clipFeatureClass, outputFeatureClass),
                ArcGIS.Desktop.Core.Geoprocessing.GPExecuteToolFlags.RefreshProjectItems, environments);
            var result = await gpProject.ExecuteGPToolAsync(tool);
            return result?.Success == true;
        }
        /// <summary>
        /// The statistics skip factors for a product of the project's template: the wanted ones count
        /// the product's cells, so a product that the template's settings make at a multiple of the
        /// images' GSD (its automatic resolution) skips that many times more pixels; at least 1 (1
        /// reads every pixel).
        /// </summary>
        public (long xSkip, long ySkip) ComputeXYSkipForTemplate(IDroneProject project, Product.ProjectProductTypeEnum productType, long xSkipFactor, long ySkipFactor)
        {
            double multiple = 1;
            if (project != null && project.GetOutputProductSetting<Product.ResolutionType>(productType, "resolutionType") == Product.ResolutionType.AutoResolution)
                multiple = System.Math.Max(1, project.GetOutputProductSetting<double>(productType, "autoResolution"));
            return ((long)System.Math.Max(1, System.Math.Round(xSkipFactor * multiple)), (long)System.Math.Max(1, System.Math.Round(ySkipFactor * multiple)));
        }

        /// <summary>
        /// The geometry type of the feature class of the path; Unknown when it can't be opened.
        /// </summary>
        public ArcGIS.Core.Geometry.GeometryType GetFeatureClassGeometryType(string featureClassPath)
        {
            if (string.IsNullOrWhiteSpace(featureClassPath))
                return ArcGIS.Core.Geometry.GeometryType.Unknown;
            using (var featureClass = GetFeatureClass(featureClassPath, true))
                return featureClass?.GetDefinition().GetShapeType() ?? ArcGIS.Core.Geometry.GeometryType.Unknown;
        }

        /// <summary>
        /// Copies the features into a new feature class (the Copy Features tool), in the spatial
        /// reference given (else in the input's); null when the project can't run geoprocessing.
        /// </summary>
        public async Task<GP.GeoprocessingResponse> CopyFeatureClassAsync(IDroneProject project, string inputFeatureClass, string outputFeatureClass,
            ArcGIS.Core.Geometry.SpatialReference outputSpatialReference = null)
        {
            if (project is not Project.Interfaces.IGeoprocessingProject gpProject || string.IsNullOrWhiteSpace(inputFeatureClass) || string.IsNullOrWhiteSpace(outputFeatureClass))
                return null;
            var environments = outputSpatialReference == null ? null
                : new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("outputCoordinateSystem", outputSpatialReference.Wkt) };
            var tool = new GP.GPToolInfo(Properties.GeoprocessingLabels.CopyingFeatureClass, Constants.c_CopyFeatures_management, ProjectWorkflowCategory.Processing,
                ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.MakeValueArray(inputFeatureClass, outputFeatureClass),
                ArcGIS.Desktop.Core.Geoprocessing.GPExecuteToolFlags.RefreshProjectItems, environments);
            return await gpProject.ExecuteGPToolAsync(tool);
        }

        /// <summary>
        /// Repairs the geometries of a feature class in place (the Repair Geometry tool), shown
        /// under the label given.
        /// </summary>
        public async Task<bool> RepairGeometryAsync(Project.Interfaces.IGeoprocessingProject project, string featureClassPath, string label)
        {
            if (project == null || string.IsNullOrWhiteSpace(featureClassPath))
                return false;
            var tool = new GP.GPToolInfo(label, "management.RepairGeometry", ProjectWorkflowCategory.Processing,
                ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing.MakeValueArray(featureClassPath));
            var result = await project.ExecuteGPToolAsync(tool);
            return result?.Success == true;
        }

        /// <summary>
        /// What a field of an imported point dataset holds, guessed from its name (letters and
        /// digits only, any case): lat/latitude/y/northing, lon/long/lng/longitude/x/easting,
        /// alt/altitude/elev/elevation/height/z, the XY and Z accuracies under those names, and
        /// label/name/gcp/gcpid/pointid/id; any other name is Unknown.
        /// </summary>
        public DatasetStringFieldType GuessFieldType(string fieldName)
        {
            string name = new string((fieldName ?? string.Empty).Where(char.IsLetterOrDigit).ToArray()).ToLowerInvariant();
            switch (name)
            {
                case "lat": case "latitude": case "y": case "northing":
                    return DatasetStringFieldType.Latitude;
                case "lon": case "long": case "lng": case "longitude": case "x": case "easting":
                    return DatasetStringFieldType.Longitude;
                case "alt": case "altitude": case "elev": case "elevation": case "height": case "z":
                    return DatasetStringFieldType.AltitudeElevation;
                case "xyaccuracy": case "accuracyxy": case "horizontalaccuracy": case "accuracyhorizontal": case "hacc":
                    return DatasetStringFieldType.AcccuracyXY;
                case "zaccuracy": case "accuracyz": case "verticalaccuracy": case "accuracyvertical": case "vacc":
                    return DatasetStringFieldType.AcccuracyZ;
                case "label": case "name": case "gcp": case "gcpid": case "pointid": case "id":
                    return DatasetStringFieldType.Label;
                default:
                    return DatasetStringFieldType.Unknown;
            }
        }
    }
}
