using System.Linq;

namespace ArcGIS.Desktop.Workflow.Models.JobModels
{
    /// <summary>
    /// Information about a job document attachment (both stored locally and hyperlinks).
    /// </summary>
    public class JobAttachment
    {
        /// <summary>
        /// Instances are created only within this assembly. ID and Name can be set only from here.
        /// </summary>
        internal JobAttachment()
        {
        }

        /// <summary>
        /// Unique id identifying the attachment (id value matching those returned by Server).
        /// </summary>
        public int ID { get; internal set; }

        /// <summary>
        /// The attachment name.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// The attachment path. If this object was retrieved from GetJobAttachments, the path is not set. The path must be pulled using the JobManager interface.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// The way the attachment is stored (db as blob using SDE, links, or URL links).
        /// </summary>
        public JobAttachmentType StorageType { get; set; }
    }
}
