using System;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    /// <summary>
    /// A point cloud kept as a LAS dataset: once it is in the project the dataset's pyramids are
    /// built (when <see cref="BuildPyramidsOnLASD"/> is set) and kept as its auxiliary files.
    /// </summary>
    internal abstract class LasOutput : PointCloudOutput, ILASPointCloudOutput, IPointCloudPriority
    {
        protected LasOutput()
        {
            DefaultExtension = Constants.c_LasdExtension;
            Type = ProjectProductTypeEnum.LasPointCloud;
            Label = Properties.OutputProductNames.Las3DPointCloud;
        }

        [JsonIgnore]
        protected bool BuildPyramidsOnLASD { get; set; }

        /// <summary>
        /// The LAS dataset comes first among the point clouds of a project.
        /// </summary>
        [JsonIgnore]
        public int PointCloudPriority => 1;

        protected override async Task OnAfterCopyFilesAsync(IDroneProject project)
        {
            await base.OnAfterCopyFilesAsync(project);
            if (!BuildPyramidsOnLASD)
                return;
            foreach (var file in await LasOutputSupport.BuildLasDPyramidsAsync(project, this))
            {
                var normalized = FileUtils.Instance.NormalizePath(file);
                if (!_auxFiles.Contains(normalized, StringComparer.OrdinalIgnoreCase))
                    _auxFiles.Add(normalized);
            }
        }
    }
}
