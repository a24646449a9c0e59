/*
 * Registers the sparse point cloud as an OM LAS output that is saved in the project but hidden in
 * the viewer. Its copy step copies no data. Instead it points the output at the source product
 * location and takes over the source aux files.
 */
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Model;
using ArcGIS.Desktop.Drone2Map.Project.OM;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model;
using ArcGIS.Desktop.Framework.Contracts;
using Newtonsoft.Json;
using MapView = ArcGIS.Desktop.Mapping.MapView;
using FieldDescription = ArcGIS.Core.Data.DDL.FieldDescription;
using ArcGIS.Desktop.Drone2Map.Util;
using MimeTypes;
using ArcGIS.Desktop.Drone2Map.GP;

namespace ArcGIS.Desktop.Drone2Map.Product.OM 
{
    internal class OMDynamicMosaicPointCloud : OMLasOutput
    {
        public OMDynamicMosaicPointCloud()
        {
            Flags |= ProjectOutputFlags.SaveInProject | ProjectOutputFlags.HideInViewer;
            Type = ProjectProductTypeEnum.SparsePointCloud;
            Label = OutputProductNames.Las3DPointCloud;
        }

        /// <summary>
        /// Success depends only on OutputPath naming an existing directory. A file path or a
        /// missing folder returns false, even though OutputPath has already been changed.
        /// </summary>
        protected override Task<bool> CopyToAsync(IDroneProject droneProject, bool overwrite = true, bool deleteSource = false)
        {
            OutputPath = SourceProductPath;
            foreach (var sourceAuxFile in SourceAuxFiles)
            {
                // Each source aux file is added to this output's own list; the overwrite and
                // deleteSource arguments are ignored.
                _auxFiles.Add(sourceAuxFile);
            }
            return Task.FromResult(Directory.Exists(OutputPath));
        }
    }
}
