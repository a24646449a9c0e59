using ArcGIS.Desktop.Drone2Map.Properties;

namespace ArcGIS.Desktop.Drone2Map.Product.Model
{
    /// <summary>
    /// The flight lines of a project's images (a line feature class through the image centers), which
    /// the engine makes with the image centers and remakes when the images' positions change.
    /// </summary>
    internal class FlightLinesOutput : VectorOutput
    {
        public FlightLinesOutput()
        {
            Type = ProjectProductTypeEnum.FlightLines;
            DataType = ProjectProductDataTypeEnum.FlightLines;
            Label = OutputProductNames.FlightLines;
        }
    }
}
