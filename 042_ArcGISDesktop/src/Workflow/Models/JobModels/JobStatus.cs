
namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
    /// <summary>
    /// Job status with caption
    /// </summary>
    internal class JobStatus
    {
        /// <summary>
        /// Basic ctor
        /// </summary>
        public JobStatus() { }

        /// <summary>
        /// ID of the job status
        /// </summary>
        public int ID { get; internal set; }

        /// <summary>
        /// The job status name value
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Description for the job status
        /// </summary>
        public string Description { get; internal set; }

        /// <summary>
        /// The job status caption value
        /// </summary>
        public string Caption { get; internal set; }
    }
}
