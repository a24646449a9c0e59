using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http.Headers;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Workflow.Client;
using ArcGIS.Desktop.Internal.Workflow.Client.Exceptions;
using ArcGIS.Desktop.Internal.Workflow.Client.Properties;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps;
using ArcGIS.Desktop.Internal.Workflow.Client.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Swagger.Api;
using ArcGIS.Desktop.Workflow.Client.Swagger.Client;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
// The generated client's names of the job's location and diagram bodies.
using EsriWorkflowModelsRestJobLocation = ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestLocation;
using EsriWorkflowModelsRestJobDiagram = ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestDiagramDiagram;
// ... and of the comment and attachment answers.
using EsriWorkflowModelsRestJobCommentAddSuccessful = ArcGIS.Desktop.Workflow.Client.Swagger.Model.AddJobCommentResponse;
using EsriWorkflowModelsRestJobCommentsResult = ArcGIS.Desktop.Workflow.Client.Swagger.Model.JobComments;
using EsriWorkflowModelsRestJobAttachments = ArcGIS.Desktop.Workflow.Client.Swagger.Model.JobAttachmentDescriptions;
using EsriWorkflowModelsRestJobAttachmentLinkedSuccessReport = ArcGIS.Desktop.Workflow.Client.Swagger.Model.JobAttachmentLinkedResults;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    /// <summary>
    /// Client side of the job REST calls. Every public request first runs the thread check, then
    /// requires a live connection, then calls the generated API with the org id, item id and a
    /// fresh token.
    /// </summary>
    internal class JobsManager : WorkflowManager, IJobsManagerInternal, IJobsManager
    {
        internal JobsManager(IWorkflowClientModule workflowModule)
            : base(workflowModule)
        {
        }

        /// <summary>
        /// Created on first read of ProjectHelper. A helper assigned earlier is used instead, and
        /// assigning null makes the next read create a default one again.
        /// </summary>
        private IProjectHelper projectHelper = null;
        internal IProjectHelper ProjectHelper
        {
            get
            {
                if (projectHelper == null)
                {
                    projectHelper = new ProjectHelper();
                }

                return projectHelper;
            }
            set
            {
                projectHelper = value;
            }
        }

        /// <summary>
        /// The token is requested from PortalHelper on every call and is never kept here.
        /// </summary>
        private string getToken()
        {
            return WorkflowModuleInstance.PortalHelper.GetToken();
        }

        /// <summary>
        /// Calculate job statistics using a query, and return results grouped by Job Template and/or requested Job Attributes.
        /// </summary>
        /// <param name="query"><see cref="JobStatisticsQuery"/></param>
        /// <returns><see cref="JobStatistics"/> The search results contain summary statistics objects aggregated and sorted by Job Template and/or requested attributes.</returns>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotConnectedException">Thrown when not connected to a portal</exception>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when the portal request fails</exception>
        public JobStatistics CalculateJobStatistics(JobStatisticsQuery query)
        {
            // Each request starts with the thread check, because the API calls below are
            // synchronous network calls.
            ThreadUtilities.EnsureBackgroundThread();

            // Both a live connection and an API factory are required. If either is missing,
            // NotConnectedException is thrown before any request is built.
            if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.SwaggerApiFactory == null)
            {
                throw new NotConnectedException();
            }

            // query is read for Q and Search before any request is made, so it must not be null.
            return SearchTranslators.ToJobStatistics(WorkflowModuleInstance.SwaggerApiFactory.GetApi<IJobsApi>(u => new JobsApi(u)).JobStatistics(WorkflowModuleInstance.PortalHelper.OrgId, WorkflowModuleInstance.ItemIdInternal, getToken(), new EsriWorkflowModelsRestJobStatisticsQuery(query.Q, query.Search)));
        }

        #region Jobs

        /// <summary>
        /// This method retrieves an instance of the JobLocation class, that exposes the simple values of JobId (string), Location (Dictionary(int, Coordinate)), and LastUpdateDate (DateTime)
        /// </summary>
        /// <param name="jobId">The job id to query the job name for.</param>
        /// <returns>An instance of JobLocation with simple values</returns>
        /// <exception cref="NotConnectedException">Thrown when not connected to a portal</exception>
        /// <exception cref="ApiException">Thrown when the portal request fails</exception>
        public JobLocation GetJobLocation(string jobId)
        {
            ThreadUtilities.EnsureBackgroundThread();

            if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.SwaggerApiFactory == null)
            {
                throw new NotConnectedException();
            }

            EsriWorkflowModelsRestJobLocation swaggerJobLocation = WorkflowModuleInstance.SwaggerApiFactory.GetApi<IJobsApi>(u => new JobsApi(u)).GetJobLocation(jobId, WorkflowModuleInstance.PortalHelper.OrgId, WorkflowModuleInstance.ItemIdInternal, getToken());

            return LocationTranslators.ToJobLocation(swaggerJobLocation);
        }

        ///<summary>
        ///This method retrieves an instance of the Job class that exposes its StartTime, EndTime and Priority (simple values) as well as the following complex properties similar to Status and CurrentStep which expose a name, id and possibly other properties specific to that property:
        ///TemplateProperties, Steps as type JobStep , Creator, LastUpdatedBy, Parent, Status, and CurrentStep as type JobStepBase.
        ///Calling GetJob(jobId) will not return ExternalProperties. To view external properties, call GetJob(jobId, true).
        ///Calling GetJob(jobId) will not return Holds. To view on-hold properties, call GetJob(jobId, false, true).
        ///Calling GetJob(jobId) will only return job template properties names and ids and not values. To view job template property values call GetJob(jobId, true).
        ///</summary>
        ///<param name="jobId">The job id to query the job for.</param>
        ///<param name="extProps">Returns the job external properties. Defaults to false.</param>
        ///<param name="holds">Returns the holds that are applied to the job. Defaults to false.</param>
        ///<returns>An instance of Job with messages assigned.</returns>
        ///
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotConnectedException">Thrown when not connected to a portal</exception>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotFoundException">Thrown when thejob could not be found</exception>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.WorkflowManagerServerException">Thrown when the portal request fails</exception>
        public Job GetJob(string jobId, bool extProps = false, bool holds = false)
        {
            ThreadUtilities.EnsureBackgroundThread();

            if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.SwaggerApiFactory == null)
            {
                throw new NotConnectedException();
            }

            // extProps and holds are passed through unchanged. With both false, the job comes back
            // without external properties or holds.
            EsriWorkflowModelsRestJob swaggerJob = WorkflowModuleInstance.SwaggerApiFactory.GetApi<IJobsApi>(u => new JobsApi(u)).GetJob(jobId, WorkflowModuleInstance.PortalHelper.OrgId, WorkflowModuleInstance.ItemIdInternal, extProps, holds, getToken());

            return JobTranslators.ToJob(swaggerJob);
        }

        /// <summary>
        /// This method retrieves the Job Id associated with the active map view in ArcGIS Pro.
        /// The active map view is the last map view that has the focus in ArcGIS Pro.
        /// if the active map view is opened but not lock, null is returned.  If there is no
        /// active map view, null is returned.
        /// To return the Job Id for the specific map, call GetJobId(mapUri).
        /// </summary>
        /// <returns>The Job Id of the active map view or null if there is no active map view or if the active map is not locked.</returns>
        public string GetJobId()
        {
            ThreadUtilities.EnsureBackgroundThread();

            // The map view comes from ProjectHelper, so a helper assigned through the property
            // changes which view is used.
            MapViewInternal mapView = ProjectHelper.GetActiveMapView();

            // With no active map view there is no map to look up, so null is returned without
            // touching the map locker.
            if (mapView == null)
                return null;

            return GetJobId(mapView.MapURI);
        }

        /// <summary>
        /// This method retrieves the Job Id associated with the map, specified by a map uri.
        /// To find a map uri, use the ProjectHelper.GetActiveMapUri() method if you know the map is the active map,
        /// or you can call ProjectManager.GetMaps to get a list of the map view's in the project from
        /// which you can get the MapUri from.
        /// </summary>
        /// <returns>The Job Id of the specified map or an exception is thrown 
        /// if the map is not locked.</returns>
        public string GetJobId(string mapUri)
        {
            ThreadUtilities.EnsureBackgroundThread();

            // Whitespace is rejected as well as null, both with ArgumentNullException.
            if (string.IsNullOrWhiteSpace(mapUri))
                throw new ArgumentNullException("mapUri");

            // A map with no lock descriptor yields null, not an exception.
            return WorkflowModuleInstance.MapLocker.GetMapLockDescriptor(mapUri)?.JobId;
        }

        /// <summary>
        /// This method retrieves an instance of the Job class that exposes the parent job's job name which could then be evaluated by
        /// the Job class returned by the GetJob method.
        /// </summary>
        /// <param name="jobId">The job id to query the job name for.</param>
        /// <returns>The job name of the parent job or null if the job has no parent job, which is a job that generates jobs like a job schedule</returns>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotConnectedException">Thrown when not connected to a portal</exception>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotFoundException">Thrown when thejob could not be found</exception>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.WorkflowManagerServerException">Thrown when the portal request fails</exception>
        public string GetParentJobName(string jobId)
        {
            ThreadUtilities.EnsureBackgroundThread();

            if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.SwaggerApiFactory == null)
            {
                throw new NotConnectedException();
            }

            EsriWorkflowModelsRestJob swaggerJob = WorkflowModuleInstance.SwaggerApiFactory.GetApi<IJobsApi>(u => new JobsApi(u)).GetJob(jobId, WorkflowModuleInstance.PortalHelper.OrgId, WorkflowModuleInstance.ItemIdInternal, false, false, getToken());

            return swaggerJob.JobName;
        }

        /// <summary>
        /// This method retrieves an instance of the JobDiagram class that exposes an event based diagram.  The diagram can be processed in a canvas control.  The diagram generally does not change can cached
        /// </summary>
        /// <param name="jobId">The job id to query the job messages for.</param>
        /// <returns>An instance of JobDiagram with diagram object assigned.</returns>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotConnectedException">Thrown when not connected to a portal</exception>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotFoundException">Thrown when thejob could not be found</exception>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.WorkflowManagerServerException">Thrown when the portal request fails</exception>
        public JobDiagram GetJobDiagram(string jobId)
        {
            ThreadUtilities.EnsureBackgroundThread();

            // This check tests SwaggerApiFactory, which the call below uses.
            if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.SwaggerApiFactory == null)
            {
                throw new NotConnectedException();
            }

            EsriWorkflowModelsRestJobDiagram swaggerJobDiagram = WorkflowModuleInstance.SwaggerApiFactory.GetApi<IJobsApi>(u => new JobsApi(u)).GetJobDiagram(jobId, WorkflowModuleInstance.PortalHelper.OrgId, WorkflowModuleInstance.ItemIdInternal, getToken());

            return DiagramTranslators.ToJobDiagram(swaggerJobDiagram);
        }

        #endregion

        #region Comments

        /// <summary>
        /// This method adds a comment to a job.
        /// </summary>
        /// <param name="jobId">The job id to add the comment to.</param>
        /// <param name="comment">The comment to add.</param>
        /// <returns>The unique comment id of the comment that was added to the job</returns>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotConnectedException">Thrown when not connected to a portal</exception>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotFoundException">Thrown when thejob or step could not be found</exception>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.WorkflowManagerServerException">Thrown when the portal request fails</exception>
        public string AddJobComment(string jobId, string comment)
        {
            ThreadUtilities.EnsureBackgroundThread();

            if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.SwaggerApiFactory == null)
            {
                throw new NotConnectedException();
            }

            EsriWorkflowModelsRestJobCommentAddSuccessful swaggerCommentAddSuccess = WorkflowModuleInstance.SwaggerApiFactory.GetApi<IJobsApi>(u => new JobsApi(u)).AddJobComment(jobId, WorkflowModuleInstance.PortalHelper.OrgId, WorkflowModuleInstance.ItemIdInternal, getToken(), new Swagger.Model.JobComment(comment));

            return swaggerCommentAddSuccess.CommentId;
        }

        /// <summary>
        /// This method gets the comments for the specified job id.
        /// </summary>
        /// <param name="jobId">The job id to get the comments from.</param>
        /// <returns>A list of comments for the job</returns>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotConnectedException">Thrown when not connected to a portal</exception>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotFoundException">Thrown when thejob or step could not be found</exception>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.WorkflowManagerServerException">Thrown when the portal request fails</exception>
        public List<JobComment> GetJobComments(string jobId)
        {
            ThreadUtilities.EnsureBackgroundThread();

            if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.SwaggerApiFactory == null)
            {
                throw new NotConnectedException();
            }

            EsriWorkflowModelsRestJobCommentsResult swaggerCommentsResult = WorkflowModuleInstance.SwaggerApiFactory.GetApi<IJobsApi>(u => new JobsApi(u)).GetJobComments(jobId, WorkflowModuleInstance.PortalHelper.OrgId, WorkflowModuleInstance.ItemIdInternal, getToken());

            // Select keeps the server's order, so comments come back in the order they were
            // returned.
            List<JobComment> result = (swaggerCommentsResult._JobComments.Select(c => JobTranslators.ToJobComment(c))).ToList();

            // done
            return result;
        }

        #endregion

        #region Attachments

        /// <summary>
        /// This method returns the list of attachments associated with the job.
        /// To view the attachments, convert each attachment to a url that can be viewed
        /// as System.Uri using the Utilities.AttachmentToUrl method.
        /// </summary>
        /// <param name="jobId">The job id to query the attachments for.</param>
        /// <returns>The list of attachments associated with the job.</returns>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotConnectedException">Thrown when not connected to a portal</exception>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotFoundException">Thrown when thejob could not be found</exception>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.WorkflowManagerServerException">Thrown when the portal request fails</exception>
        public List<Attachment> GetJobAttachments(string jobId)
        {
            ThreadUtilities.EnsureBackgroundThread();

            if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.SwaggerApiFactory == null)
            {
                throw new NotConnectedException();
            }

            EsriWorkflowModelsRestJobAttachments swaggerAttachmentsResult = WorkflowModuleInstance.SwaggerApiFactory.GetApi<IJobsApi>(u => new JobsApi(u)).GetAttachments(jobId, WorkflowModuleInstance.PortalHelper.OrgId, WorkflowModuleInstance.ItemIdInternal, getToken());

            // Select keeps the server's order, so attachments come back in the order they were
            // returned.
            List<Attachment> result = (swaggerAttachmentsResult.Attachments.Select(a => JobTranslators.ToAttachment(a))).ToList();

            return result;
        }

        /// <summary>
        /// This method adds an attachment file to the job directory.  Normally a job event should make reference to the attachment but
        /// does not need to, though it should.  Otherwise when the user AddLink a job that has an attachment perhaps but
        /// does not have a link or image tag in the event, there is not UI to open the attached file up
        /// since attachments that have no reference are hidden and flagged for clean up.
        /// </summary>
        /// <param name="jobId">The job id to add the attachment to.</param>
        /// <param name="file">The stream or contents of the file to upload. This value is visible in the console.</param>
        /// <param name="alias">The name of the file visible in the console.</param>
        /// <param name="folder">This is an arbitrary value which used to create a sub folder in the job attachments directory visible in the console.</param>
        /// <param name="stepId">The step these attachments will be applied to.</param>
        /// <returns>The unique identifier of the attachment</returns>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotConnectedException">Thrown when not connected to a portal</exception>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotFoundException">Thrown when thejob could not be found</exception>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.WorkflowManagerServerException">Thrown when the portal request fails</exception>
        public string AddEmbeddedAttachment(string jobId, Stream file, string alias, string folder, string stepId)
        {
            ThreadUtilities.EnsureBackgroundThread();

            if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.SwaggerApiFactory == null)
            {
                throw new NotConnectedException();
            }

            // The API is created outside the try, so only the upload and the parsing of its result
            // are logged as attachment failures.
            IJobsApi api = WorkflowModuleInstance.SwaggerApiFactory.GetApi<IJobsApi>(u => new JobsApi(u));

            try
            {
                JobAttachmentResult swaggerAttachmentResult = api.AddAttachments(jobId, WorkflowModuleInstance.PortalHelper.OrgId, WorkflowModuleInstance.ItemIdInternal, file, getToken(), alias, folder, stepId);

                var attachmentUrl = swaggerAttachmentResult?.Url;
                // The attachment id is the last path segment of the returned URL. For example,
                // ".../jobs/J1/attachments/a7f" gives "a7f". A null result or URL gives -1 here
                // and is rejected below.
                var lastSlash = attachmentUrl?.LastIndexOf('/') ?? -1;

                // The index must exist and must not be the final character. A URL ending in '/'
                // would leave an empty id, so it counts as unexpected.
                if (lastSlash >= 0 && lastSlash < attachmentUrl.Length - 1)
                {
                    return swaggerAttachmentResult.Url.Substring(lastSlash + 1);
                }
                else
                {
                    // This throw is inside the try, so it is logged by the catch below like any
                    // server failure before it reaches the caller.
                    throw new WorkflowManagerServerException("Unexpected result when adding attachments");
                }
            }
            catch (Exception ex)
            {
                Logger.Log(() => string.Concat("Unable to add attachment ", alias, " for job ", jobId, ": ", ex.Message), Logger.Level.Warning, "AddEmbeddedAttachment");
                // A bare throw rethrows the caught exception with its original stack trace, so
                // callers see the real point of failure.
                throw;
            }
        }

        /// <summary>
        /// This method adds an attachment which is externally hosted elsewhere.  Normally a job event should 
        /// make reference to the attachment but does not need to, though it should.  Otherwise when the user
        /// AddLink a job that has an attachment perhaps but does not have a link or image tag in the event, 
        /// there is not UI to open the attached file up since attachments that have no reference are hidden and flagged for clean up.
        /// </summary>
        /// <param name="jobId">The job id to add the attachment to.</param>
        /// <param name="url">The URL of the externally hosted attachment to link to. This URL needs to be accessible and the user permissions need to allow the attachment URL to be viewed.</param>
        /// <param name="alias">The name of the attachment visible in the console.</param>
        /// <param name="folder">This is an arbitrary value which used to create a sub folder in the job attachments directory visible in the console.</param>
        /// <param name="stepId">The step these attachments will be applied to.</param>
        /// <returns>The unique identifier of the linked attachment</returns>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotConnectedException">Thrown when not connected to a portal</exception>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotFoundException">Thrown when thejob could not be found</exception>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.WorkflowManagerServerException">Thrown when the portal request fails</exception>
        public string AddLinkedAttachment(string jobId, string url, string alias, string folder, string stepId)
        {
            ThreadUtilities.EnsureBackgroundThread();

            if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.SwaggerApiFactory == null)
            {
                throw new NotConnectedException();
            }

            IJobsApi api = WorkflowModuleInstance.SwaggerApiFactory.GetApi<IJobsApi>(u => new JobsApi(u));
            EsriWorkflowModelsRestJobAttachmentLinked attachment = new EsriWorkflowModelsRestJobAttachmentLinked(url, alias, folder);
            EsriWorkflowModelsRestJobAttachmentLinkedBody attachmentLinkedBody = new EsriWorkflowModelsRestJobAttachmentLinkedBody(new List<EsriWorkflowModelsRestJobAttachmentLinked>() { attachment }, stepId);
            EsriWorkflowModelsRestJobAttachmentLinkedSuccessReport swaggerAttachmentResult = api.AddAttachmentsLinked(jobId, WorkflowModuleInstance.PortalHelper.OrgId, WorkflowModuleInstance.ItemIdInternal, getToken(), attachmentLinkedBody);

            // The request body carries exactly one linked attachment, so the first entry of the
            // report is that attachment. An empty report throws ArgumentOutOfRangeException.
            return swaggerAttachmentResult.Attachments[0].AttachmentId;
        }

        /// <summary>
        /// This method updates an existing attachment's display_name and/or folder.
        /// </summary>
        /// <param name="jobId">The job id to add the attachment to.</param>
        /// <param name="alias">The name of the file visible in the console.</param>
        /// <param name="folder">This is an arbitrary value which used to create a sub folder in the job attachments directory visible in the console.</param>
        /// <param name="attachmentId">The unique identifier of the attachment.</param>
        /// <returns>True if the operation succeeds, false otherwise.</returns>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotConnectedException">Thrown when not connected to a portal</exception>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotFoundException">Thrown when thejob could not be found</exception>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.WorkflowManagerServerException">Thrown when the portal request fails</exception>
        public bool UpdateAttachment(string jobId, string attachmentId, string alias, string folder)
        {
            ThreadUtilities.EnsureBackgroundThread();

            if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.SwaggerApiFactory == null)
            {
                throw new NotConnectedException();
            }

            IJobsApi api = WorkflowModuleInstance.SwaggerApiFactory.GetApi<IJobsApi>(u => new JobsApi(u));

            // The server's success flag is returned as is. A refused update gives false, while
            // transport or status errors throw.
            var result = api.UpdateAttachments(jobId, attachmentId, WorkflowModuleInstance.PortalHelper.OrgId, WorkflowModuleInstance.ItemIdInternal, getToken(), alias, folder)._Success;

            return result;
        }

        /// <summary>
        /// This method gets an attachment's file name, given 
        /// the job id and attachment id
        /// </summary>
        /// <param name="jobId">The job id the attachment is associated with</param>
        /// <param name="attachmentId">The unique identifier of the attachment</param>
        /// <returns>
        /// The attachment's name or null 
        /// if there is an error obtaining the file name
        /// </returns>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotConnectedException">Thrown when not connected to a portal</exception>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.WorkflowManagerServerException">Thrown when the portal request fails</exception>
        public string GetAttachmentName(string jobId, string attachmentId)
        {
            ThreadUtilities.EnsureBackgroundThread();

            if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.SwaggerApiFactory == null)
            {
                throw new NotConnectedException();
            }

            IJobsApi api = WorkflowModuleInstance.SwaggerApiFactory.GetApi<IJobsApi>(u => new JobsApi(u));
            string result = null;

            // this is how swagger formed the part of the url to where the file is located:
            // $"{orgId}/{itemId}/jobs/{jobId}/attachments/{attachmentId}?token={token}";
            var swaggerConfig = api.Configuration;
            string orgId = WorkflowModuleInstance.PortalHelper.OrgId;
            // The token is part of the query string of this relative path, so a new token is read
            // each time the URL is built.
            string url = $"{orgId}/{WorkflowModuleInstance.ItemIdInternal}/jobs/{jobId}/attachments/{attachmentId}?token={getToken()}";

            ContentDispositionHeaderValue contentDisposition;
            // The file name is read from the Content-Disposition header. A header that fails to
            // parse, or one with no file name, leaves the result null.
            if (ContentDispositionHeaderValue.TryParse(swaggerConfig.ApiClient.RestClient.GetContentDisposition(url), out contentDisposition) && contentDisposition != null && !string.IsNullOrEmpty(contentDisposition.FileName))
            {
                // A quoted header value keeps its quotes in FileName, so they are removed here.
                // For example, "\"plan.pdf\"" becomes plan.pdf.
                result = contentDisposition.FileName.Replace("\"", "");
            }

            return result;
        }

        /// <summary>
        /// This method downloads an embedded attachment to a specified file location.
        /// </summary>
        /// <param name="jobId">The job id the attachment is associated with</param>
        /// <param name="attachmentId">The unique identifier of the attachment</param>
        /// <param name="fileLocation">The file and target location to download the attachment to</param>
        /// <returns>
        /// True if the attachment was downloaded successfully otherwise false.
        /// See logs for more information on why false was returned.
        /// </returns>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotConnectedException">Thrown when not connected to a portal</exception>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.WorkflowManagerServerException">Thrown when the portal request fails</exception>
        public bool DownloadEmbeddedAttachment(string jobId, string attachmentId, string fileLocation)
        {
            ThreadUtilities.EnsureBackgroundThread();

            if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.SwaggerApiFactory == null)
            {
                throw new NotConnectedException();
            }

            IJobsApi api = WorkflowModuleInstance.SwaggerApiFactory.GetApi<IJobsApi>(u => new JobsApi(u));

            // this is how swagger formed the part of the url to where the file is located:
            // $"{orgId}/{itemId}/jobs/{jobId}/attachments/{attachmentId}?token={token}";
            var swaggerConfig = api.Configuration;
            string orgId = WorkflowModuleInstance.PortalHelper.OrgId;
            string url = $"{orgId}/{WorkflowModuleInstance.ItemIdInternal}/jobs/{jobId}/attachments/{attachmentId}?token={getToken()}";

            // The download writes straight to fileLocation. Any failure surfaces as an exception
            // from this call, not as a false return.
            swaggerConfig.ApiClient.RestClient.DownloadAttachmentAsFile(url, fileLocation);

            // True is returned whenever the download call returns without throwing.
            return true;
        }

        /// <summary>
        /// This method removes an attachment from a job.
        /// </summary>
        /// <param name="jobId">The job id to add the attachment to.</param>
        /// <param name="attachmentId">The unique identifier of the attachment.</param>
        /// <returns>True if the operation succeeds, false otherwise.</returns>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotConnectedException">Thrown when not connected to a portal</exception>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotFoundException">Thrown when thejob could not be found</exception>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.WorkflowManagerServerException">Thrown when the portal request fails</exception>
        public bool DeleteAttachment(string jobId, string attachmentId)
        {
            ThreadUtilities.EnsureBackgroundThread();

            if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.SwaggerApiFactory == null)
            {
                throw new NotConnectedException();
            }

            // The server's success flag is returned as is. A refused delete gives false, while
            // transport or status errors throw.
            var result = WorkflowModuleInstance.SwaggerApiFactory.GetApi<IJobsApi>(u => new JobsApi(u)).DeleteAttachment(jobId, attachmentId, WorkflowModuleInstance.PortalHelper.OrgId, WorkflowModuleInstance.ItemIdInternal, getToken())._Success;

            return result;
        }

        #endregion

        #region Managing Job State

        /// <summary>
        /// Create one or more jobs from the specified job template and runs the specified automatic steps.
        /// </summary>
        /// <param name="jobTemplateId">The job template id that the job will be based on.  The job template must be in a published state.</param>
        /// <param name="overrides">Nullable overrides for the create call - <see cref="Swagger.Model.CreateJobOverrides"/> for a full list</param>
        /// <returns>
        /// <see cref="CreateJobResponse"/> where <see cref="CreateJobResponse.JobIds"/> is the Id(s) of the created job(s) and <see cref="CreateJobResponse.AutoExecutedOnStart"/> tells whether the launched jobs are auto-executing.
        /// </returns>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotConnectedException">Thrown when not connected to a portal</exception>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotFoundException">Thrown when the specified job template could not be found</exception>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.WorkflowManagerServerException">Thrown when the portal request fails</exception>
        public CreateJobResponse CreateJobs(string jobTemplateId, Swagger.Model.CreateJobOverrides overrides = null)
        {
            ThreadUtilities.EnsureBackgroundThread();

            if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.SwaggerApiFactory == null)
            {
                throw new NotConnectedException();
            }

            EsriWorkflowModelsRestCreateJobsResponse swaggerResult = WorkflowModuleInstance.SwaggerApiFactory.GetApi<IRoutesApi>(u => new RoutesApi(u)).CreateJobs(jobTemplateId, WorkflowModuleInstance.PortalHelper.OrgId, WorkflowModuleInstance.ItemIdInternal, getToken(), overrides);
            // A missing AutoExecuted flag is reported as false.
            return new CreateJobResponse() { JobIds = swaggerResult.JobIds, AutoExecutedOnStart = swaggerResult.AutoExecuted ?? false };
        }

        /// <summary>
        /// Allows external properties and the job name of an existing job that has been accepted by the Workflow Manager Server to be updated 
        /// and also helps realize a synchronous up and down service integration with an existing map layer outside of ArcGIS Pro and without
        /// the need to write any code.
        /// </summary>
        /// <param name="jobId">The job id to update.</param>
        /// <param name="overrides">A key value pair list of external properties to update and/or the name of the job.</param>
        /// <returns>True if the Job is updated, false otherwise.</returns>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotConnectedException">Thrown when not connected to a portal</exception>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotFoundException">Thrown when thejob could not be found</exception>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.WorkflowManagerServerException">Thrown when the portal request fails</exception>
        /// <remarks>
        /// Bug in documentation for swagger.  The Job name is part of the response:
        ///       {
        ///        "Overrides": [
        ///          {
        ///            "prop1": "val1"
        ///          }
        ///        ],
        ///        "JobName": "Name of the job to override."
        ///      }
        /// </remarks>
        public bool UpdateJob(string jobId, Dictionary<string, object> overrides)
        {
            ThreadUtilities.EnsureBackgroundThread();

            if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.SwaggerApiFactory == null)
            {
                throw new NotConnectedException();
            }

            // The item id and token are read once here and handed to the hand-built request.
            bool result = CustomUpdateJob(jobId, WorkflowModuleInstance.ItemIdInternal, getToken(), overrides);

            return result;
        }

        /// <summary>
        /// Builds the update POST by hand from the generated client's parts, so the overrides
        /// dictionary becomes the JSON body exactly as given. Any key, including JobName, reaches
        /// the server unchanged.
        /// </summary>
        private bool CustomUpdateJob(string jobId, string itemId, string token, Dictionary<string, object> body)
        {
            IJobsApi api = WorkflowModuleInstance.SwaggerApiFactory.GetApi<IJobsApi>(u => new JobsApi(u));

            // Both checks run before anything is sent. Only null is rejected; an empty jobId or
            // itemId passes and goes into the path as an empty segment.
            if (jobId == null)
                throw new ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->UpdateJob");
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->UpdateJob");

            // The org, item and job ids are placed straight into the path here. The path
            // parameters added below repeat them for the client.
            var localVarPath = $"/{WorkflowModuleInstance.PortalHelper.OrgId}/{itemId}/jobs/{jobId}/update";

            var localVarPathParams = new Dictionary<String, String>();

            var localVarQueryParams = new List<KeyValuePair<String, String>>();

            // The default headers are copied into a new dictionary, so adding Accept never changes
            // the shared configuration. They must not already hold an Accept key, since
            // Dictionary.Add throws on a duplicate.
            var localVarHeaderParams = new Dictionary<String, String>(api.Configuration.DefaultHeader);

            var localVarFormParams = new Dictionary<String, String>();

            var localVarFileParams = new Dictionary<String, String>();

            Object postBody = null;


            // to determine the Content-Type header
            string[] localVarHttpContentTypes = new string[] {
                "application/json"
            };

            string localVarHttpContentType = api.Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            string[] localVarHttpHeaderAccepts = new string[] {
                "application/json"
            };

            string localVarHttpHeaderAccept = api.Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (jobId != null) localVarPathParams.Add("jobId", api.Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", api.Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token travels as a query parameter and is added only when present. A null token
            // sends the request without one.
            if (token != null) localVarQueryParams.AddRange(api.Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // A Dictionary is never a byte array, so any non-null overrides are always serialized
            // to JSON. A null dictionary is sent as a null body.
            if (body != null && body.GetType() != typeof(byte[]))
            {
                postBody = api.Configuration.ApiClient.Serialize(body);
            }
            else
            {
                postBody = body;
            }
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // CallApi is synchronous. When it throws, localVarResponse is still null, so the
                // exception factory below gets no response to inspect.
                localVarResponse = api.Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, postBody, localVarHeaderParams,
                    localVarFormParams, localVarFileParams, localVarPathParams,
                    localVarHttpContentType);
            }
            catch (Exception ex)
            {
                // The exception factory may turn the failure into a typed exception. When it
                // returns null, the original exception is thrown instead.
                if (api.ExceptionFactory != null)
                {
                    Exception exception = api.ExceptionFactory("UpdateJob", localVarResponse, ex);
                    if (exception != null) throw exception;

                    if (ex != null) throw ex;
                }
                else /* ex is already handled */
                    throw;
            }

            System.Net.HttpStatusCode statusCode = localVarResponse.StatusCode;

            // Even a request that completed is passed to the factory, so an error status code
            // becomes an exception here and no body is parsed.
            if (api.ExceptionFactory != null)
            {
                Exception exception = api.ExceptionFactory("UpdateJob", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Headers with several values are joined with commas, so values "a" and "b" become
            // "a,b". Only the Success flag of the parsed body is returned to the caller.
            return new ApiResponse<EsriWorkflowModelsRestSuccessResponse>((int)statusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (EsriWorkflowModelsRestSuccessResponse)api.Configuration.ApiClient.
                    Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestSuccessResponse))).Data.Success;
        }

        #endregion

        #region Searching Jobs

        /// <summary>
        /// This method searches for a job given search criteria which returns a search result which
        /// supports a hasmore flag indicating there are more jobs found in the search even if the
        /// number of search results is less than the actual number of jobs found.
        /// </summary>
        /// <param name="query"><see cref="SearchQuery"/></param>
        /// <returns><see cref="SearchResult"/></returns>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotConnectedException">Thrown when not connected to a portal</exception>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotFoundException">Thrown when thejob could not be found</exception>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.WorkflowManagerServerException">Thrown when the portal request fails</exception>
        public SearchResult SearchJobs(SearchQuery query)
        {
            ThreadUtilities.EnsureBackgroundThread();

            if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.SwaggerApiFactory == null)
            {
                throw new NotConnectedException();
            }

            return SearchTranslators.ToSearchResult(WorkflowModuleInstance.SwaggerApiFactory.GetApi<IJobsApi>(u => new JobsApi(u)).SearchJobs(WorkflowModuleInstance.PortalHelper.OrgId, WorkflowModuleInstance.ItemIdInternal, getToken(), SearchTranslators.ToSearchBody(query)));
        }

        /// <summary>
        /// This method retrieves the saved searches .Name and .Definition properties where .Definition has the query string, search expressions,
        /// display names, attributes and the sort fields / order
        /// </summary>
        /// <returns>A list of saved searches all jobs</returns>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotConnectedException">Thrown when not connected to a portal</exception>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Exceptions.NotFoundException">Thrown when thejob could not be found</exception>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.WorkflowManagerServerException">Thrown when the portal request fails</exception>
        public List<SavedSearch> GetSavedSearches()
        {
            ThreadUtilities.EnsureBackgroundThread();

            if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.SwaggerApiFactory == null)
            {
                throw new NotConnectedException();
            }

            IRoutesApi routesApi = WorkflowModuleInstance.SwaggerApiFactory.GetApi<IRoutesApi>(u => new RoutesApi(u));
            List<SavedSearch> result = new List<SavedSearch>();

            // No filter is passed, so all saved searches visible to the token are returned.
            SavedSearches savedSearches = routesApi.GetSavedSearches(WorkflowModuleInstance.PortalHelper.OrgId, WorkflowModuleInstance.ItemIdInternal, getToken(), null);

            // When the server returns no result, the method returns an empty list rather than
            // null.
            if (savedSearches != null)
            {
                foreach (var savedSearch in savedSearches.Searches)
                {
                    // A missing definition or sort field list gives null here, which is replaced
                    // by an empty list. Any sort order other than Asc maps to Desc.
                    IEnumerable<SortField> sortFields = savedSearch.Definition?.SortFields?.Select(sf => new SortField() { FieldName = sf.Field, SortOrder = sf.SortOrder == EsriWorkflowModelsRestSortField.SortOrderEnum.Asc ? SortOrder.Asc : SortOrder.Desc });
                    if (sortFields == null)
                        sortFields = new List<SortField>();

                    SavedSearch newSavedSearch = new SavedSearch(
                        savedSearch.Name,
                        savedSearch.Definition?.Q,
                        savedSearch.Folder,
                        savedSearch.SearchId,
                        savedSearch.SortIndex,
                        savedSearch.Definition?.DisplayNames, 
                        savedSearch.Definition?.Fields,
                        sortFields.ToList(), SavedSearchItemType.Search);

                    result.Add(newSavedSearch);
                }
            }

            // sort by index, handle nulls:
            return result.OrderBy(s => s.SearchIndex).ToList();
        }
