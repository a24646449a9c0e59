/*
 * A catalog item for an output kept as a standalone file, not in a geodatabase. Its shared path
 * mirrors the project's output folder layout, and its extent is read according to the item type.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Util;
using ServiceContracts;
using System;
using System.IO;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    internal class CatalogableFileBasedItem : CatalogableProjectItem
    {
        public CatalogableFileBasedItem(Project.IDroneProject project, System.Collections.Generic.IList<Product.IProjectOutput> outputs) : base(project, outputs)
        {
        }

        public override string RelativeSharedStoragePath
        {
            get
            {
                // Project "Site1", relative path "Products\2D\ortho.tif" and output
                // "C:\p\ortho.tif" give "Site1\Products\2D\ortho.tif".
                return Path.Combine(_project.Name, Path.GetDirectoryName(_project.GetOutputProductRelativePath(Output)), Path.GetFileName(Output.OutputPath));
            }
        }

        public override async Task<string> GetExtentAsync()
        {
            Envelope ext = null;
            if (ItemType == CatalogDatasetItemType.RASTER_DATASET)
            {
                ext = await DatasetUtils.Instance.GetRasterExtentAsync(Output.OutputPath);
            }
            else if (ItemType == CatalogDatasetItemType.LAS_DATASET && D2MOutputItemType == ServiceContracts.D2MOutputItemType.LasPointCloud)
            {
                // A LAS point cloud returns the native service's extent text directly, with no
                // fallback to the project extent.
                return Drone2MapModule.Instance.D2MService.Drone2MapNativeService.GetLASExtent(Output.OutputPath);
            }
            // Types other than raster and LAS point cloud, and rasters with no readable extent,
            // use the base project extent.
            return ext != null ? ext.ToXml() : await base.GetExtentAsync();
        }

    }
}
