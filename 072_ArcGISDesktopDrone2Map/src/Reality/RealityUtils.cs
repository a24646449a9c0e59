using System;
using System.IO;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project.OM;

namespace ArcGIS.Desktop.Drone2Map.Reality
{
    /// <summary>
    /// The surface reconstructions of the ortho mapping projects.
    /// </summary>
    internal class RealityUtils
    {
        public static RealityUtils Instance { get; } = new RealityUtils();

        /// <summary>
        /// Whether this machine can make Gaussian splats: it needs a CUDA graphics card.
        /// </summary>
        public bool IsGaussianSplatsSupported => Util.CudaUtils.GetGPUInfo().Count > 0;

        /// <summary>
        /// Why Gaussian splats can't be made here; null when they can.
        /// </summary>
        public string GaussianSplatsNotSupportedMessage => IsGaussianSplatsSupported ? null : Properties.Messages.RequireCUDAComputeVersionAndMinimumVram;

        /// <summary>
        /// The area of interest shapefile of the project's surface reconstruction (the project
        /// area's "AreaShape" shapefile in its Inputs folder); null when it has none.
        /// </summary>
        public string GetSurfaceReconAreaShape(IOMDroneProject project)
        {
            var inputs = string.IsNullOrWhiteSpace(project?.SurfaceReconProjectDirectory) ? null : Path.Combine(project.SurfaceReconProjectDirectory, "Inputs");
            return inputs != null && Directory.Exists(inputs) ? Directory.EnumerateFiles(inputs, "AreaShape*.shp").FirstOrDefault() : null;
        }

        /// <summary>
        /// Whether the project's surface reconstruction was made with the point cloud density that the
        /// project's options now ask for (kept as the reconstruction's quality property); true when
        /// it keeps none to compare.
        /// </summary>
        public bool SurfaceReconstructionSettingsMatchCurrentProjectSettings(IOMDroneProject project)
        {
            var surfaceRecon = project?.ProjectOutputs?.FirstOrDefault(x => x.Type == Product.ProjectProductTypeEnum.OMSurfaceReconstruction);
            if (surfaceRecon?.Properties == null || !surfaceRecon.Properties.TryGetValue("quality", out var quality) || quality == null)
                return true;
            return string.Equals(quality.ToString(), project.ProcessingOptions?.PointCloudDensity.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Deletes the results of the project's surface reconstructions (their products are in the
        /// project's product folders by then); the reconstruction project itself stays.
        /// </summary>
        public void RemoveAllReconstructions(IOMDroneProject project)
        {
            var results = project?.SurfaceReconResultsDirectory;
            if (string.IsNullOrWhiteSpace(results) || !Directory.Exists(results))
                return;
            try
            {
                Directory.Delete(results, true);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Drone2MapLogger.Warn(ex, nameof(RealityUtils), nameof(RemoveAllReconstructions));
            }
        }
    }
}
