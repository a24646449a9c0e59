using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.InspectionViewer.Controller
{
    /// <summary>
    /// Keeps the inspection features in step with the image collection they were made from.
    /// 072's project sync calls it after the project's images were repathed.
    /// </summary>
    internal sealed class InspectionFeatureFileController
    {
        private static readonly InspectionFeatureFileController _instance = new InspectionFeatureFileController();

        public static InspectionFeatureFileController Instance => _instance;

        private InspectionFeatureFileController()
        {
        }

        /// <summary>
        /// Synchronizes the inspection features with the given image collection (null: the active workspace's). A
        /// repath makes the collection again, so an entry's image is found there by its name, and the entry takes the
        /// image's id in the collection now; entries whose image is not in it keep theirs.
        /// </summary>
        public async Task SynchronizeImageCollectionWithInspectionAsync(string imageCollectionPath)
        {
            imageCollectionPath ??= (DataSourcesRasterModule.OrthoMapper.ActiveSession as IInspectionViewerConfigProvider)?.ImageCollectionPath;
            var images = InspectionController.Instance.Inspections
                .SelectMany(x => x.Entries.Append(x.SourceEntity))
                .Select(x => x?.GeometryInfo?.ImageSource)
                .Where(x => x?.Name != null)
                .ToList();
            if (images.Count == 0 || string.IsNullOrEmpty(imageCollectionPath))
                return;

            var ids = await QueuedTask.Run(() => ReadImageIds(imageCollectionPath));
            foreach (var image in images)
            {
                if (ids.TryGetValue(image.Name, out long id))
                    image.InspectionImageId = id;
            }
        }

        /// <summary>The ids of the collection's images by their names: its catalog's rows (a mosaic dataset in a geodatabase).</summary>
        private static Dictionary<string, long> ReadImageIds(string imageCollectionPath)
        {
            var ids = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase);
            string gdbPath = Path.GetDirectoryName(imageCollectionPath);
            using (var gdb = new Geodatabase(new FileGeodatabaseConnectionPath(new Uri(gdbPath))))
            using (var mosaic = gdb.OpenDataset<MosaicDataset>(Path.GetFileName(imageCollectionPath)))
            using (var catalog = mosaic.GetCatalog())
            using (var cursor = catalog.Search(null, false))
            {
                while (cursor.MoveNext())
                {
                    using (var row = cursor.Current)
                    {
                        if (row["Name"] is string name)
                            ids[name] = row.GetObjectID();
                    }
                }
            }
            return ids;
        }
    }
}
