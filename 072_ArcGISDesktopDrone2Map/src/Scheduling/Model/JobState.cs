/*
 * Job states; the default is Processing, and FailedValidation comes last at 5.
 */
namespace ArcGIS.Desktop.Drone2Map.Scheduling.Model
{
    internal enum JobState
    {
        Processing,
        Queued,
        Cancelled,
        Failed,
        Completed,
        FailedValidation
    }
}
