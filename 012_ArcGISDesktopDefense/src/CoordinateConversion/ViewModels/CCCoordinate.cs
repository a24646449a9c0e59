using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Defense.CoordinateConversion.ViewModels
{
    /// <summary>
    /// A coordinate read from text; Point is null when the text is no coordinate.
    /// </summary>
    public class CCCoordinate
    {
        public MapPoint Point { get; set; }
    }
}
