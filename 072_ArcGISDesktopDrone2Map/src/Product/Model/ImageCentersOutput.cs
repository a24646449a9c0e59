/*
 * Keeps a point feature class of image centers in step with the project's image list. Each public
 * method filters its input and returns early when nothing is left or there is no output path. It
 * then works inside QueuedTask.Run blocks that open the feature class from OutputPath. Adding and
 * updating positions take two queued tasks: the first reads the class's spatial reference, each
 * image is projected into it outside the queue, and the second reopens the class to write. Rows
 * are matched to images by the file field, without regard to case, and fields the class lacks are
 * skipped rather than written.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    /// <summary>
    /// The image centers of a project's images (a point feature class with the image, its file and
    /// its status), which follows the project's image list: images added to the project get a
    /// point, removed images lose theirs, changed images get their status and position anew and
    /// moved images their file.
    /// </summary>
    internal abstract class ImageCentersOutput : VectorOutput
    {
        protected ImageCentersOutput()
        {
            Type = ProjectProductTypeEnum.ImageCenters;
            DataType = ProjectProductDataTypeEnum.ImageCenters;
            Label = OutputProductNames.ImageCenters;
        }

        /// <summary>
        /// Adds a point for each image with a position that has none yet; the number added.
        /// </summary>
        public virtual async Task<int> AddImagesAsync(IDroneProject project, IList<ProjectImageInfo> images)
        {
            // Returns 0 for a null project, a null or empty list, or no output path, before any
            // feature class is opened.
            if (project == null || images == null || images.Count == 0 || string.IsNullOrWhiteSpace(OutputPath))
                return 0;
            var points = new List<(ProjectImageInfo Image, MapPoint Point)>();
            // The spatial reference is read in its own queued task so each image can be projected
            // before writing. If the class cannot be opened, it is null and is passed to
            // ProjectMapPointAsync as is.
            var spatialReference = await QueuedTask.Run(() =>
            {
                using (var featureClass = DatasetUtils.Instance.GetFeatureClass(OutputPath, true))
                    return featureClass?.GetDefinition().GetSpatialReference();
            });
            foreach (var image in images.Where(x => x != null))
            {
                var point = await image.ProjectMapPointAsync(spatialReference);
                // An image whose projection gives no point gets no feature and does not count
                // toward the result.
                if (point != null)
                    points.Add((image, point));
            }
            // When no image has a point, the class is not opened a second time.
            if (points.Count == 0)
                return 0;
            return await QueuedTask.Run(() =>
            {
                using (var featureClass = DatasetUtils.Instance.GetFeatureClass(OutputPath, true))
                {
                    // The class can be gone by the time of the second open; then nothing is added.
                    if (featureClass == null)
                        return 0;
                    // The paths already in the class come from a case-insensitive set. Adding each
                    // written path to it below also skips a repeated file within this call: images
                    // A.jpg and a.JPG give one feature and a result of 1.
                    var existing = ReadFiles(featureClass);
                    var added = 0;
                    foreach (var (image, point) in points)
                    {
                        if (existing.Contains(image.Path))
                            continue;
                        using (var buffer = featureClass.CreateRowBuffer())
                        {
                            // The shape field comes from the class definition, so the same code
                            // serves whatever shape field name the class has.
                            buffer[featureClass.GetDefinition().GetShapeField()] = point;
                            SetValue(buffer, Constants.c_FieldNameImage, image.Name);
                            SetValue(buffer, Constants.c_FieldNameFile, image.Path);
                            SetValue(buffer, Constants.c_FieldNameStatus, (int)image.Status);
                            SetValue(buffer, Constants.c_FieldNameLatitude, image.Latitude);
                            SetValue(buffer, Constants.c_FieldNameLongitude, image.Longitude);
                            SetValue(buffer, Constants.c_FieldNameAltitude, image.Altitude);
                            SetValue(buffer, Constants.c_FieldNameDateTaken, image.DateTaken);
                            using (featureClass.CreateRow(buffer))
                                added++;
                        }
                        // The path is recorded only after its row is created, so it marks the file
                        // as present for the rest of the loop.
                        existing.Add(image.Path);
                    }
                    return added;
                }
            });
        }

        /// <summary>
        /// Deletes the points of the images.
        /// </summary>
        public virtual Task RemoveImagesAsync(IDroneProject project, IList<ProjectImageInfo> images)
        {
            // Null images and images with a blank path are dropped. The call does nothing when
            // none remain.
            var files = images?.Where(x => !string.IsNullOrWhiteSpace(x?.Path)).Select(x => x.Path).ToList();
            if (files == null || files.Count == 0 || string.IsNullOrWhiteSpace(OutputPath))
                return Task.CompletedTask;
            return QueuedTask.Run(() =>
            {
                using (var featureClass = DatasetUtils.Instance.GetFeatureClass(OutputPath, true))
                {
                    // Without a file field there is nothing to match rows by, so no rows are
                    // deleted.
                    if (featureClass == null || featureClass.GetDefinition().FindField(Constants.c_FieldNameFile) < 0)
                        return;
                    // A few hundred files at a time keep the where clause short.
                    foreach (var chunk in files.Select((x, i) => (x, i)).GroupBy(x => x.i / 200, x => x.x))
                    {
                        // Grouping by index / 200 splits 450 files into lists of 200, 200 and 50,
                        // each sent as one delete with an IN list of quoted paths.
                        var where = $"{Constants.c_FieldNameFile} IN ({string.Join(",", chunk.Select(Quote))})";
                        featureClass.DeleteRows(new QueryFilter { WhereClause = where });
                    }
                }
            });
        }

        /// <summary>
        /// Writes each image's status (and position, when <paramref name="updateGeometry"/> is set)
        /// to its point; true when a point changed.
        /// </summary>
        public virtual async Task<bool> UpdateImagesAsync(IDroneProject project, IList<ProjectImageInfo> updatedImages, bool updateGeometry = true)
        {
            if (updatedImages == null || updatedImages.Count == 0 || string.IsNullOrWhiteSpace(OutputPath))
                return false;
            // Keyed by path without regard to case, so a later image with the same path replaces
            // an earlier one. With updateGeometry false the point is null, and only the status is
            // written.
            var byFile = new Dictionary<string, (ProjectImageInfo Image, MapPoint Point)>(StringComparer.OrdinalIgnoreCase);
            var spatialReference = await QueuedTask.Run(() =>
            {
                using (var featureClass = DatasetUtils.Instance.GetFeatureClass(OutputPath, true))
                    return featureClass?.GetDefinition().GetSpatialReference();
            });
            foreach (var image in updatedImages.Where(x => !string.IsNullOrWhiteSpace(x?.Path)))
                byFile[image.Path] = (image, updateGeometry ? await image.ProjectMapPointAsync(spatialReference) : null);
            return await QueuedTask.Run(() =>
            {
                using (var featureClass = DatasetUtils.Instance.GetFeatureClass(OutputPath, true))
                {
                    if (featureClass == null || featureClass.GetDefinition().FindField(Constants.c_FieldNameFile) < 0)
                        return false;
                    var shapeField = featureClass.GetDefinition().GetShapeField();
                    var changed = false;
                    // Every row is scanned and looked up in the dictionary, rather than queried by
                    // a where clause.
                    using (var cursor = featureClass.Search(null, false))
                    {
                        while (cursor.MoveNext())
                        {
                            using (var row = cursor.Current)
                            {
                                var file = row[Constants.c_FieldNameFile]?.ToString();
                                if (file == null || !byFile.TryGetValue(file, out var update))
                                    continue;
                                // Status is written only where the class has that field. The shape
                                // is replaced only when a new point was projected.
                                if (row.FindField(Constants.c_FieldNameStatus) >= 0)
                                    row[Constants.c_FieldNameStatus] = (int)update.Image.Status;
                                if (update.Point != null)
                                    row[shapeField] = update.Point;
                                // The row is stored even when its values did not differ, so the
                                // result is true whenever any row matched an image.
                                row.Store();
                                changed = true;
                            }
                        }
                    }
                    return changed;
                }
            });
        }

        /// <summary>
        /// Points the images' points at the images' new files (old path to new path); true when a
        /// point changed.
        /// </summary>
        public virtual Task<bool> UpdateImagePathsAsync(IDroneProject project, IEnumerable<KeyValuePair<string, string>> updatedImages)
        {
            // Pairs with a blank old or new path are dropped. For old paths that repeat, ignoring
            // case, the last new path wins: a→b then A→c gives a→c.
            var moves = updatedImages?.Where(x => !string.IsNullOrWhiteSpace(x.Key) && !string.IsNullOrWhiteSpace(x.Value))
                .GroupBy(x => x.Key, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(x => x.Key, x => x.Last().Value, StringComparer.OrdinalIgnoreCase);
            if (moves == null || moves.Count == 0 || string.IsNullOrWhiteSpace(OutputPath))
                return Task.FromResult(false);
            return QueuedTask.Run(() =>
            {
                using (var featureClass = DatasetUtils.Instance.GetFeatureClass(OutputPath, true))
                {
                    // As in the other methods, rows can only be matched by path, so a class
                    // without a file field is left alone.
                    if (featureClass == null || featureClass.GetDefinition().FindField(Constants.c_FieldNameFile) < 0)
                        return false;
                    var changed = false;
                    using (var cursor = featureClass.Search(null, false))
                    {
                        while (cursor.MoveNext())
                        {
                            using (var row = cursor.Current)
                            {
                                var file = row[Constants.c_FieldNameFile]?.ToString();
                                if (file == null || !moves.TryGetValue(file, out var moved))
                                    continue;
                                row[Constants.c_FieldNameFile] = moved;
                                // The image field becomes the new path's file name: a move to
                                // C:\new\IMG_1.JPG stores IMG_1.JPG.
                                if (row.FindField(Constants.c_FieldNameImage) >= 0)
                                    row[Constants.c_FieldNameImage] = System.IO.Path.GetFileName(moved);
                                row.Store();
                                changed = true;
                            }
                        }
                    }
                    return changed;
                }
            });
        }

        /// <summary>
        /// Collects the non-blank file values of all rows, without regard to case. It gives an
        /// empty set when the class has no file field, so AddImagesAsync then adds every image that
        /// has a point.
        /// </summary>
        private static HashSet<string> ReadFiles(FeatureClass featureClass)
        {
            var files = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            if (featureClass.GetDefinition().FindField(Constants.c_FieldNameFile) < 0)
                return files;
            using (var cursor = featureClass.Search(null, false))
            {
                while (cursor.MoveNext())
                {
                    using (var row = cursor.Current)
                    {
                        var file = row[Constants.c_FieldNameFile]?.ToString();
                        if (!string.IsNullOrWhiteSpace(file))
                            files.Add(file);
                    }
                }
            }
            return files;
        }

        /// <summary>
        /// Writes only where the class has the field. A double that is NaN is stored as null, so a
        /// NaN altitude becomes an empty value.
        /// </summary>
        private static void SetValue(RowBuffer buffer, string field, object value)
        {
            if (buffer.FindField(field) >= 0)
                buffer[field] = value is double d && double.IsNaN(d) ? null : value;
        }

        /// <summary>
        /// Wraps a path in single quotes for a where clause and doubles any quote inside it:
        /// it's.jpg becomes 'it''s.jpg'.
        /// </summary>
        private static string Quote(string value) => "'" + value.Replace("'", "''") + "'";
    }
}
