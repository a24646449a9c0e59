using ArcGIS.Desktop.Drone2Map.Properties;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Project;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    /// <summary>
    /// The image centers of a project's images (a point feature class with the image, its file and
    /// its status), which follows the project's image list.
    /// </summary>
    internal abstract class ImageCentersOutput : VectorOutput
    {
        protected ImageCentersOutput()
        {
            Type = ProjectProductTypeEnum.ImageCenters;
            DataType = ProjectProductDataTypeEnum.ImageCenters;
            Label = OutputProductNames.ImageCenters;
        }

        public abstract Task<int> AddImagesAsync(IDroneProject project, IList<ProjectImageInfo> images);

        public abstract Task RemoveImagesAsync(IDroneProject project, IList<ProjectImageInfo> images);

        public abstract Task<bool> UpdateImagesAsync(IDroneProject project, IList<ProjectImageInfo> updatedImages, bool updateGeometry = true);
    }
}
