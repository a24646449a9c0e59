using ArcGIS.Desktop.Drone2Map.Image.Model;
using ArcGIS.Desktop.Drone2Map.Image.Model.OM;

namespace ArcGIS.Desktop.Drone2Map.ImageAltitude.Model
{
    /// <summary>
    /// The altitudes that the altitude adjuster reads and writes on a project image: the height above
    /// the take-off point and the adjusted altitude, which the engine's images (OMDroneProjectImage)
    /// hold; another image has neither (null) and keeps no adjusted altitude. The adjuster also reads a
    /// position as nullable (Longitude!.Value); on the image's plain numbers Value is the number.
    /// </summary>
    internal static class ProjectImageAltitudes
    {
        extension(ProjectImageInfo image)
        {
            public double? RelativeAltitude => (image as OMDroneProjectImage)?.RelativeAltitude;

            public double? AdjustedAltitude
            {
                get => (image as OMDroneProjectImage)?.AdjustedAltitude;
                set
                {
                    if (image is OMDroneProjectImage omImage)
                        omImage.AdjustedAltitude = value;
                }
            }
        }

        extension(double number)
        {
            public double Value => number;
        }
    }
}
