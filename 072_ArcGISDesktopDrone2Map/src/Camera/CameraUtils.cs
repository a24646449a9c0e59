using System;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.RadiometricCalibration;

namespace ArcGIS.Desktop.Drone2Map.Camera
{
    /// <summary>
    /// What a project's cameras allow: whether its band images may be color balanced (not when the
    /// images are calibrated to radiance, reflectance or temperature, whose values balancing would change)
    /// and whether its cameras are of the Altum or RedEdge kind.
    /// </summary>
    internal partial class CameraUtils
    {
        public static CameraUtils Instance { get; } = new CameraUtils();

        public bool IsMultispectralProjectAndCanColorBalance(IDroneProject project) =>
            project != null && project.IsMultispectralProject && KeepsDigitalNumbers(project);

        public bool IsPansharpenedProjectAndCanColorBalance(IDroneProject project) =>
            project != null && project.IsPansharpenedProject && KeepsDigitalNumbers(project);

        public bool IsPanchromaticProjectAndCanColorBalance(IDroneProject project) =>
            project != null && project.IsPanchromaticProject && KeepsDigitalNumbers(project);

        /// <summary>
        /// True when one of the project's cameras is an Altum or a RedEdge camera (by its model name).
        /// </summary>
        public bool IsProjectAltumOrRedEdge(IDroneProject project) =>
            project?.CameraParameters?.Any(x => x?.CameraModel != null &&
                (x.CameraModel.IndexOf("Altum", StringComparison.OrdinalIgnoreCase) >= 0 ||
                 x.CameraModel.IndexOf(Constants.c_RasterType_RedEdge, StringComparison.OrdinalIgnoreCase) >= 0)) == true;

        private static bool KeepsDigitalNumbers(IDroneProject project)
        {
            var quantity = project.RasterTypeConfiguration?.RadiometricQuantityType ?? RadiometricQuantityTypeEnum.UseConfig;
            return quantity == RadiometricQuantityTypeEnum.DigitalNumber || quantity == RadiometricQuantityTypeEnum.UseConfig;
        }
    }
}
