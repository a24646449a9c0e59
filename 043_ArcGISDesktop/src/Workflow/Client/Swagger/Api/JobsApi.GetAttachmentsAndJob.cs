using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Workflow.Client.Swagger.Client;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    internal partial class JobsApi : IJobsApi, ArcGIS.Desktop.Workflow.Client.Swagger.Client.IApiAccessor
    {
        /// <summary>
        /// Gets the content of a job attachment. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">The job item identifier.</param>
        /// <param name="attachmentId">The attachment identifier.</param>
        /// <param name="orgId">The organization identifier.</param>
        /// <param name="itemId">The workflow item identifier.</param>
        /// <param name="token">An authentication token that enables access to nonpublic items. (optional)</param>
        /// <returns>System.IO.Stream</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse< System.IO.Stream > GetAttachmentWithHttpInfo(string jobId, string attachmentId, string orgId, string itemId, string token = null)
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->GetAttachment");
            // verify the required parameter 'attachmentId' is set
            if (attachmentId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'attachmentId' when calling JobsApi->GetAttachment");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->GetAttachment");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->GetAttachment");

            // Each {name} placeholder is filled from localVarPathParams by key, so the keys added
            // below must match these names exactly.
            var localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/attachments/{attachmentId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // This copies the shared default headers, so the Accept and Authorization values added
            // below change only this request and never Configuration.DefaultHeader.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
            };
            // The list is empty because a GET here sends no body. The selected value is still
            // passed through to CallApi.
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                "application/octet-stream",
                "application/json"
            };
            // Octet-stream is listed first so the raw attachment bytes are preferred. JSON is also
            // listed so an error body can still be accepted.
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // The guards above make these null checks always true. They only keep the pattern
            // uniform with optional parameters.
            if (jobId != null) localVarPathParams.Add("jobId", Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            if (attachmentId != null) localVarPathParams.Add("attachmentId", Configuration.ApiClient.ParameterToString(attachmentId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // Only null is skipped, so an empty string still sends "token=" in the query.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // The indexer replaces any Authorization value taken from the default headers instead
            // of throwing on a duplicate key. A null or empty access token sends no Authorization
            // header. The token query parameter and the bearer header are independent, so both may
            // be sent.
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // make the HTTP request
            ArcGIS.Desktop.Core.EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // CallApi returns a general type, so the result is cast to the platform response
                // type. A different runtime type throws InvalidCastException here, inside the try,
                // so it also reaches the catch below.
                localVarResponse = (ArcGIS.Desktop.Core.EsriHttpResponseMessage) Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.GET, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // Inside this catch, localVarResponse is always still null because the
                    // assignment never completed. The factory therefore sees only the original
                    // exception and no response.
                    Exception exception = ExceptionFactory("GetAttachment", localVarResponse, ex);
                    // If the factory returns null, the bare throw rethrows the original exception
                    // with its stack trace intact.
                    if (exception != null) throw exception;
                    else throw;
                }
                else throw;
            }

            // The status enum is cast to its numeric value, for example OK becomes 200.
            int localVarStatusCode = (int) localVarResponse.StatusCode;

            // The factory is consulted again on every completed call, with no exception, so it can
            // turn the status code into a failure. When no factory is set, no status check happens
            // here, and any status goes on to deserialization.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("GetAttachment", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Headers with several values are joined by commas, so two values "a" and "b" become
            // "a,b". The body is deserialized as a Stream, and the caller owns that Stream.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<System.IO.Stream>(localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => String.Join(",", x.Value)),
                (System.IO.Stream) Configuration.ApiClient.Deserialize(localVarResponse, typeof(System.IO.Stream)));
            }
        
        /// <summary>
        /// Gets the content of a job attachment. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">The job item identifier.</param>
        /// <param name="attachmentId">The attachment identifier.</param>
        /// <param name="orgId">The organization identifier.</param>
        /// <param name="itemId">The workflow item identifier.</param>
        /// <param name="token">An authentication token that enables access to nonpublic items. (optional)</param>
        /// <returns>Task of System.IO.Stream</returns>
        public async System.Threading.Tasks.Task<System.IO.Stream> GetAttachmentAsync (string jobId, string attachmentId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
             // Only the deserialized body is returned; the status code and headers are discarded.
             // The cancellation token flows to the request.
             ApiResponse<System.IO.Stream> localVarResponse = await GetAttachmentWithHttpInfoAsync(jobId, attachmentId, orgId, itemId, token, cancellationToken);
             return localVarResponse.Data;

        }

        /// <summary>
        /// Gets the content of a job attachment. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">The job item identifier.</param>
        /// <param name="attachmentId">The attachment identifier.</param>
        /// <param name="orgId">The organization identifier.</param>
        /// <param name="itemId">The workflow item identifier.</param>
        /// <param name="token">An authentication token that enables access to nonpublic items. (optional)</param>
        /// <returns>Task of ApiResponse (System.IO.Stream)</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<System.IO.Stream>> GetAttachmentWithHttpInfoAsync (string jobId, string attachmentId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->GetAttachment");
            // verify the required parameter 'attachmentId' is set
            if (attachmentId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'attachmentId' when calling JobsApi->GetAttachment");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->GetAttachment");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->GetAttachment");

            // The placeholder names must match the keys added to localVarPathParams below.
            var localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/attachments/{attachmentId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // This is a copy, so per-request headers never leak into Configuration.DefaultHeader.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
            };
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                "application/octet-stream",
                "application/json"
            };
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (jobId != null) localVarPathParams.Add("jobId", Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            if (attachmentId != null) localVarPathParams.Add("attachmentId", Configuration.ApiClient.ParameterToString(attachmentId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // An empty token string is still sent, because only null is skipped.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // This overwrites any default Authorization header. No header is sent when the access
            // token is null or empty.
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // make the HTTP request
            ArcGIS.Desktop.Core.EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // The cancellation token reaches only the HTTP call. Deserialization after it
                // completes cannot be cancelled.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.GET, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // Inside this catch, localVarResponse is still null, and a cancellation
                    // surfaces here as an exception passed to the factory.
                    Exception exception = ExceptionFactory("GetAttachment", localVarResponse, ex);
                    // A null result from the factory rethrows the original exception, including
                    // any cancellation.
                    if (exception != null) throw exception;
                    else throw;
                }
                else throw;
            }

            int localVarStatusCode = (int) localVarResponse.StatusCode;

            // This factory check runs even on success, so the factory alone decides whether a
            // status counts as an error.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("GetAttachment", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Comma-joined header values and a Stream body work the same way as in the blocking
            // form.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<System.IO.Stream>(localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => String.Join(",", x.Value)),
                (System.IO.Stream) Configuration.ApiClient.Deserialize(localVarResponse, typeof(System.IO.Stream)));
            }
        
        /// <summary>
        /// Returns descriptions of the attachments on a job. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">The job item identifier.</param>
        /// <param name="orgId">The organization identifier.</param>
        /// <param name="itemId">The workflow item identifier.</param>
        /// <param name="token">An authentication token that enables access to nonpublic items. (optional)</param>
        /// <returns>JobAttachmentDescriptions</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Model.JobAttachmentDescriptions GetAttachments(string jobId, string orgId, string itemId, string token = null)
        {
            // Only Data is returned, so the caller cannot see the status code or headers.
            ApiResponse<JobAttachmentDescriptions> localVarResponse = GetAttachmentsWithHttpInfo(jobId, orgId, itemId, token);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Returns descriptions of the attachments on a job. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">The job item identifier.</param>
        /// <param name="orgId">The organization identifier.</param>
        /// <param name="itemId">The workflow item identifier.</param>
        /// <param name="token">An authentication token that enables access to nonpublic items. (optional)</param>
        /// <returns>JobAttachmentDescriptions</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse< ArcGIS.Desktop.Workflow.Client.Swagger.Model.JobAttachmentDescriptions > GetAttachmentsWithHttpInfo(string jobId, string orgId, string itemId, string token = null)
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->GetAttachments");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->GetAttachments");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->GetAttachments");

            // The collection path has no attachment segment, and its three placeholders are filled
            // by key from localVarPathParams.
            var localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/attachments";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // This copies the default headers so additions stay local to this request.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
            };
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                "application/json"
            };
            // Only JSON is accepted because the response is deserialized into
            // JobAttachmentDescriptions.
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (jobId != null) localVarPathParams.Add("jobId", Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // The indexer replaces any default Authorization header, and nothing is added for an
            // empty access token.
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // make the HTTP request
            ArcGIS.Desktop.Core.EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // The cast happens inside the try, so a wrong runtime type also goes through the
                // factory.
                localVarResponse = (ArcGIS.Desktop.Core.EsriHttpResponseMessage) Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.GET, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // The response is always null here, because the call threw before the
                    // assignment.
                    Exception exception = ExceptionFactory("GetAttachments", localVarResponse, ex);
                    if (exception != null) throw exception;
                    else throw;
                }
                else throw;
            }

            int localVarStatusCode = (int) localVarResponse.StatusCode;

            if (ExceptionFactory != null)
            {
                // The factory may throw based on status even though the call completed.
                Exception exception = ExceptionFactory("GetAttachments", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Deserialization runs on any status the factory lets through.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.JobAttachmentDescriptions>(localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => String.Join(",", x.Value)),
                (ArcGIS.Desktop.Workflow.Client.Swagger.Model.JobAttachmentDescriptions) Configuration.ApiClient.Deserialize(localVarResponse, typeof(ArcGIS.Desktop.Workflow.Client.Swagger.Model.JobAttachmentDescriptions)));
            }
        
        /// <summary>
        /// Returns descriptions of the attachments on a job. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">The job item identifier.</param>
        /// <param name="orgId">The organization identifier.</param>
        /// <param name="itemId">The workflow item identifier.</param>
        /// <param name="token">An authentication token that enables access to nonpublic items. (optional)</param>
        /// <returns>Task of JobAttachmentDescriptions</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Model.JobAttachmentDescriptions> GetAttachmentsAsync (string jobId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
             // The cancellation token is forwarded to the request, and only Data is returned.
             ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.JobAttachmentDescriptions> localVarResponse = await GetAttachmentsWithHttpInfoAsync(jobId, orgId, itemId, token, cancellationToken);
             return localVarResponse.Data;

        }

        /// <summary>
        /// Returns descriptions of the attachments on a job. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">The job item identifier.</param>
        /// <param name="orgId">The organization identifier.</param>
        /// <param name="itemId">The workflow item identifier.</param>
        /// <param name="token">An authentication token that enables access to nonpublic items. (optional)</param>
        /// <returns>Task of ApiResponse (JobAttachmentDescriptions)</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.JobAttachmentDescriptions>> GetAttachmentsWithHttpInfoAsync (string jobId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->GetAttachments");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->GetAttachments");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->GetAttachments");

            // The placeholder names must match the path parameter keys below.
            var localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/attachments";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // This is a copy of the shared defaults, so changes stay per-request.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
            };
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                "application/json"
            };
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (jobId != null) localVarPathParams.Add("jobId", Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // This overwrites any default Authorization header and is skipped for an empty access
            // token.
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // make the HTTP request
            ArcGIS.Desktop.Core.EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // The cancellation token applies only to the HTTP call.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.GET, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // The response is null here, because the await threw before the assignment.
                    Exception exception = ExceptionFactory("GetAttachments", localVarResponse, ex);
                    if (exception != null) throw exception;
                    else throw;
                }
                else throw;
            }

            int localVarStatusCode = (int) localVarResponse.StatusCode;

            if (ExceptionFactory != null)
            {
                // On a completed call, the factory decides whether the status is an error.
                Exception exception = ExceptionFactory("GetAttachments", localVarResponse, null);
                if (exception != null) throw exception;
            }

            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.JobAttachmentDescriptions>(localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => String.Join(",", x.Value)),
                (ArcGIS.Desktop.Workflow.Client.Swagger.Model.JobAttachmentDescriptions) Configuration.ApiClient.Deserialize(localVarResponse, typeof(ArcGIS.Desktop.Workflow.Client.Swagger.Model.JobAttachmentDescriptions)));
            }
        
        /// <summary>
        /// Returns a job item. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">The job item identifier.</param>
        /// <param name="orgId">The organization identifier.</param>
        /// <param name="itemId">The workflow item identifier.</param>
        /// <param name="extProps">Indicates whether to include metadata about the job item in the response. Extended properties are not included in the response by default. (optional)</param>
        /// <param name="holds">Indicates whether to include holds on the job item in the response. Holds are not included in the response by default. (optional)</param>
        /// <param name="token">An authentication token that enables access to nonpublic items. (optional)</param>
        /// <returns>EsriWorkflowModelsRestJob</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJob GetJob(string jobId, string orgId, string itemId, bool? extProps = null, bool? holds = null, string token = null)
        {
            // Null extProps or holds are passed through unchanged, so those query parameters are
            // omitted.
            ApiResponse<EsriWorkflowModelsRestJob> localVarResponse = GetJobWithHttpInfo(jobId, orgId, itemId, extProps, holds, token);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Returns a job item. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">The job item identifier.</param>
        /// <param name="orgId">The organization identifier.</param>
        /// <param name="itemId">The workflow item identifier.</param>
        /// <param name="extProps">Indicates whether to include metadata about the job item in the response. Extended properties are not included in the response by default. (optional)</param>
        /// <param name="holds">Indicates whether to include holds on the job item in the response. Holds are not included in the response by default. (optional)</param>
        /// <param name="token">An authentication token that enables access to nonpublic items. (optional)</param>
        /// <returns>EsriWorkflowModelsRestJob</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse< ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJob > GetJobWithHttpInfo(string jobId, string orgId, string itemId, bool? extProps = null, bool? holds = null, string token = null)
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->GetJob");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->GetJob");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->GetJob");

            // The job path has three placeholders, filled by key from localVarPathParams.
            var localVarPath = "/{orgId}/{itemId}/jobs/{jobId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // This copies the shared headers so per-call headers stay local.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
            };
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                "application/json"
            };
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (jobId != null) localVarPathParams.Add("jobId", Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // A null value omits extProps entirely, leaving the service default, under which
            // extended properties are not included. Only an explicit true or false is sent.
            if (extProps != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "extProps", extProps)); // query parameter
            // Null omits holds, leaving the service default of not including holds.
            if (holds != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "holds", holds)); // query parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // This overwrites any default Authorization header, and no header is sent for an empty
            // access token.
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // make the HTTP request
            ArcGIS.Desktop.Core.EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // The cast runs inside the try, so its failure also reaches the factory.
                localVarResponse = (ArcGIS.Desktop.Core.EsriHttpResponseMessage) Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.GET, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // The response is always null in this catch.
                    Exception exception = ExceptionFactory("GetJob", localVarResponse, ex);
                    if (exception != null) throw exception;
                    else throw;
                }
                else throw;
            }

            int localVarStatusCode = (int) localVarResponse.StatusCode;

            if (ExceptionFactory != null)
            {
                // The factory may still throw on a completed call, based on its status.
                Exception exception = ExceptionFactory("GetJob", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Deserialization into the job model runs for any status the factory allows.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJob>(localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => String.Join(",", x.Value)),
                (ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJob) Configuration.ApiClient.Deserialize(localVarResponse, typeof(ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJob)));
            }
        
        /// <summary>
        /// Returns a job item. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">The job item identifier.</param>
        /// <param name="orgId">The organization identifier.</param>
        /// <param name="itemId">The workflow item identifier.</param>
        /// <param name="extProps">Indicates whether to include metadata about the job item in the response. Extended properties are not included in the response by default. (optional)</param>
        /// <param name="holds">Indicates whether to include holds on the job item in the response. Holds are not included in the response by default. (optional)</param>
        /// <param name="token">An authentication token that enables access to nonpublic items. (optional)</param>
        /// <returns>Task of EsriWorkflowModelsRestJob</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJob> GetJobAsync (string jobId, string orgId, string itemId, bool? extProps = null, bool? holds = null, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
             // All optional values and the cancellation token are forwarded, and only Data is
             // returned.
             ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJob> localVarResponse = await GetJobWithHttpInfoAsync(jobId, orgId, itemId, extProps, holds, token, cancellationToken);
             return localVarResponse.Data;

        }

        /// <summary>
        /// Returns a job item. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">The job item identifier.</param>
        /// <param name="orgId">The organization identifier.</param>
        /// <param name="itemId">The workflow item identifier.</param>
        /// <param name="extProps">Indicates whether to include metadata about the job item in the response. Extended properties are not included in the response by default. (optional)</param>
        /// <param name="holds">Indicates whether to include holds on the job item in the response. Holds are not included in the response by default. (optional)</param>
        /// <param name="token">An authentication token that enables access to nonpublic items. (optional)</param>
        /// <returns>Task of ApiResponse (EsriWorkflowModelsRestJob)</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJob>> GetJobWithHttpInfoAsync (string jobId, string orgId, string itemId, bool? extProps = null, bool? holds = null, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->GetJob");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->GetJob");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->GetJob");

            // The placeholder names must match the keys added below.
            var localVarPath = "/{orgId}/{itemId}/jobs/{jobId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // This is a copy, so the shared default headers are left unchanged.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
            };
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                "application/json"
            };
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (jobId != null) localVarPathParams.Add("jobId", Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // A null extProps is omitted rather than sent as false.
            if (extProps != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "extProps", extProps)); // query parameter
            // A null holds is omitted rather than sent as false.
            if (holds != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "holds", holds)); // query parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // This overwrites any default Authorization header, and is skipped when the access
            // token is empty.
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // make the HTTP request
            ArcGIS.Desktop.Core.EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // Cancellation covers only this call, not the deserialization after it.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.GET, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // The response is still null here, so the factory sees only the exception.
                    Exception exception = ExceptionFactory("GetJob", localVarResponse, ex);
                    if (exception != null) throw exception;
                    else throw;
                }
                else throw;
            }

            int localVarStatusCode = (int) localVarResponse.StatusCode;

            if (ExceptionFactory != null)
            {
                // The factory decides whether a completed status should throw.
                Exception exception = ExceptionFactory("GetJob", localVarResponse, null);
                if (exception != null) throw exception;
            }

            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJob>(localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => String.Join(",", x.Value)),
                (ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJob) Configuration.ApiClient.Deserialize(localVarResponse, typeof(ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJob)));
            }

        /// <summary>
        /// Returns the comments on a job. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">The job item identifier.</param>
        /// <param name="orgId">The organization identifier.</param>
        /// <param name="itemId">The workflow item identifier.</param>
        /// <param name="token">An authentication token that enables access to nonpublic items. (optional)</param>
        /// <returns>JobComments</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Model.JobComments GetJobComments(string jobId, string orgId, string itemId, string token = null)
        {
            // This blocks until the request completes and returns only the deserialized comments,
            // dropping the status and headers.
            ApiResponse<JobComments> localVarResponse = GetJobCommentsWithHttpInfo(jobId, orgId, itemId, token);
            return localVarResponse.Data;
        }
    }
}
