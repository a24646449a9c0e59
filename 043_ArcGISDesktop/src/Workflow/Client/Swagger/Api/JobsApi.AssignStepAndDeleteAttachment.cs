using System;
using System.IO;
using System.Threading.Tasks;
using System.Threading;
using System.Net;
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
    internal partial class JobsApi : IJobsApi, IApiAccessor
    {
        /// <summary>
        /// Add a job comment 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">The unique job id</param>
        /// <param name="orgId">The organization&#39;s unique alpha-numeric identifier</param>
        /// <param name="itemId">The unique id of a workflow item</param>
        /// <param name="token">A valid user token that can edit a job. (optional)</param>
        /// <param name="jobComment">POST body to add a job comment. (optional)</param>
        /// <returns>AddJobCommentResponse</returns>
        public async System.Threading.Tasks.Task<AddJobCommentResponse> AddJobCommentAsync(string jobId, string orgId, string itemId, string token = null, JobComment jobComment = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // This wrapper keeps only the deserialized body; callers that need the status code or
            // the response headers must call AddJobCommentWithHttpInfoAsync instead.
            ApiResponse<AddJobCommentResponse> localVarResponse = await AddJobCommentWithHttpInfoAsync(jobId, orgId, itemId, token, jobComment, cancellationToken);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Add a job comment 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">The unique job id</param>
        /// <param name="orgId">The organization&#39;s unique alpha-numeric identifier</param>
        /// <param name="itemId">The unique id of a workflow item</param>
        /// <param name="token">A valid user token that can edit a job. (optional)</param>
        /// <param name="jobComment">POST body to add a job comment. (optional)</param>
        /// <returns>Task of ApiResponse (AddJobCommentResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<AddJobCommentResponse>> AddJobCommentWithHttpInfoAsync(string jobId, string orgId, string itemId, string token = null, JobComment jobComment = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->AddJobComment");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->AddJobComment");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->AddJobComment");

            // Each {name} placeholder is filled from localVarPathParams, so every placeholder here
            // needs a matching key added below.
            var localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/comments";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // The headers start as a copy of Configuration.DefaultHeader, so the Accept and
            // Authorization entries added for this call never change the shared defaults.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
                "application/json"
            };
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                "application/json"
            };
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            // Dictionary.Add throws ArgumentException on a duplicate key, so
            // Configuration.DefaultHeader must not already hold an "Accept" entry.
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // The required checks above reject only null, so an empty string passes and becomes an
            // empty path segment.
            if (jobId != null) localVarPathParams.Add("jobId", Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token goes in the query string. This is separate from the bearer header set
            // below, and a request can carry both.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // A null comment leaves the post body null, so the POST is sent with no body.
            if (jobComment != null && jobComment.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(jobComment); // http body (model) parameter
            }
            else
            {
                localVarPostBody = jobComment; // byte array
            }

            // authentication (ApiKeyHeader) required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // The indexer is used here, not Add, so a bearer token replaces any Authorization
                // value copied from DefaultHeader. When AccessToken is null or empty, any such
                // copied value is sent unchanged.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            // localVarResponse is assigned only when CallApiAsync returns. If that call throws,
            // the catch below always sees a null response.
            try
            {
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.POST,
                    localVarQueryParams,
                    localVarPostBody,
                    localVarHeaderParams,
                    localVarFormParams,
                    localVarFileParams,
                    localVarPathParams,
                    localVarHttpContentType,
                    cancellationToken);
            }
            catch (Exception exception)
            {
                // With no ExceptionFactory, the original exception is rethrown with its stack
                // trace intact.
                if (ExceptionFactory != null)
                {
                    // The factory receives the caught exception and a response that is always null
                    // here, so it cannot read a status code on this path.
                    Exception transformed = ExceptionFactory("AddJobComment", localVarResponse, exception);

                    if (transformed != null)
                    {
                        throw transformed;
                    }
                    else if (exception != null)
                    {
                        // A caught exception is never null, so when the factory returns null this
                        // branch always rethrows the original. No transport failure falls through
                        // to the code below.
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }

            // This point is reached only when the request returned a response object, so
            // localVarResponse is not null.
            HttpStatusCode statusCode = localVarResponse.StatusCode;

            if (ExceptionFactory != null)
            {
                // Passing a null exception asks the factory whether a completed response, such as
                // an error status, should still be thrown. Without a factory, every status code
                // goes on to deserialization.
                Exception exception = ExceptionFactory("AddJobComment", localVarResponse, null);
                if (exception != null)
                    throw exception;
            }

            // Multi-valued headers are joined with commas. For example, a header with values "a"
            // and "b" becomes "a,b". The status code is cast to its number, so OK gives 200.
            return new ApiResponse<AddJobCommentResponse>((Int32)statusCode, localVarResponse.Headers.ToDictionary(x => x.Key, x => String.Join(",", x.Value)),
                (AddJobCommentResponse)Configuration.ApiClient.Deserialize(localVarResponse, typeof(AddJobCommentResponse)));
        }
        /// <summary>
        /// Assign a step 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">The unique job id</param>
        /// <param name="stepId">The stepId that should work on the job</param>
        /// <param name="orgId">The organization&#39;s unique alpha-numeric identifier</param>
        /// <param name="itemId">The unique id of a workflow item</param>
        /// <param name="token">A valid user token that can assign this job. (optional)</param>
        /// <param name="esriWorkflowModelsRestAssignmentBody">POST body to assign a specific job to a specific user. (optional)</param>
        /// <returns>Success</returns>
        public Success AssignStep(string jobId, string stepId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestAssignmentBody esriWorkflowModelsRestAssignmentBody = null)
        {
            // This is the blocking form of AssignStepAsync. It returns only the body and discards
            // the status and headers.
            ApiResponse<Success> localVarResponse = AssignStepWithHttpInfo(jobId, stepId, orgId, itemId, token, esriWorkflowModelsRestAssignmentBody);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Assign a step 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">The unique job id</param>
        /// <param name="stepId">The stepId that should work on the job</param>
        /// <param name="orgId">The organization&#39;s unique alpha-numeric identifier</param>
        /// <param name="itemId">The unique id of a workflow item</param>
        /// <param name="token">A valid user token that can assign this job. (optional)</param>
        /// <param name="esriWorkflowModelsRestAssignmentBody">POST body to assign a specific job to a specific user. (optional)</param>
        /// <returns>ApiResponse of Success</returns>
        public ApiResponse<Success> AssignStepWithHttpInfo(string jobId, string stepId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestAssignmentBody esriWorkflowModelsRestAssignmentBody = null)
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->AssignStep");
            // verify the required parameter 'stepId' is set
            if (stepId == null)
                throw new ApiException(400, "Missing required parameter 'stepId' when calling JobsApi->AssignStep");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->AssignStep");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->AssignStep");

            // The step id is its own path segment after the job id, so all four ids must be
            // present to build the URL.
            var localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/{stepId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // Copying the defaults keeps this call's Accept and Authorization entries out of
            // Configuration.DefaultHeader.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
                "application/json"
            };
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                "application/json"
            };
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            // Add throws if DefaultHeader already contains "Accept".
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // Only null is rejected above, so empty ids reach the URL as empty segments.
            if (jobId != null) localVarPathParams.Add("jobId", Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            if (stepId != null) localVarPathParams.Add("stepId", Configuration.ApiClient.ParameterToString(stepId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // With no assignment body, null is posted as the body.
            if (esriWorkflowModelsRestAssignmentBody != null && esriWorkflowModelsRestAssignmentBody.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestAssignmentBody); // http body (model) parameter
            }
            else
            {
                localVarPostBody = esriWorkflowModelsRestAssignmentBody; // byte array
            }

            // authentication (ApiKeyHeader) required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // A non-empty AccessToken overwrites any Authorization value inherited from
                // DefaultHeader.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // This is a synchronous call, so it blocks the calling thread until the service
                // answers and takes no cancellation token.
                localVarResponse = Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            }
            catch (Exception exception)
            {
                if (ExceptionFactory != null)
                {
                    // localVarResponse is still null here, because the assignment did not
                    // complete.
                    Exception transformed = ExceptionFactory("AssignStep", localVarResponse, exception);
                    if (transformed != null)
                    {
                        throw transformed;
                    }
                    else if (exception != null)
                    {
                        // The caught exception is never null, so a null result from the factory
                        // always leads to rethrowing the original.
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }

            // Any exception from the request has already left the method, so this line is reached
            // only with a response.
            HttpStatusCode statusCode = localVarResponse.StatusCode;

            if (ExceptionFactory != null)
            {
                // A null exception argument lets the factory decide from the response alone
                // whether to fail.
                Exception exception = ExceptionFactory("AssignStep", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Header values are flattened to comma-joined strings, for example ["x","y"] becomes
            // "x,y".
            return new ApiResponse<Success>((Int32)statusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => String.Join(",", x.Value)),
                (Success)Configuration.ApiClient.Deserialize(localVarResponse, typeof(Success)));
        }

        /// <summary>
        /// Assign a step 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">The unique job id</param>
        /// <param name="stepId">The stepId that should work on the job</param>
        /// <param name="orgId">The organization&#39;s unique alpha-numeric identifier</param>
        /// <param name="itemId">The unique id of a workflow item</param>
        /// <param name="token">A valid user token that can assign this job. (optional)</param>
        /// <param name="esriWorkflowModelsRestAssignmentBody">POST body to assign a specific job to a specific user. (optional)</param>
        /// <returns>Task of Success</returns>
        public async System.Threading.Tasks.Task<Success> AssignStepAsync(string jobId, string stepId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestAssignmentBody esriWorkflowModelsRestAssignmentBody = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only Data is returned. The awaited ApiResponse with status and headers is discarded.
            ApiResponse<Success> localVarResponse = await AssignStepWithHttpInfoAsync(jobId, stepId, orgId, itemId, token, esriWorkflowModelsRestAssignmentBody, cancellationToken);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Assign a step 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">The unique job id</param>
        /// <param name="stepId">The stepId that should work on the job</param>
        /// <param name="orgId">The organization&#39;s unique alpha-numeric identifier</param>
        /// <param name="itemId">The unique id of a workflow item</param>
        /// <param name="token">A valid user token that can assign this job. (optional)</param>
        /// <param name="esriWorkflowModelsRestAssignmentBody">POST body to assign a specific job to a specific user. (optional)</param>
        /// <returns>Task of ApiResponse (Success)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<Success>> AssignStepWithHttpInfoAsync(string jobId, string stepId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestAssignmentBody esriWorkflowModelsRestAssignmentBody = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->AssignStep");
            // verify the required parameter 'stepId' is set
            if (stepId == null)
                throw new ApiException(400, "Missing required parameter 'stepId' when calling JobsApi->AssignStep");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->AssignStep");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->AssignStep");

            // The same path template as the blocking AssignStepWithHttpInfo, so both must be
            // changed together.
            var localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/{stepId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // A per-call copy, so changes here do not leak into Configuration.DefaultHeader.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
                "application/json"
            };
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                "application/json"
            };
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            // DefaultHeader must not contain "Accept", or Add throws before the request is sent.
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (jobId != null) localVarPathParams.Add("jobId", Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            if (stepId != null) localVarPathParams.Add("stepId", Configuration.ApiClient.ParameterToString(stepId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token is sent in the query string whether or not a bearer header is also added.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            if (esriWorkflowModelsRestAssignmentBody != null && esriWorkflowModelsRestAssignmentBody.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestAssignmentBody); // http body (model) parameter
            }
            else
            {
                localVarPostBody = esriWorkflowModelsRestAssignmentBody; // byte array
            }

            // authentication (ApiKeyHeader) required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // The bearer value replaces any inherited Authorization header only when
                // AccessToken is non-empty.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // The cancellation token is passed to CallApiAsync, so cancelling surfaces as an
                // exception in the catch below.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.POST,
                    localVarQueryParams,
                    localVarPostBody,
                    localVarHeaderParams,
                    localVarFormParams,
                    localVarFileParams,
                    localVarPathParams,
                    localVarHttpContentType,
                    cancellationToken);
            }
            catch (Exception exception)
            {
                if (ExceptionFactory != null)
                {
                    // The response argument is always null on this path, because the awaited call
                    // threw before assigning it.
                    Exception transformed = ExceptionFactory("AssignStep", localVarResponse, exception);
                    if (transformed != null)
                    {
                        throw transformed;
                    }
                    else if (exception != null)
                    {
                        // This always runs when the factory returns null, because a caught
                        // exception is not null.
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }

            // This is reached only after CallApiAsync returned a response.
            HttpStatusCode statusCode = localVarResponse.StatusCode;

            if (ExceptionFactory != null)
            {
                // This second factory call is how status-based errors are raised after a completed
                // request.
                Exception exception = ExceptionFactory("AssignStep", localVarResponse, null);
                if (exception != null)
                    throw exception;
            }

            // Comma-joined header values, and the numeric status code, for example 200.
            return new ApiResponse<Success>((Int32)statusCode, localVarResponse.Headers.ToDictionary(x => x.Key, x => String.Join(",", x.Value)),
                (Success)Configuration.ApiClient.Deserialize(localVarResponse, typeof(Success)));
        }
        /// <summary>
        /// Delete an attachment 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">The unique job id</param>
        /// <param name="attachmentId">The unique attachment id</param>
        /// <param name="orgId">The organization&#39;s unique alpha-numeric identifier</param>
        /// <param name="itemId">The unique id of a workflow item</param>
        /// <param name="token">A valid user token that can edit a job. (optional)</param>
        /// <returns>Success</returns>
        public Success DeleteAttachment(string jobId, string attachmentId, string orgId, string itemId, string token = null)
        {
            // This is the blocking delete. It returns only the deserialized Success body.
            ApiResponse<Success> localVarResponse = DeleteAttachmentWithHttpInfo(jobId, attachmentId, orgId, itemId, token);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Delete an attachment 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">The unique job id</param>
        /// <param name="attachmentId">The unique attachment id</param>
        /// <param name="orgId">The organization&#39;s unique alpha-numeric identifier</param>
        /// <param name="itemId">The unique id of a workflow item</param>
        /// <param name="token">A valid user token that can edit a job. (optional)</param>
        /// <returns>ApiResponse of Success</returns>
        public ApiResponse<Success> DeleteAttachmentWithHttpInfo(string jobId, string attachmentId, string orgId, string itemId, string token = null)
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->DeleteAttachment");
            // verify the required parameter 'attachmentId' is set
            if (attachmentId == null)
                throw new ApiException(400, "Missing required parameter 'attachmentId' when calling JobsApi->DeleteAttachment");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->DeleteAttachment");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->DeleteAttachment");

            // The attachment id is the last path segment, under the job's attachments collection.
            var localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/attachments/{attachmentId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
            };
            // The content-type list is empty because a DELETE here sends no body. What
            // SelectHeaderContentType returns for an empty list decides the header sent.
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                "application/json"
            };
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            // Add throws on a duplicate key, so DefaultHeader must not define "Accept".
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (jobId != null) localVarPathParams.Add("jobId", Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            if (attachmentId != null) localVarPathParams.Add("attachmentId", Configuration.ApiClient.ParameterToString(attachmentId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // Unlike the POST calls, there is no body step, so localVarPostBody stays null.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (ApiKeyHeader) required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // Overwrites any inherited Authorization only when AccessToken is non-empty.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // This is a blocking DELETE with no cancellation token.
                localVarResponse = Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.DELETE, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            }
            catch (Exception exception)
            {
                if (ExceptionFactory != null)
                {
                    // The response is null here because CallApi threw before returning.
                    Exception transformed = ExceptionFactory("DeleteAttachment", localVarResponse, exception);
                    if (transformed != null)
                    {
                        throw transformed;
                    }
                    else if (exception != null)
                    {
                        // A null factory result always rethrows the original exception.
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }

            // Reached only when CallApi returned a response.
            HttpStatusCode statusCode = localVarResponse.StatusCode;

            if (ExceptionFactory != null)
            {
                // Lets the factory turn a completed but failed response into an exception.
                Exception exception = ExceptionFactory("DeleteAttachment", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Headers are flattened to comma-joined values before being returned.
            return new ApiResponse<Success>((Int32)statusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => String.Join(",", x.Value)),
                (Success)Configuration.ApiClient.Deserialize(localVarResponse, typeof(Success)));
        }

        /// <summary>
        /// Delete an attachment 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">The unique job id</param>
        /// <param name="attachmentId">The unique attachment id</param>
        /// <param name="orgId">The organization&#39;s unique alpha-numeric identifier</param>
        /// <param name="itemId">The unique id of a workflow item</param>
        /// <param name="token">A valid user token that can edit a job. (optional)</param>
        /// <returns>Task of Success</returns>
        public async System.Threading.Tasks.Task<Success> DeleteAttachmentAsync(string jobId, string attachmentId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // Returns only the body of the async delete and drops the status and headers.
            ApiResponse<Success> localVarResponse = await DeleteAttachmentWithHttpInfoAsync(jobId, attachmentId, orgId, itemId, token, cancellationToken);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Delete an attachment 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">The unique job id</param>
        /// <param name="attachmentId">The unique attachment id</param>
        /// <param name="orgId">The organization&#39;s unique alpha-numeric identifier</param>
        /// <param name="itemId">The unique id of a workflow item</param>
        /// <param name="token">A valid user token that can edit a job. (optional)</param>
        /// <returns>Task of ApiResponse (Success)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<Success>> DeleteAttachmentWithHttpInfoAsync(string jobId, string attachmentId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->DeleteAttachment");
            // verify the required parameter 'attachmentId' is set
            if (attachmentId == null)
                throw new ApiException(400, "Missing required parameter 'attachmentId' when calling JobsApi->DeleteAttachment");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->DeleteAttachment");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->DeleteAttachment");

            // This must stay identical to the blocking DeleteAttachmentWithHttpInfo path.
            var localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/attachments/{attachmentId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
            };
            // An empty list, because no request body is sent with this DELETE.
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                "application/json"
            };
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            // DefaultHeader must not already hold "Accept", or Add throws.
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (jobId != null) localVarPathParams.Add("jobId", Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            if (attachmentId != null) localVarPathParams.Add("attachmentId", Configuration.ApiClient.ParameterToString(attachmentId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (ApiKeyHeader) required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // Any inherited Authorization header is replaced only when a non-empty AccessToken
                // exists.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // Cancelling the token ends this await with an exception, which the catch below
                // handles.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.DELETE,
                    localVarQueryParams,
                    localVarPostBody,
                    localVarHeaderParams,
                    localVarFormParams,
                    localVarFileParams,
                    localVarPathParams,
                    localVarHttpContentType,
                    cancellationToken);
            }
            catch (Exception exception)
            {
                if (ExceptionFactory != null)
                {
                    // The response is always null in this catch block.
                    Exception transformed = ExceptionFactory("DeleteAttachment", localVarResponse, exception);
                    if (transformed != null)
                    {
                        throw transformed;
                    }
                    else if (exception != null)
                    {
                        // A caught exception is never null, so a null factory result always
                        // rethrows.
                        throw;
                    }
                }
                else
                {
                    throw;
                }
            }

            // Reached only after a response was returned.
            HttpStatusCode statusCode = localVarResponse.StatusCode;

            if (ExceptionFactory != null)
            {
                // Status-based failures are raised here, and only when a factory is set.
                Exception exception = ExceptionFactory("DeleteAttachment", localVarResponse, null);
                if (exception != null)
                    throw exception;
            }

            // The numeric status code and comma-joined header values are returned alongside the
            // body.
            return new ApiResponse<Success>((Int32)statusCode, localVarResponse.Headers.ToDictionary(x => x.Key, x => String.Join(",", x.Value)),
                (Success)Configuration.ApiClient.Deserialize(localVarResponse, typeof(Success)));
        }
        /// <summary>
        /// Download an attachment 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">The unique job id</param>
        /// <param name="attachmentId">The unique attachment id</param>
        /// <param name="orgId">The organization&#39;s unique alpha-numeric identifier</param>
        /// <param name="itemId">The unique id of a workflow item</param>
        /// <param name="token">A valid user token that can edit a job. (optional)</param>
        /// <returns>System.IO.Stream</returns>
        public System.IO.Stream GetAttachment(string jobId, string attachmentId, string orgId, string itemId, string token = null)
        {
            // Returns only the stream from the response. Callers own it and should dispose it when
            // finished.
            ApiResponse<System.IO.Stream> localVarResponse = GetAttachmentWithHttpInfo(jobId, attachmentId, orgId, itemId, token);
            return localVarResponse.Data;
        }
    }
}
