using System.Threading.Tasks;
using System.IO;
using ArcGIS.Desktop.Workflow.Client.Swagger.Client;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    internal interface IJobsApi : IApiAccessor
    {

        #region Synchronous Operations
        /// <remarks>
        /// Add multiple file attachments to a Job.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="attachment"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="alias"> (optional)</param>
        /// <param name="folder"> (optional)</param>
        /// <param name="stepId"> (optional)</param>
        /// <returns>JobAttachmentResult</returns>
        JobAttachmentResult AddAttachments(string jobId, string orgId, string itemId, Stream attachment, string token = null, string alias = null, string folder = null, string stepId = null);

        /// <remarks>
        /// Add multiple file attachments to a Job.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="attachment"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="alias"> (optional)</param>
        /// <param name="folder"> (optional)</param>
        /// <param name="stepId"> (optional)</param>
        /// <returns>ApiResponse of JobAttachmentResult</returns>
        ApiResponse<JobAttachmentResult> AddAttachmentsWithHttpInfo(string jobId, string orgId, string itemId, Stream attachment, string token = null, string alias = null, string folder = null, string stepId = null);
        /// <remarks>
        /// Add attachments that link to files in the content manager or other resources such as links on the web.  The IsContentLink is the descriminator for the Attachment and linked content or the form of a content id or a link to other resources.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobAttachmentLinkedBody"> (optional)</param>
        /// <returns>JobAttachmentLinkedResults</returns>
        JobAttachmentLinkedResults AddAttachmentsLinked(string jobId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobAttachmentLinkedBody esriWorkflowModelsRestJobAttachmentLinkedBody = null);

        /// <remarks>
        /// Add attachments that link to files in the content manager or other resources such as links on the web.  The IsContentLink is the descriminator for the Attachment and linked content or the form of a content id or a link to other resources.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobAttachmentLinkedBody"> (optional)</param>
        /// <returns>ApiResponse of JobAttachmentLinkedResults</returns>
        ApiResponse<JobAttachmentLinkedResults> AddAttachmentsLinkedWithHttpInfo(string jobId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobAttachmentLinkedBody esriWorkflowModelsRestJobAttachmentLinkedBody = null);
        /// <remarks>
        /// Add a comment to a Job. The comment will appear with the History records in the Game Plan section of the Job details.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="jobComment"> (optional)</param>
        /// <returns>AddJobCommentResponse</returns>
        AddJobCommentResponse AddJobComment(string jobId, string orgId, string itemId, string token = null, JobComment jobComment = null);

        /// <remarks>
        /// Add a comment to a Job. The comment will appear with the History records in the Game Plan section of the Job details.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="jobComment"> (optional)</param>
        /// <returns>ApiResponse of AddJobCommentResponse</returns>
        ApiResponse<AddJobCommentResponse> AddJobCommentWithHttpInfo(string jobId, string orgId, string itemId, string token = null, JobComment jobComment = null);
        /// <remarks>
        /// Assigns a job step to a user or group of users.  The user id or group Ids must be explicitly set. To do this - set (makeId=true | false) can be used to indicate that the id is a group id or a user id. To assign a job to a group - pass in a list of groupIds and set makeUsers to true. To assign a job to a user - pass in a list of userIds and set the makeUsers to false.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="stepId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestAssignmentBody"> (optional)</param>
        /// <returns>Success</returns>
        Success AssignStep(string jobId, string stepId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestAssignmentBody esriWorkflowModelsRestAssignmentBody = null);

        /// <remarks>
        /// Assigns a job step to a user or group of users.  The user id or group Ids must be explicitly set. To do this - set (makeId=true | false) can be used to indicate that the id is a group id or a user id. To assign a job to a group - pass in a list of groupIds and set makeUsers to true. To assign a job to a user - pass in a list of userIds and set the makeUsers to false.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="stepId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestAssignmentBody"> (optional)</param>
        /// <returns>ApiResponse of Success</returns>
        ApiResponse<Success> AssignStepWithHttpInfo(string jobId, string stepId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestAssignmentBody esriWorkflowModelsRestAssignmentBody = null);
        /// <remarks>
        /// Delete an attachment.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="attachmentId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>Success</returns>
        Success DeleteAttachment(string jobId, string attachmentId, string orgId, string itemId, string token = null);

        /// <remarks>
        /// Delete an attachment.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="attachmentId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>ApiResponse of Success</returns>
        ApiResponse<Success> DeleteAttachmentWithHttpInfo(string jobId, string attachmentId, string orgId, string itemId, string token = null);
        /// <remarks>
        /// Download an attachment {attachmentid}/data endpoint.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="attachmentId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>System.IO.Stream</returns>
        System.IO.Stream GetAttachment(string jobId, string attachmentId, string orgId, string itemId, string token = null);

        /// <remarks>
        /// Download an attachment {attachmentid}/data endpoint.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="attachmentId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>ApiResponse of System.IO.Stream</returns>
        ApiResponse<System.IO.Stream> GetAttachmentWithHttpInfo(string jobId, string attachmentId, string orgId, string itemId, string token = null);
        /// <remarks>
        /// Query a Job's attachments for a list of all attachments to the Job. An optional query parameter will allow the return of attachments which are linked resources (e.g., photos in a folder).  The default value returns all attachments.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>JobAttachmentDescriptions</returns>
        JobAttachmentDescriptions GetAttachments(string jobId, string orgId, string itemId, string token = null);

        /// <remarks>
        /// Query a Job's attachments for a list of all attachments to the Job. An optional query parameter will allow the return of attachments which are linked resources (e.g., photos in a folder).  The default value returns all attachments.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>ApiResponse of JobAttachmentDescriptions</returns>
        ApiResponse<JobAttachmentDescriptions> GetAttachmentsWithHttpInfo(string jobId, string orgId, string itemId, string token = null);
        /// <remarks>
        /// Query Job for details such as JobType, JobStatus, Priority, Properties, Attachments, JobComments, etc. If a Job Location is defined, it will also be returned.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="extProps"> (optional, default to false)</param>
        /// <param name="holds"> (optional, default to false)</param>
        /// <param name="token"> (optional)</param>
        /// <returns>EsriWorkflowModelsRestJob</returns>
        EsriWorkflowModelsRestJob GetJob(string jobId, string orgId, string itemId, bool? extProps = null, bool? holds = null, string token = null);

        /// <remarks>
        /// Query Job for details such as JobType, JobStatus, Priority, Properties, Attachments, JobComments, etc. If a Job Location is defined, it will also be returned.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="extProps"> (optional, default to false)</param>
        /// <param name="holds"> (optional, default to false)</param>
        /// <param name="token"> (optional)</param>
        /// <returns>ApiResponse of EsriWorkflowModelsRestJob</returns>
        ApiResponse<EsriWorkflowModelsRestJob> GetJobWithHttpInfo(string jobId, string orgId, string itemId, bool? extProps = null, bool? holds = null, string token = null);
        /// <remarks>
        /// Query Job for Job Comments.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>JobComments</returns>
        JobComments GetJobComments(string jobId, string orgId, string itemId, string token = null);

        /// <remarks>
        /// Query Job for Job Comments.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>ApiResponse of JobComments</returns>
        ApiResponse<JobComments> GetJobCommentsWithHttpInfo(string jobId, string orgId, string itemId, string token = null);
        /// <remarks>
        /// Get the Job diagram.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>EsriWorkflowModelsRestDiagramDiagram</returns>
        EsriWorkflowModelsRestDiagramDiagram GetJobDiagram(string jobId, string orgId, string itemId, string token = null);

        /// <remarks>
        /// Get the Job diagram.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>ApiResponse of EsriWorkflowModelsRestDiagramDiagram</returns>
        ApiResponse<EsriWorkflowModelsRestDiagramDiagram> GetJobDiagramWithHttpInfo(string jobId, string orgId, string itemId, string token = null);
        /// <remarks>
        /// Query a Job's History log.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>JobHistoryRecords</returns>
        JobHistoryRecords GetJobHistory(string jobId, string orgId, string itemId, string token = null);

        /// <remarks>
        /// Query a Job's History log.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>ApiResponse of JobHistoryRecords</returns>
        ApiResponse<JobHistoryRecords> GetJobHistoryWithHttpInfo(string jobId, string orgId, string itemId, string token = null);
        /// <remarks>
        /// Gets the current Job location.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>EsriWorkflowModelsRestLocation</returns>
        EsriWorkflowModelsRestLocation GetJobLocation(string jobId, string orgId, string itemId, string token = null);

        /// <remarks>
        /// Gets the current Job location.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>ApiResponse of EsriWorkflowModelsRestLocation</returns>
        ApiResponse<EsriWorkflowModelsRestLocation> GetJobLocationWithHttpInfo(string jobId, string orgId, string itemId, string token = null);
        /// <remarks>
        /// Invokes job action (Play, Pause, Resume, Stop).
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobActionBody"> (optional)</param>
        /// <returns>EsriWorkflowModelsRestJobActionResponse</returns>
        EsriWorkflowModelsRestJobActionResponse JobAction(string jobId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobActionBody esriWorkflowModelsRestJobActionBody = null);

        /// <remarks>
        /// Invokes job action (Play, Pause, Resume, Stop).
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobActionBody"> (optional)</param>
        /// <returns>ApiResponse of EsriWorkflowModelsRestJobActionResponse</returns>
        ApiResponse<EsriWorkflowModelsRestJobActionResponse> JobActionWithHttpInfo(string jobId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobActionBody esriWorkflowModelsRestJobActionBody = null);
        /// <remarks>
        /// Queries job statistics.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobStatisticsQuery"> (optional)</param>
        /// <returns>EsriWorkflowModelsRestJobStatistics</returns>
        EsriWorkflowModelsRestJobStatistics JobStatistics(string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobStatisticsQuery esriWorkflowModelsRestJobStatisticsQuery = null);

        /// <remarks>
        /// Queries job statistics.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobStatisticsQuery"> (optional)</param>
        /// <returns>ApiResponse of EsriWorkflowModelsRestJobStatistics</returns>
        ApiResponse<EsriWorkflowModelsRestJobStatistics> JobStatisticsWithHttpInfo(string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobStatisticsQuery esriWorkflowModelsRestJobStatisticsQuery = null);
        /// <remarks>
        /// Administratively associate or remove apps and folder mappings for multiple jobs. All of the jobs must already be initiated.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobManageBody"> (optional)</param>
        /// <returns>Success</returns>
        Success ManageJobs(string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobManageBody esriWorkflowModelsRestJobManageBody = null);

        /// <remarks>
        /// Administratively associate or remove apps and folder mappings for multiple jobs. All of the jobs must already be initiated.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobManageBody"> (optional)</param>
        /// <returns>ApiResponse of Success</returns>
        ApiResponse<Success> ManageJobsWithHttpInfo(string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobManageBody esriWorkflowModelsRestJobManageBody = null);
        /// <remarks>
        /// Queries for jobs using parameters. All parameters are optional.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobQuery"> (optional)</param>
        /// <returns>EsriWorkflowModelsRestJobQueryResult</returns>
        EsriWorkflowModelsRestJobQueryResult SearchJobs(string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobQuery esriWorkflowModelsRestJobQuery = null);

        /// <remarks>
        /// Queries for jobs using parameters. All parameters are optional.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobQuery"> (optional)</param>
        /// <returns>ApiResponse of EsriWorkflowModelsRestJobQueryResult</returns>
        ApiResponse<EsriWorkflowModelsRestJobQueryResult> SearchJobsWithHttpInfo(string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobQuery esriWorkflowModelsRestJobQuery = null);
        /// <remarks>
        /// Sets a Job Location.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestLocationBody"> (optional)</param>
        /// <returns>Success</returns>
        Success SetJobLocation(string jobId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestLocationBody esriWorkflowModelsRestLocationBody = null);

        /// <remarks>
        /// Sets a Job Location.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestLocationBody"> (optional)</param>
        /// <returns>ApiResponse of Success</returns>
        ApiResponse<Success> SetJobLocationWithHttpInfo(string jobId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestLocationBody esriWorkflowModelsRestLocationBody = null);
        /// <remarks>
        /// Update the metadata for an attachment - alias and folder values.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="attachmentId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="alias"> (optional)</param>
        /// <param name="folder"> (optional)</param>
        /// <returns>Success</returns>
        Success UpdateAttachments(string jobId, string attachmentId, string orgId, string itemId, string token = null, string alias = null, string folder = null);

        /// <remarks>
        /// Update the metadata for an attachment - alias and folder values.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="attachmentId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="alias"> (optional)</param>
        /// <param name="folder"> (optional)</param>
        /// <returns>ApiResponse of Success</returns>
        ApiResponse<Success> UpdateAttachmentsWithHttpInfo(string jobId, string attachmentId, string orgId, string itemId, string token = null, string alias = null, string folder = null);
        /// <remarks>
        /// Update job  priority, due date, summary, and job properties.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="jobOverrides"> (optional)</param>
        /// <returns>EsriWorkflowModelsRestSuccessResponse</returns>
        EsriWorkflowModelsRestSuccessResponse UpdateJob(string jobId, string orgId, string itemId, string token = null, JobOverrides jobOverrides = null);

        /// <remarks>
        /// Update job  priority, due date, summary, and job properties.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="jobOverrides"> (optional)</param>
        /// <returns>ApiResponse of EsriWorkflowModelsRestSuccessResponse</returns>
        ApiResponse<EsriWorkflowModelsRestSuccessResponse> UpdateJobWithHttpInfo(string jobId, string orgId, string itemId, string token = null, JobOverrides jobOverrides = null);
        #endregion Synchronous Operations
        #region Asynchronous Operations
        /// <remarks>
        /// Add multiple file attachments to a Job.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="attachment"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="alias"> (optional)</param>
        /// <param name="folder"> (optional)</param>
        /// <param name="stepId"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of JobAttachmentResult</returns>
        System.Threading.Tasks.Task<JobAttachmentResult> AddAttachmentsAsync(string jobId, string orgId, string itemId, System.IO.Stream attachment, string token = null, string alias = null, string folder = null, string stepId = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <remarks>
        /// Add multiple file attachments to a Job.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="attachment"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="alias"> (optional)</param>
        /// <param name="folder"> (optional)</param>
        /// <param name="stepId"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (JobAttachmentResult)</returns>
        System.Threading.Tasks.Task<ApiResponse<JobAttachmentResult>> AddAttachmentsWithHttpInfoAsync(string jobId, string orgId, string itemId, System.IO.Stream attachment, string token = null, string alias = null, string folder = null, string stepId = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <remarks>
        /// Add attachments that link to files in the content manager or other resources such as links on the web.  The IsContentLink is the descriminator for the Attachment and linked content or the form of a content id or a link to other resources.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobAttachmentLinkedBody"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of JobAttachmentLinkedResults</returns>
        System.Threading.Tasks.Task<JobAttachmentLinkedResults> AddAttachmentsLinkedAsync(string jobId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobAttachmentLinkedBody esriWorkflowModelsRestJobAttachmentLinkedBody = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <remarks>
        /// Add attachments that link to files in the content manager or other resources such as links on the web.  The IsContentLink is the descriminator for the Attachment and linked content or the form of a content id or a link to other resources.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobAttachmentLinkedBody"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (JobAttachmentLinkedResults)</returns>
        System.Threading.Tasks.Task<ApiResponse<JobAttachmentLinkedResults>> AddAttachmentsLinkedWithHttpInfoAsync(string jobId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobAttachmentLinkedBody esriWorkflowModelsRestJobAttachmentLinkedBody = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <remarks>
        /// Add a comment to a Job. The comment will appear with the History records in the Game Plan section of the Job details.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="jobComment"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of AddJobCommentResponse</returns>
        System.Threading.Tasks.Task<AddJobCommentResponse> AddJobCommentAsync(string jobId, string orgId, string itemId, string token = null, JobComment jobComment = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <remarks>
        /// Add a comment to a Job. The comment will appear with the History records in the Game Plan section of the Job details.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="jobComment"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (AddJobCommentResponse)</returns>
        System.Threading.Tasks.Task<ApiResponse<AddJobCommentResponse>> AddJobCommentWithHttpInfoAsync(string jobId, string orgId, string itemId, string token = null, JobComment jobComment = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <remarks>
        /// Assigns a job step to a user or group of users.  The user id or group Ids must be explicitly set. To do this - set (makeId=true | false) can be used to indicate that the id is a group id or a user id. To assign a job to a group - pass in a list of groupIds and set makeUsers to true. To assign a job to a user - pass in a list of userIds and set the makeUsers to false.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="stepId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestAssignmentBody"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of Success</returns>
        System.Threading.Tasks.Task<Success> AssignStepAsync(string jobId, string stepId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestAssignmentBody esriWorkflowModelsRestAssignmentBody = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <remarks>
        /// Assigns a job step to a user or group of users.  The user id or group Ids must be explicitly set. To do this - set (makeId=true | false) can be used to indicate that the id is a group id or a user id. To assign a job to a group - pass in a list of groupIds and set makeUsers to true. To assign a job to a user - pass in a list of userIds and set the makeUsers to false.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="stepId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestAssignmentBody"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (Success)</returns>
        System.Threading.Tasks.Task<ApiResponse<Success>> AssignStepWithHttpInfoAsync(string jobId, string stepId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestAssignmentBody esriWorkflowModelsRestAssignmentBody = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <remarks>
        /// Delete an attachment.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="attachmentId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of Success</returns>
        System.Threading.Tasks.Task<Success> DeleteAttachmentAsync(string jobId, string attachmentId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <remarks>
        /// Delete an attachment.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="attachmentId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (Success)</returns>
        System.Threading.Tasks.Task<ApiResponse<Success>> DeleteAttachmentWithHttpInfoAsync(string jobId, string attachmentId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <remarks>
        /// Download an attachment {attachmentid}/data endpoint.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="attachmentId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of System.IO.Stream</returns>
        System.Threading.Tasks.Task<System.IO.Stream> GetAttachmentAsync(string jobId, string attachmentId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <remarks>
        /// Download an attachment {attachmentid}/data endpoint.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="attachmentId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (System.IO.Stream)</returns>
        System.Threading.Tasks.Task<ApiResponse<System.IO.Stream>> GetAttachmentWithHttpInfoAsync(string jobId, string attachmentId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <remarks>
        /// Query a Job's attachments for a list of all attachments to the Job. An optional query parameter will allow the return of attachments which are linked resources (e.g., photos in a folder).  The default value returns all attachments.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of JobAttachmentDescriptions</returns>
        System.Threading.Tasks.Task<JobAttachmentDescriptions> GetAttachmentsAsync(string jobId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <remarks>
        /// Query a Job's attachments for a list of all attachments to the Job. An optional query parameter will allow the return of attachments which are linked resources (e.g., photos in a folder).  The default value returns all attachments.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (JobAttachmentDescriptions)</returns>
        System.Threading.Tasks.Task<ApiResponse<JobAttachmentDescriptions>> GetAttachmentsWithHttpInfoAsync(string jobId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <remarks>
        /// Query Job for details such as JobType, JobStatus, Priority, Properties, Attachments, JobComments, etc. If a Job Location is defined, it will also be returned.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="extProps"> (optional, default to false)</param>
        /// <param name="holds"> (optional, default to false)</param>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of EsriWorkflowModelsRestJob</returns>
        System.Threading.Tasks.Task<EsriWorkflowModelsRestJob> GetJobAsync(string jobId, string orgId, string itemId, bool? extProps = null, bool? holds = null, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <remarks>
        /// Query Job for details such as JobType, JobStatus, Priority, Properties, Attachments, JobComments, etc. If a Job Location is defined, it will also be returned.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="extProps"> (optional, default to false)</param>
        /// <param name="holds"> (optional, default to false)</param>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (EsriWorkflowModelsRestJob)</returns>
        System.Threading.Tasks.Task<ApiResponse<EsriWorkflowModelsRestJob>> GetJobWithHttpInfoAsync(string jobId, string orgId, string itemId, bool? extProps = null, bool? holds = null, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <remarks>
        /// Query Job for Job Comments.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of JobComments</returns>
        System.Threading.Tasks.Task<JobComments> GetJobCommentsAsync(string jobId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <remarks>
        /// Query Job for Job Comments.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (JobComments)</returns>
        System.Threading.Tasks.Task<ApiResponse<JobComments>> GetJobCommentsWithHttpInfoAsync(string jobId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <remarks>
        /// Get the Job diagram.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of EsriWorkflowModelsRestDiagramDiagram</returns>
        System.Threading.Tasks.Task<EsriWorkflowModelsRestDiagramDiagram> GetJobDiagramAsync(string jobId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <remarks>
        /// Get the Job diagram.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (EsriWorkflowModelsRestDiagramDiagram)</returns>
        System.Threading.Tasks.Task<ApiResponse<EsriWorkflowModelsRestDiagramDiagram>> GetJobDiagramWithHttpInfoAsync(string jobId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <remarks>
        /// Query a Job's History log.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of JobHistoryRecords</returns>
        System.Threading.Tasks.Task<JobHistoryRecords> GetJobHistoryAsync(string jobId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <remarks>
        /// Query a Job's History log.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (JobHistoryRecords)</returns>
        System.Threading.Tasks.Task<ApiResponse<JobHistoryRecords>> GetJobHistoryWithHttpInfoAsync(string jobId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <remarks>
        /// Gets the current Job location.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of EsriWorkflowModelsRestLocation</returns>
        System.Threading.Tasks.Task<EsriWorkflowModelsRestLocation> GetJobLocationAsync(string jobId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <remarks>
        /// Gets the current Job location.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (EsriWorkflowModelsRestLocation)</returns>
        System.Threading.Tasks.Task<ApiResponse<EsriWorkflowModelsRestLocation>> GetJobLocationWithHttpInfoAsync(string jobId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <remarks>
        /// Invokes job action (Play, Pause, Resume, Stop).
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobActionBody"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of EsriWorkflowModelsRestJobActionResponse</returns>
        System.Threading.Tasks.Task<EsriWorkflowModelsRestJobActionResponse> JobActionAsync(string jobId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobActionBody esriWorkflowModelsRestJobActionBody = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <remarks>
        /// Invokes job action (Play, Pause, Resume, Stop).
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobActionBody"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (EsriWorkflowModelsRestJobActionResponse)</returns>
        System.Threading.Tasks.Task<ApiResponse<EsriWorkflowModelsRestJobActionResponse>> JobActionWithHttpInfoAsync(string jobId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobActionBody esriWorkflowModelsRestJobActionBody = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <remarks>
        /// Queries job statistics.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobStatisticsQuery"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of EsriWorkflowModelsRestJobStatistics</returns>
        System.Threading.Tasks.Task<EsriWorkflowModelsRestJobStatistics> JobStatisticsAsync(string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobStatisticsQuery esriWorkflowModelsRestJobStatisticsQuery = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <remarks>
        /// Queries job statistics.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobStatisticsQuery"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (EsriWorkflowModelsRestJobStatistics)</returns>
        System.Threading.Tasks.Task<ApiResponse<EsriWorkflowModelsRestJobStatistics>> JobStatisticsWithHttpInfoAsync(string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobStatisticsQuery esriWorkflowModelsRestJobStatisticsQuery = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <remarks>
        /// Administratively associate or remove apps and folder mappings for multiple jobs. All of the jobs must already be initiated.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobManageBody"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of Success</returns>
        System.Threading.Tasks.Task<Success> ManageJobsAsync(string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobManageBody esriWorkflowModelsRestJobManageBody = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <remarks>
        /// Administratively associate or remove apps and folder mappings for multiple jobs. All of the jobs must already be initiated.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobManageBody"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (Success)</returns>
        System.Threading.Tasks.Task<ApiResponse<Success>> ManageJobsWithHttpInfoAsync(string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobManageBody esriWorkflowModelsRestJobManageBody = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <remarks>
        /// Queries for jobs using parameters. All parameters are optional.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobQuery"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of EsriWorkflowModelsRestJobQueryResult</returns>
        System.Threading.Tasks.Task<EsriWorkflowModelsRestJobQueryResult> SearchJobsAsync(string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobQuery esriWorkflowModelsRestJobQuery = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <remarks>
        /// Queries for jobs using parameters. All parameters are optional.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobQuery"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (EsriWorkflowModelsRestJobQueryResult)</returns>
        System.Threading.Tasks.Task<ApiResponse<EsriWorkflowModelsRestJobQueryResult>> SearchJobsWithHttpInfoAsync(string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobQuery esriWorkflowModelsRestJobQuery = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <remarks>
        /// Sets a Job Location.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestLocationBody"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of Success</returns>
        System.Threading.Tasks.Task<Success> SetJobLocationAsync(string jobId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestLocationBody esriWorkflowModelsRestLocationBody = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <remarks>
        /// Sets a Job Location.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestLocationBody"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (Success)</returns>
        System.Threading.Tasks.Task<ApiResponse<Success>> SetJobLocationWithHttpInfoAsync(string jobId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestLocationBody esriWorkflowModelsRestLocationBody = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <remarks>
        /// Update the metadata for an attachment - alias and folder values.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="attachmentId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="alias"> (optional)</param>
        /// <param name="folder"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of Success</returns>
        System.Threading.Tasks.Task<Success> UpdateAttachmentsAsync(string jobId, string attachmentId, string orgId, string itemId, string token = null, string alias = null, string folder = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <remarks>
        /// Update the metadata for an attachment - alias and folder values.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="attachmentId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="alias"> (optional)</param>
        /// <param name="folder"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (Success)</returns>
        System.Threading.Tasks.Task<ApiResponse<Success>> UpdateAttachmentsWithHttpInfoAsync(string jobId, string attachmentId, string orgId, string itemId, string token = null, string alias = null, string folder = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        /// <remarks>
        /// Update job  priority, due date, summary, and job properties.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="jobOverrides"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of EsriWorkflowModelsRestSuccessResponse</returns>
        System.Threading.Tasks.Task<EsriWorkflowModelsRestSuccessResponse> UpdateJobAsync(string jobId, string orgId, string itemId, string token = null, JobOverrides jobOverrides = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));

        /// <remarks>
        /// Update job  priority, due date, summary, and job properties.
        /// </remarks>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="jobOverrides"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (EsriWorkflowModelsRestSuccessResponse)</returns>
        System.Threading.Tasks.Task<ApiResponse<EsriWorkflowModelsRestSuccessResponse>> UpdateJobWithHttpInfoAsync(string jobId, string orgId, string itemId, string token = null, JobOverrides jobOverrides = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken));
        #endregion Asynchronous Operations
    }
}
