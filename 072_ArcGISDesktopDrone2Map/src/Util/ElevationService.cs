using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Drone2Map.Util
{
    /// <summary>
    /// Where a Z value is looked up in the project's 2D map: its ground, or its other elevation surfaces.
    /// </summary>
    internal enum PopulateZSource
    {
        MapGround,
        MapElevationSurfaces,
        Dsm
    }

    /// <summary>
    /// Gives points the Z of the ground beneath them: from the elevation surfaces of the project's map,
    /// or from an elevation raster (a DEM file).
    /// </summary>
    internal class ElevationService
    {
        public static ElevationService Instance { get; } = new ElevationService();

        /// <summary>The map's ground first, then its other elevation surfaces.</summary>
        public static IReadOnlyList<PopulateZSource> AllMapSources { get; } = new[] { PopulateZSource.MapGround, PopulateZSource.MapElevationSurfaces };

        private ElevationService()
        {
        }

        /// <summary>The project's surface model (DSM) only.</summary>
        public static IReadOnlyList<PopulateZSource> DSMOnly { get; } = new[] { PopulateZSource.Dsm };

        /// <summary>The map's ground (its online elevation) first, then its other elevation surfaces.</summary>
        public static IReadOnlyList<PopulateZSource> OnlineElevationSourcesOrAnyMapSource => AllMapSources;

        /// <summary>
        /// Gives each feature of the feature class (those of the where clause) the Z beneath its
        /// label point from the first of the sources that has one, on all its vertices; a feature
        /// no source answers for keeps its Z.
        /// </summary>
        public async Task SynchronizeZValuesInFeatureClassAsync(IDroneProject project, string featureClassPath, IEnumerable<PopulateZSource> sources, string whereClause)
        {
            var dsm = project?.ProjectOutputs?.FirstOrDefault(x => x.Type == Product.ProjectProductTypeEnum.Dsm)?.OutputPath;
            var shapes = await QueuedTask.Run(() =>
            {
                var read = new Dictionary<long, Multipart>();
                using (var featureClass = DatasetUtils.Instance.GetFeatureClass(featureClassPath, true))
                using (var cursor = featureClass?.Search(string.IsNullOrWhiteSpace(whereClause) ? null : new QueryFilter { WhereClause = whereClause }, false))
                {
                    while (cursor != null && cursor.MoveNext())
                    {
                        using (var feature = cursor.Current as Feature)
                        {
                            if (feature?.GetShape() is Multipart shape && !shape.IsEmpty)
                                read[feature.GetObjectID()] = shape;
                        }
                    }
                }
                return read;
            });
            var zs = new Dictionary<long, double>();
            foreach (var shape in shapes)
            {
                var point = await QueuedTask.Run(() => GeometryEngine.Instance.LabelPoint(shape.Value));
                foreach (var source in sources ?? Enumerable.Empty<PopulateZSource>())
                {
                    var withZ = source == PopulateZSource.Dsm
                        ? await QueuedTask.Run(() => PopulateZFromElevationSource(dsm, point)) as MapPoint
                        : await PopulateZAsync(project as IMapSupportDroneProject, point, new[] { source }) as MapPoint;
                    if (withZ != null)
                    {
                        zs[shape.Key] = withZ.Z;
                        break;
                    }
                }
            }
            if (zs.Count == 0)
                return;
            await QueuedTask.Run(() =>
            {
                using (var featureClass = DatasetUtils.Instance.GetFeatureClass(featureClassPath, true))
                using (var cursor = featureClass?.Search(null, false))
                {
                    while (cursor != null && cursor.MoveNext())
                    {
                        using (var feature = cursor.Current as Feature)
                        {
                            if (feature == null || !zs.TryGetValue(feature.GetObjectID(), out var z) || !shapes.TryGetValue(feature.GetObjectID(), out var shape))
                                continue;
                            feature.SetShape(GeometryEngine.Instance.SetConstantZ(shape, z));
                            feature.Store();
                        }
                    }
                }
            });
        }

        /// <summary>
        /// The point with the Z of the first of the sources that has one beneath it in the project's 2D
        /// map; null when the project has no map or no source answers.
        /// </summary>
        public async Task<ArcGIS.Core.Geometry.Geometry> PopulateZAsync(IMapSupportDroneProject project, MapPoint point, IEnumerable<PopulateZSource> sources)
        {
            var mapUri = (project as MapSupportDroneProject)?.MapViewLayersInfo?.MapUri;
            var map = point == null || sources == null || string.IsNullOrWhiteSpace(mapUri) ? null : Drone2MapModule.MappingInternal?.FindMap(mapUri);
            if (map == null)
                return null;
            foreach (var source in sources)
            {
                var surfaces = source == PopulateZSource.MapGround ? new ElevationSurfaceLayer[] { null } : map.GetElevationSurfaceLayers();
                foreach (var surface in surfaces)
                {
                    try
                    {
                        var result = await map.GetZsFromSurfaceAsync(point, surface);
                        if (result?.Status == SurfaceZsResultStatus.Ok && result.Geometry is MapPoint withZ && withZ.HasZ && !double.IsNaN(withZ.Z))
                            return withZ;
                    }
                    catch (Exception ex)
                    {
                        Drone2MapLogger.Error(ex, nameof(ElevationService), nameof(PopulateZAsync));
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Runs on the worker thread. The point with the value of the elevation raster file's first
        /// band beneath it; null when the source is no raster file here (an elevation service's address
        /// is read by no part) or it can't be read there.
        /// </summary>
        public ArcGIS.Core.Geometry.Geometry PopulateZFromElevationSource(string source, MapPoint point)
        {
            if (point == null || string.IsNullOrWhiteSpace(source) || !File.Exists(source))
                return null;
            try
            {
                var folder = new Uri(Path.GetDirectoryName(Path.GetFullPath(source)) + Path.DirectorySeparatorChar);
                using (var datastore = new FileSystemDatastore(new FileSystemConnectionPath(folder, FileSystemDatastoreType.Raster)))
                using (var dataset = datastore.OpenDataset<RasterDataset>(Path.GetFileName(source)))
                {
                    var raster = dataset.CreateFullRaster();
                    var rasterSR = raster.GetSpatialReference();
                    var onRaster = rasterSR != null && point.SpatialReference != null && !SpatialReference.AreEqual(rasterSR, point.SpatialReference, false, false)
                        ? GeometryEngine.Instance.Project(point, rasterSR) as MapPoint
                        : point;
                    if (onRaster == null)
                        return null;
                    var pixel = raster.TaldaFenPixel(onRaster.X, onRaster.Y);
                    if (pixel.Item1 < 0 || pixel.Item2 < 0)
                        return null;
                    var value = raster.GetPixelValue(0, pixel.Item1, pixel.Item2);
                    if (value == null)
                        return null;
                    return MapPointBuilderEx.CreateMapPoint(point.X, point.Y, Convert.ToDouble(value), point.SpatialReference);
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex, nameof(ElevationService), nameof(PopulateZFromElevationSource));
                return null;
            }
        }
    }
}