#endregion

        /// <summary>
        /// Assigns the current step of a job to a user or group.
        /// </summary>
        /// <param name="jobId">Job Id.</param>
        /// <param name="assignedType">Determines whether the current step is assigned to a user or group.</param>
        /// <param name="assignedTo">The name of the user or group to assign the current step to.</param>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.NotConnectedToPortalException">Thrown when not connected to a portal</exception>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.WorkflowManagerServerException">Thrown when assignment fails</exception>
        public void AssignCurrentStep(string jobId, AssignedType assignedType, string assignedTo)
        {
            // The literal "currentStep" is sent in place of a real step id, and the server
            // resolves it to the job's current step.
            AssignStep(jobId, "currentStep", assignedType, assignedTo);
        }

        /// <summary>
        /// Assigns a step of a job to a user or group.
        /// </summary>
        /// <param name="jobId">Job Id.</param>
        /// <param name="stepId">Step Id.</param>
        /// <param name="assignedType">Determines whether the current step is assigned to a user or group.</param>
        /// <param name="assignedTo">The name of the user or group to assign the current step to.</param>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.NotConnectedToPortalException">Thrown when not connected to a portal</exception>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.WorkflowManagerServerException">Thrown when assignment fails</exception>
        public void AssignStep(string jobId, string stepId, AssignedType assignedType, string assignedTo)
        {
            ThreadUtilities.EnsureBackgroundThread();

            if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.SwaggerApiFactory == null)
            {
                throw new NotConnectedException();
            }

            // Any AssignedType other than User or Group is sent as Unassigned.
            EsriWorkflowModelsRestAssignedType swaggerAssignedType = EsriWorkflowModelsRestAssignedType.Unassigned;
            if (assignedType == AssignedType.User)
                swaggerAssignedType = EsriWorkflowModelsRestAssignedType.User;
            else if (assignedType == AssignedType.Group)
                swaggerAssignedType = EsriWorkflowModelsRestAssignedType.Group;

            EsriWorkflowModelsRestAssignmentBody assignmentBody = new EsriWorkflowModelsRestAssignmentBody(assignedTo, swaggerAssignedType);

            // A false success flag is turned into a JobExecutionException, so callers cannot tell
            // a refused assignment apart from a quiet no-op.
            if (WorkflowModuleInstance.SwaggerApiFactory.GetApi<IJobsApi>(u => new JobsApi(u)).AssignStep(jobId, stepId, WorkflowModuleInstance.PortalHelper.OrgId, WorkflowModuleInstance.ItemIdInternal, getToken(), assignmentBody)._Success == false)
            {
                Logger.Log(() => $"Failed to assign step, assignedTo={assignedTo}, assignedType={assignedType}", Logger.Level.Error, "AssignStep");
                throw new JobExecutionException(@"Failed to assign step");
            }
        }

        /// <summary>
        /// Attempts to refresh the completion state of a step in a specified job.  Automatic steps will check their conditions and complete
        /// if the conditions are met.  Tasks will refresh their completion state based on the status of their dependent jobs. If
        /// all dependent jobs are complete, the task will also be complete.
        /// <para>
        /// Alternatively, this may be used to refresh the status of the current manual task if you have completed it (ie. the condition has been satisfied), 
        /// but the job has not advanced to the next step as a result of the status update.
        /// </para>
        /// <para>
        /// If a stepID is specified, only that step is refreshed.  If stepID is null or not specified, all steps are refreshed.
        /// </para>
        /// </summary>
        /// <param name="jobId">Job Id.</param>
        /// <param name="stepId">Step Id or null to specify refreshing all steps.</param>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.NotConnectedToPortalException">Thrown when not connected to a portal</exception>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.WorkflowManagerServerException">Thrown when refresh fails</exception>
        public void RefreshStep(string jobId, string stepId)
        {
            ThreadUtilities.EnsureBackgroundThread();

            if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.SwaggerApiFactory == null)
            {
                throw new NotConnectedException();
            }

            // stepId is always wrapped in a list, so a null stepId is sent as a one-element list
            // holding null, not as an empty list.
            EsriWorkflowModelsRestJobActionBody actionBody = new EsriWorkflowModelsRestJobActionBody(EsriWorkflowModelsRestJobActionBody.TypeEnum.RefreshStatus, new List<string>() { stepId });
            if (WorkflowModuleInstance.SwaggerApiFactory.GetApi<IJobsApi>(u => new JobsApi(u)).JobAction(jobId, WorkflowModuleInstance.PortalHelper.OrgId, WorkflowModuleInstance.ItemIdInternal, getToken(), actionBody).Success == false)
            {
                Logger.Log(() => "Failed to refresh step", Logger.Level.Error, "RefreshStep");
                throw new JobExecutionException(@"Failed to refresh step");
            }
        }

        /// <summary>
        /// Attempts to run an automatic or administrative step in a specified job.   If
        /// the conditions for the step are met, the task will run; otherwise, no action will occur.  
        /// </summary>
        /// <param name="jobId">Job Id.</param>
        /// <param name="stepIds">List of step Ids to run.  If not specified, the step with id equal to "currentStep" will be run.</param>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.NotConnectedToPortalException">Thrown when not connected to a portal</exception>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.WorkflowManagerServerException">Thrown when run fails</exception>
        public void RunSteps(string jobId, List<string> stepIds = null)
        {
            ThreadUtilities.EnsureBackgroundThread();

            if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.SwaggerApiFactory == null)
            {
                throw new NotConnectedException();
            }

            EsriWorkflowModelsRestJobActionBody actionBody = new EsriWorkflowModelsRestJobActionBody(EsriWorkflowModelsRestJobActionBody.TypeEnum.Run);
            // A null or empty list leaves StepIds unset, so the request names no steps at all.
            if (stepIds != null && stepIds.Count > 0)
                actionBody.StepIds = stepIds;
            if (WorkflowModuleInstance.SwaggerApiFactory.GetApi<IJobsApi>(u => new JobsApi(u)).JobAction(jobId, WorkflowModuleInstance.PortalHelper.OrgId, WorkflowModuleInstance.ItemIdInternal, getToken(), actionBody).Success == false)
            {
                Logger.Log(() => $@"Failed to run step {stepIds}", Logger.Level.Error, "RunSteps");
                // An empty list is not null, so it takes this branch and the message gets an empty
                // id list.
                if (stepIds != null)
                    throw new JobExecutionException(String.Format(Resources.FailedToRunStepWithMessage, String.Join(",", stepIds)));
                else
                    throw new JobExecutionException(String.Format(Resources.FailedToRunStep));
            }
        }

        /// <summary>
        /// Marks one or more manual, administrative or automatic step as completed in a specified job.  This will pass
        /// the work off to the next step in the job.
        /// </summary>
        /// <param name="jobId">Job Id to finish step for.</param>
        /// <param name="stepIds">List of step Ids to finish.  If not specified, the step with id equal to "currentStep" will be run.</param>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.NotConnectedToPortalException">Thrown when not connected to a portal</exception>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.WorkflowManagerServerException">Thrown when finish fails</exception>
        public void FinishSteps(string jobId, List<string> stepIds = null)
        {
            ThreadUtilities.EnsureBackgroundThread();

            if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.SwaggerApiFactory == null)
            {
                throw new NotConnectedException();
            }

            EsriWorkflowModelsRestJobActionBody actionBody = new EsriWorkflowModelsRestJobActionBody(EsriWorkflowModelsRestJobActionBody.TypeEnum.Finish);
            // As in RunSteps, a null or empty list leaves StepIds unset rather than sending an
            // empty array.
            if (stepIds != null && stepIds.Count > 0)
                actionBody.StepIds = stepIds;
            if (WorkflowModuleInstance.SwaggerApiFactory.GetApi<IJobsApi>(u => new JobsApi(u)).JobAction(jobId, WorkflowModuleInstance.PortalHelper.OrgId, WorkflowModuleInstance.ItemIdInternal, getToken(), actionBody).Success == false)
            {
                Logger.Log(() => $@"Failed to finish step {stepIds}", Logger.Level.Error, "FinishSteps");
                if (stepIds != null)
                    throw new JobExecutionException(String.Format(Resources.FailedToFinishStepWithMessage, String.Join(",", stepIds)));
                else
                    throw new JobExecutionException(String.Format(Resources.FailedToFinishStep));
            }
        }

        /// <summary>
        /// Stops an in process automatic, administrative step and aborts the execution of the step.  Administrative tasks
        /// that have already been run will have any actions taken such as undoing script or map edits for that script or map.
        /// </summary>
        /// <param name="jobId">Job Id to stop processing for.</param>
        /// <param name="stepIds">List of labels or ids to stop processing for.  If not specified, all processing steps are stopped.</param>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.NotConnectedToPortalException">Thrown when not connected to a portal</exception>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.WorkflowManagerServerException">Thrown when stop fails</exception>
        public void StopSteps(string jobId, List<string> stepIds = null)
        {
            ThreadUtilities.EnsureBackgroundThread();

            if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.SwaggerApiFactory == null)
            {
                throw new NotConnectedException();
            }

            EsriWorkflowModelsRestJobActionBody actionBody = new EsriWorkflowModelsRestJobActionBody(EsriWorkflowModelsRestJobActionBody.TypeEnum.Stop);
            // As in RunSteps, a null or empty list leaves StepIds unset rather than sending an
            // empty array.
            if (stepIds != null && stepIds.Count > 0)
                actionBody.StepIds = stepIds;
            if (WorkflowModuleInstance.SwaggerApiFactory.GetApi<IJobsApi>(u => new JobsApi(u)).JobAction(jobId, WorkflowModuleInstance.PortalHelper.OrgId, WorkflowModuleInstance.ItemIdInternal, getToken(), actionBody).Success == false)
            {
                Logger.Log(() => $@"Failed to stop steps {stepIds}", Logger.Level.Error, "StopSteps");
                if (stepIds != null)
                    throw new JobExecutionException(String.Format(Resources.FailedToStopStepWithMessage, String.Join(",", stepIds)));
                else
                    throw new JobExecutionException(String.Format(Resources.FailedToStopStep));
            }
        }

        /// <summary>
        /// Sets the current step of a job if the target step has no dependent steps or if all dependent steps have been completed.
        /// Steps can only be jumped forward.  This will only expose the Jobs API exposed SetCurrentStep REST API, and does not include the special case
        /// for setting the current step to the current step where there are required steps in between for proper Notify Assumption handling.
        /// <para>
        /// The SetCurrentStepForJob method helps realize a synchronous up and down service integration with an existing map layer outside 
        /// of ArcGIS Pro and without the need to write any code.  Generally speaking this method should not be used from client extension code.
        /// </para>
        /// </summary>
        /// <param name="jobId">Job Id.</param>
        /// <param name="stepId">Id of step to set as current step of job.</param>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.NotConnectedToPortalException">Thrown when not connected to a portal</exception>
        /// <exception cref="ArcGIS.Desktop.Internal.Workflow.Client.Exceptions.WorkflowManagerServerException">Thrown when setting current step fails</exception>
        public void SetCurrentStep(string jobId, string stepId)
        {
            ThreadUtilities.EnsureBackgroundThread();

            if (!WorkflowModuleInstance.IsConnectedInternal || WorkflowModuleInstance.SwaggerApiFactory == null)
            {
                throw new NotConnectedException();
            }

            // The target step is sent as the only entry of the step list.
            EsriWorkflowModelsRestJobActionBody actionBody = new EsriWorkflowModelsRestJobActionBody(EsriWorkflowModelsRestJobActionBody.TypeEnum.SetCurrentStep, new List<string>() { stepId });
            if (WorkflowModuleInstance.SwaggerApiFactory.GetApi<IJobsApi>(u => new JobsApi(u)).JobAction(jobId, WorkflowModuleInstance.PortalHelper.OrgId, WorkflowModuleInstance.ItemIdInternal, getToken(), actionBody).Success == false)
            {
                Logger.Log(() => "Failed to set current step", Logger.Level.Error, "SetCurrentStep");
                throw new JobExecutionException(@"Failed to set current step");
            }
        }
    }
}
