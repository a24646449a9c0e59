using System.Collections.Generic;
using System.IO;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    /// <summary>
    /// Queries and changes the jobs of the connected workflow server (WorkflowClientModule.JobsManager).
    /// Each call needs a connection and runs off the UI thread.
    /// </summary>
    public interface IJobsManager
    {
        JobStatistics CalculateJobStatistics(JobStatisticsQuery query);
        /// <summary>The extended properties and holds are read only when asked for.</summary>
        Job GetJob(string jobId, bool extProps = false, bool holds = false);
        /// <summary>The job of the active map view.</summary>
        string GetJobId();
        /// <summary>The job of the map with this uri.</summary>
        string GetJobId(string mapUri);
        SearchResult SearchJobs(SearchQuery query);
        string AddJobComment(string jobId, string comment);
        List<Attachment> GetJobAttachments(string jobId);
        string AddEmbeddedAttachment(string jobId, Stream file, string alias, string folder, string stepId);
        string AddLinkedAttachment(string jobId, string url, string alias, string folder, string stepId);
        bool UpdateAttachment(string jobId, string attachmentId, string alias, string folder);
        string GetAttachmentName(string jobId, string attachmentId);
        bool DownloadEmbeddedAttachment(string jobId, string attachmentId, string fileLocation);
        bool DeleteAttachment(string jobId, string attachmentId);
        bool UpdateJob(string jobId, Dictionary<string, object> overrides);
        void AssignCurrentStep(string jobId, AssignedType assignedType, string assignedTo);
        void AssignStep(string jobId, string stepId, AssignedType assignedType, string assignedTo);
        void RunSteps(string jobId, List<string> stepIds = null);
        void FinishSteps(string jobId, List<string> stepIds = null);
        void StopSteps(string jobId, List<string> stepIds = null);
    }

    /// <summary>
    /// The jobs manager's calls that only the client itself makes.
    /// </summary>
    internal interface IJobsManagerInternal : IJobsManager
    {
        JobLocation GetJobLocation(string jobId);
        string GetParentJobName(string jobId);
        JobDiagram GetJobDiagram(string jobId);
        List<JobComment> GetJobComments(string jobId);
        CreateJobResponse CreateJobs(string jobTemplateId, Swagger.Model.CreateJobOverrides overrides = null);
        List<SavedSearch> GetSavedSearches();
        void RefreshStep(string jobId, string stepId);
        void SetCurrentStep(string jobId, string stepId);
    }
}
