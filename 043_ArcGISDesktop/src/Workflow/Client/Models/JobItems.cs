using System;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    // A job's comments and attachments and the kinds that the server's job messages carry.

    /// <summary>A comment on a job.</summary>
    public class JobComment
    {
        public string CommentId { get; set; }
        public string Comment { get; set; }
        public string JobId { get; set; }
        public DateTime? LastModified { get; set; }
        public string LastModifiedBy { get; set; }
    }

    /// <summary>An attachment of a job as the server's messages describe it.</summary>
    public class JobAttachmentDescription
    {
        public string Id { get; set; }
        public string Alias { get; set; }
        public string Folder { get; set; }
        public string Url { get; set; }
        public DateTime? LastModified { get; set; }
        public string LastModifiedBy { get; set; }
    }

    /// <summary>An attachment of a job.</summary>
    public class Attachment
    {
        public string AttachmentId { get; set; }
        public string Alias { get; set; }
        public string Folder { get; set; }
        public string Uri { get; set; }
        public DateTime? LastModified { get; set; }
        public string LastModifiedBy { get; set; }
    }

    /// <summary>The actions that a step message allows (nothing here reads them yet).</summary>
    public class AllowedActions
    {
    }

    /// <summary>How a job's location changed.</summary>
    public enum JobLocationUpdateType { LocationAdded, LocationUpdated }

    /// <summary>How an advanced assignment step picks the assignee.</summary>
    public enum AssignmentMethod { UserDefined }

    /// <summary>How a step shows its properties.</summary>
    public enum StepMode { }

    /// <summary>How a geoprocessing step names its toolbox.</summary>
    public enum ProToolboxType { ByName, DT }
}
