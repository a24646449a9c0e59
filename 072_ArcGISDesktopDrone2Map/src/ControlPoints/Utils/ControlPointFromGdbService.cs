using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.ControlPoints.Model;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Utils
{
    /// <summary>
    /// Reads ground control points from the point features of a feature class (file geodatabase,
    /// shapefile or hosted feature layer), by the fields that the parse info names, and their control
    /// photos from the features' attachments.
    /// </summary>
    internal class ControlPointFromGdbService
    {
        public static ControlPointFromGdbService Instance { get; } = new ControlPointFromGdbService();

        private static FeatureClass OpenFeatureClass(Datastore datastore, string name) => datastore switch
        {
            Geodatabase gdb => gdb.OpenDataset<FeatureClass>(name),
            FileSystemDatastore folder => folder.OpenDataset<FeatureClass>(name),
            _ => null
        };

        private static double? ReadDouble(Row row, string field)
        {
            if (string.IsNullOrWhiteSpace(field))
                return null;
            object value = row[field];
            if (value == null || value is DBNull)
                return null;
            if (value is IConvertible && !(value is string))
                return Convert.ToDouble(value);
            return StringUtils.Instance.ToDouble(value.ToString());
        }

        /// <summary>
        /// One point per feature: the position from the feature's point (X as longitude, Y as
        /// latitude, Z when asked for and present) or from the latitude and longitude fields in the
        /// parse info's coordinate system; the elevation, accuracies and label from their fields. A
        /// feature whose position can't be read is skipped. The swatches are not added here. Image
        /// links are not read: no file gives how a feature class holds them.
        /// </summary>
        public Task<IList<GdbImportedGroundControlPoint>> ParseGroundControlPointsAsync(GcpFromGdbParseInfo info, bool importImageLinks)
        {
            return QueuedTask.Run(() =>
            {
                IList<GdbImportedGroundControlPoint> result = new List<GdbImportedGroundControlPoint>();
                if (info == null || string.IsNullOrWhiteSpace(info.FeatureClassName))
                    return result;
                try
                {
                    using (var datastore = info.GetGeoDatabase())
                    using (var featureClass = OpenFeatureClass(datastore, info.FeatureClassName))
                    using (var cursor = featureClass?.Search())
                    {
                        while (cursor != null && cursor.MoveNext())
                        {
                            using (var row = cursor.Current)
                            {
                                var point = info.ParseGeometryFromFeatureGeometry ? (row as Feature)?.GetShape() as MapPoint : null;
                                double? lon = point != null ? point.X : ReadDouble(row, info.LongitudeField);
                                double? lat = point != null ? point.Y : ReadDouble(row, info.LatitudeField);
                                if (lat == null || lon == null)
                                    continue;
                                double? z = point != null && info.ParseZFromFeature && point.HasZ ? point.Z : ReadDouble(row, info.ElevationField);
                                var sr = point?.SpatialReference ?? info.HorizontalCoordinateSystem;
                                var gcp = new GroundControlPoint(lat.Value, lon.Value, z ?? 0d, sr)
                                {
                                    Name = string.IsNullOrWhiteSpace(info.LabelField) ? string.Empty : row[info.LabelField]?.ToString() ?? string.Empty,
                                    XYAccuracy = ReadDouble(row, info.AccuracyHorzField),
                                    ZAccuracy = ReadDouble(row, info.AccuracyVertField)
                                };
                                result.Add(new GdbImportedGroundControlPoint { Gcp = gcp, ObjectId = row.GetObjectID() });
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Drone2MapLogger.Error(ex, nameof(ControlPointFromGdbService), nameof(ParseGroundControlPointsAsync));
                }
                return result;
            });
        }

        /// <summary>
        /// Writes the attachments of each point's feature into its own folder (the object id) under
        /// the swatch folder and adds them to the point as control photos; image attachments only,
        /// or all of them where a feature has none.
        /// </summary>
        public Task ImportAttachmentsIntoGcpsAsync(string swatchFolder, GcpFromGdbParseInfo info, IList<GdbImportedGroundControlPoint> importedGcps)
        {
            return QueuedTask.Run(() =>
            {
                if (info == null || importedGcps == null || string.IsNullOrWhiteSpace(swatchFolder))
                    return;
                var byObjectId = importedGcps.Where(x => x?.Gcp != null).GroupBy(x => x.ObjectId).ToDictionary(x => x.Key, x => x.First());
                try
                {
                    using (var datastore = info.GetGeoDatabase())
                    using (var featureClass = OpenFeatureClass(datastore, info.FeatureClassName))
                    using (var cursor = featureClass?.Search())
                    {
                        while (cursor != null && cursor.MoveNext())
                        {
                            using (var row = cursor.Current)
                            {
                                if (!byObjectId.TryGetValue(row.GetObjectID(), out var imported))
                                    continue;
                                var attachments = row.GetAttachments();
                                var images = attachments.Where(a => a.GetContentType()?.StartsWith("image", StringComparison.InvariantCultureIgnoreCase) == true).ToList();
                                foreach (var attachment in images.Count > 0 ? images : attachments)
                                {
                                    var folder = Path.Combine(swatchFolder, imported.ObjectId.ToString());
                                    Directory.CreateDirectory(folder);
                                    var path = Path.Combine(folder, Path.GetFileName(attachment.GetName()));
                                    using (var data = attachment.GetData())
                                        File.WriteAllBytes(path, data.ToArray());
                                    imported.Gcp.AddImageSwatch(path);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Drone2MapLogger.Error(ex, nameof(ControlPointFromGdbService), nameof(ImportAttachmentsIntoGcpsAsync));
                }
            });
        }

        /// <summary>
        /// The fields of the detected control feature class: the id of the control point a link is
        /// of and the image it is on (the feature's point is the position on the image).
        /// </summary>
        internal const string DetectedControlIdField = "ControlId";
        internal const string DetectedImagePathField = "ImagePath";

        /// <summary>
        /// Adds the image links of the detected control feature class to the project's links: those
        /// of the project's control points on the project's images (by file name); saves the links
        /// and gives how many were added.
        /// </summary>
        public Task<int> ImportDetectedImageLinksAsync(string detectedControlPath, Project.IDroneProject project)
        {
            return QueuedTask.Run(() =>
            {
                if (project == null || string.IsNullOrWhiteSpace(detectedControlPath))
                    return 0;
                var controlIds = new HashSet<string>(project.ControlPointCollection.Points.Select(x => x.Id));
                var links = new List<ImageLink>();
                try
                {
                    using (var featureClass = DatasetUtils.Instance.GetFeatureClass(detectedControlPath))
                    using (var cursor = featureClass?.Search())
                    {
                        while (cursor != null && cursor.MoveNext())
                        {
                            using (var row = cursor.Current)
                            {
                                var link = new ImageLink
                                {
                                    Id = Guid.NewGuid().ToString(),
                                    ControlId = row[DetectedControlIdField]?.ToString(),
                                    ImagePath = row[DetectedImagePathField]?.ToString()
                                };
                                var image = GcpImporterExporter.FindProjectImage(link, project);
                                if (!((row as Feature)?.GetShape() is MapPoint point) || image == null || link.ControlId == null || !controlIds.Contains(link.ControlId))
                                    continue;
                                link.ImagePath = image.Path;
                                link.X = point.X;
                                link.Y = point.Y;
                                links.Add(link);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Drone2MapLogger.Error(ex, nameof(ControlPointFromGdbService), nameof(ImportDetectedImageLinksAsync));
                }
                foreach (var link in links)
                    project.ImageLinksCollection.Add(link);
                if (links.Count > 0)
                    project.SaveImageLinks(ImageLinksType.Linked);
                return links.Count;
            });
        }
    }
}
