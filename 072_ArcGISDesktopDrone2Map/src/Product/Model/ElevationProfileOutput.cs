using ArcGIS.Desktop.Drone2Map.Properties;
namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    /// <summary>
    /// The elevation profile lines that the user drew (features of the project geodatabase).
    /// </summary>
    internal class ElevationProfileOutput : VectorOutput
    {
        internal ElevationProfileOutput()
        {
            Type = ProjectProductTypeEnum.ElevationProfile;
            Label = OutputProductNames.ElevationProfile;
            PrependProjectNameToOutput = false;
        }
    }
}
