using System;
using System.IO;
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
