namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Tasks
{
    /// <summary>
    /// A task that is held to the gigapixel limit of the license.
    /// </summary>
    internal interface IEnforceGigapixelLimit : IOMProcessingTask
    {
    }
}
