namespace ArcGIS.Desktop.Drone2Map.Scheduling.Model
{
    /// <summary>
    /// The result of a job that the scheduler ran (a batch processing job's or a sharing job's).
    /// </summary>
    internal interface ISchedulerResult
    {
    }
}
