namespace ArcGIS.Desktop.Drone2Map.Project.Options.Model
{
    /// <summary>
    /// The coordinate system of a project's products.
    /// </summary>
    internal class ProjectCoordinateSystemParameters : CoordinateSystemParameters
    {
    }
}
