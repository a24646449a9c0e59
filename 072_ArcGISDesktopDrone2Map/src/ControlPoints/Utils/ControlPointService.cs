namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Utils
{
    /// <summary>
    /// The control point work of a workspace engine (linking, syncing and estimating control).
    /// </summary>
    internal abstract class ControlPointService
    {
    }
}
