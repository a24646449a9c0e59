using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    /// <summary>
    /// The DSM point cloud (LAS) that the surface products are interpolated from, referenced in place.
    /// </summary>
    internal class DSMPointCloudOutput : OMLasPointNoMove
    {
        public DSMPointCloudOutput()
        {
            Type = ProjectProductTypeEnum.DSMPointCloud;
            Label = OutputProductNames.DSMPointCloud;
        }

        /// <summary>
        /// Keeps whether the point cloud is to be made again (it was made from an earlier camera model)
        /// as its Recreate property.
        /// </summary>
        public void SaveRecreateParameter(bool recreate) => AddProperty("Recreate", recreate);

        /// <summary>
        /// The options that the point cloud is classified with, as text (kept with the products made
        /// of the classified cloud): the project's point cloud density; empty without a project.
        /// </summary>
        public static string BuildClassifyPropertyString(Project.OM.IOMDroneProject project) =>
            project?.ProcessingOptions?.PointCloudDensity.ToString() ?? string.Empty;
    }
}
