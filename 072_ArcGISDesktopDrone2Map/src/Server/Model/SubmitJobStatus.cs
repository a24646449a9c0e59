namespace ArcGIS.Desktop.Drone2Map.Server.Model
{
    /// <summary>
    /// A server job's status reply ("esriJobSucceeded", "esriJobExecuting", ...).
    /// </summary>
    internal class SubmitJobStatus
    {
        public string JobId { get; set; }

        public string JobStatus { get; set; }
    }
}
