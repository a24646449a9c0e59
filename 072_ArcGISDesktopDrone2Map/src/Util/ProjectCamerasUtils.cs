using System;
using System.Linq;
using ArcGIS.Desktop.Drone2Map.Camera.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Templates;

namespace ArcGIS.Desktop.Drone2Map.Util
{
    /// <summary>
    /// What a project's cameras make of it: the product its images are for (kept as the project's
    /// Product parameter when it was created) and whether its cameras have fisheye lenses.
    /// </summary>
    internal class ProjectCamerasUtils
    {
        public static ProjectCamerasUtils Instance { get; } = new ProjectCamerasUtils();

        public bool IsThermalProject(IDroneProject project) => IsProduct(project, Constants.c_Product_Thermal);

        public bool IsPanchromaticProject(IDroneProject project) => IsProduct(project, Constants.c_Product_Panchromatic);

        public bool IsMultispectralProject(IDroneProject project) => IsProduct(project, Constants.c_Product_Multispectral);

        public bool IsPansharpenedProject(IDroneProject project) => IsProduct(project, Constants.c_Product_Pansharpen);

        public bool IsFishEyeProject(IDroneProject project) =>
            project?.CameraParameters?.Any(x => x?.LensType == LensType.Fisheye) == true;

        /// <summary>
        /// The product that a product string names (the names of Constants' products, in any case);
        /// null for a string that names none.
        /// </summary>
        public Drone2MapProductEnum? ProductTypeFromString(string product) =>
            Enum.TryParse<Drone2MapProductEnum>(product, true, out var result) && Enum.IsDefined(result) ? result : null;

        private static bool IsProduct(IDroneProject project, string product) =>
            string.Equals(project?.GetProjectParameter(ProjectParametersEnum.Product), product, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The band count of the project's imagery that its image collection is created with: three
        /// for RGB, one for thermal or panchromatic imagery; 0 (the tool's own count) otherwise.
        /// </summary>
        public int GetProjectBandCount(IDroneProject project)
        {
            if (project == null)
                return 0;
            if (IsThermalProject(project) || IsPanchromaticProject(project))
                return 1;
            return project.IsRGBProject ? 3 : 0;
        }
    }
}
