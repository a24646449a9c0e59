namespace ArcGIS.Desktop.Drone2Map.Project.Options.Model
{
    /// <summary>
    /// The coordinate system of a project's source images.
    /// </summary>
    internal class ImageCoordinateSystemParameters : CoordinateSystemParameters
    {
    }
}
