/*
 * Clips LAS point-cloud outputs with the ExtractLAS tool instead of the base clip tool, and runs a
 * clip-replace on the source path before files are copied. After copying, and only when
 * BuildPyramidsOnLASD is set, it builds LAS dataset pyramids and adds each created file to the
 * auxiliary file list once, by normalized path. The source dependency is the first creation
 * dependency set, and the point cloud priority is fixed at 3.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.FileSystem;
using ArcGIS.Desktop.Drone2Map.GP;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    internal abstract class ClippedLasOutput : ClippedPointCloudOutput, IDependencyOutput, ILASPointCloudOutput, IPointCloudPriority
    {
        protected ClippedLasOutput() { }

        public abstract IReadOnlyList<ProductDependencySet> CreationDependencies { get; }

        /// <summary>
        /// Not serialized, so it is false unless code sets it at runtime, and false skips pyramid
        /// building after copy.
        /// </summary>
        [JsonIgnore]
        protected bool BuildPyramidsOnLASD { get; set; }

        public int PointCloudPriority => 3;

        #region Asynchronous Copy Support & Overrides

        /// <summary>
        /// LAS uses extract instead
        /// </summary>
        protected override ClipGpToolEnum GpTool => ClipGpToolEnum.ExtractLAS;

        /// <summary>
        /// Builds LAS dataset pyramids when requested and records the created files
        /// </summary>
        /// <param name="droneProject"></param>
        protected override async Task OnAfterCopyFilesAsync(IDroneProject droneProject)
        {
            // The base post-copy work finishes before any pyramids are built.
            await base.OnAfterCopyFilesAsync(droneProject);

            if (BuildPyramidsOnLASD)
            {
                // Returns an empty list when the output is not a .lasd path or the tool does not
                // succeed, so nothing is added.
                var files = await LasOutputSupport.BuildLasDPyramidsAsync(droneProject, this);
                foreach (var file in files)
                {
                    // Normalizing before the Contains check keeps two spellings of one path from
                    // being added twice.
                    var normalizedFileName = FileUtils.Instance.NormalizePath(file);
                    if (!_auxFiles.Contains(normalizedFileName))
                    {
                        _auxFiles.Add(normalizedFileName);
                    }

                }
            }
        }
#endregion

        #region IProjectOutput

        protected override Task OnBeforeCopyFilesAsync(IDroneProject project)
        {
            return this.ExecuteClipReplaceOnSourcePathAsync(project);
        }

        #endregion

        #region IDependencyOutput

        /// <summary>
        /// Null when CreationDependencies is null or empty.
        /// </summary>
        public ProductDependencySet SourceDependencySet => CreationDependencies?.FirstOrDefault();

        /// <summary>
        /// Set to true so filter agol only uploads that should be
        /// </summary>
        public bool RemoveOnSourceRemoved => true;

        #endregion
    }
}
