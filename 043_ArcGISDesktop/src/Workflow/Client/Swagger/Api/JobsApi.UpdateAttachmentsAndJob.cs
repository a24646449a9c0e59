using System;
using System.Collections.Generic;
using System.Linq;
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
        /// Sets the location of a job
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">GUID for the job id</param>
        /// <param name="orgId">Enterprise organization id</param>
        /// <param name="itemId">Item id of the package</param>
        /// <param name="token">Authorization token (optional)</param>
        /// <param name="esriWorkflowModelsRestLocationBody">Location update data (optional)</param>
        /// <returns>Success</returns>
        public async global::System.Threading.Tasks.Task<Success> SetJobLocationAsync (string jobId, string orgId, string itemId, string token = default(string), EsriWorkflowModelsRestLocationBody esriWorkflowModelsRestLocationBody = default(EsriWorkflowModelsRestLocationBody), global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
        {
            // Only Data is returned, and the status and headers are discarded.
            ApiResponse<Success> localVarResponse = await SetJobLocationWithHttpInfoAsync(jobId, orgId, itemId, token, esriWorkflowModelsRestLocationBody, cancellationToken);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Sets the location of a job
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">GUID for the job id</param>
        /// <param name="orgId">Enterprise organization id</param>
        /// <param name="itemId">Item id of the package</param>
        /// <param name="token">Authorization token (optional)</param>
        /// <param name="esriWorkflowModelsRestLocationBody">Location update data (optional)</param>
        /// <returns>ApiResponse of Success</returns>
        public async global::System.Threading.Tasks.Task<ApiResponse<Success>> SetJobLocationWithHttpInfoAsync (string jobId, string orgId, string itemId, string token = default(string), EsriWorkflowModelsRestLocationBody esriWorkflowModelsRestLocationBody = default(EsriWorkflowModelsRestLocationBody), global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->SetJobLocation");

            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->SetJobLocation");

            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->SetJobLocation");

            // Location is set with PUT on this path. The other operations here use POST.
            var localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/location";
            var localVarPathParams = new Dictionary<string, string>();
            var localVarQueryParams = new List<KeyValuePair<string, string>>();
            var localVarHeaderParams = new Dictionary<string, string>(this.Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<string, string>();
            var localVarFileParams = new Dictionary<string, string>();
            Object localVarPostBody = null;

            string[] _contentTypes = new string[] {
                "application/json"
            };
            string localVarRequestContentType = this.Configuration.ApiClient.SelectHeaderContentType(_contentTypes);
            string[] _accepts = new string[] {
                "application/json"
            };

            var localVarAccept = this.Configuration.ApiClient.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarHeaderParams.Add("Accept", localVarAccept);

            if (jobId != null) localVarPathParams.Add("jobId", this.Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", this.Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", this.Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token goes in the query string for this endpoint.
            if (token != null) localVarQueryParams.AddRange(this.Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // The location body is serialized only when it is not null. With a null body, the PUT
            // is sent without a payload.
            if (esriWorkflowModelsRestLocationBody != null && esriWorkflowModelsRestLocationBody.GetType() != typeof(byte[])) {
                localVarPostBody = this.Configuration.ApiClient.Serialize(esriWorkflowModelsRestLocationBody); // http body (model) parameter
            }
            else {
                localVarPostBody = esriWorkflowModelsRestLocationBody; // byte array
            }

            // The bearer header is added only for a non-empty access token and overrides any
            // default Authorization header.
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                localVarHeaderParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }
            ArcGIS.Desktop.Core.EsriHttpResponseMessage localVarResponse = null;

            // make the HTTP request
            try {
                // cancellationToken is forwarded to the client, so cancelling ends in the catch
                // below.
                localVarResponse = (ArcGIS.Desktop.Core.EsriHttpResponseMessage) await this.Configuration.ApiClient.CallApiAsync(localVarPath,
                 ArcGIS.Desktop.Core.EsriHttpMethod.PUT, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                 localVarPathParams, localVarRequestContentType, cancellationToken);
            } catch(Exception ex) {
                // localVarResponse is always null here, because the awaited call threw before
                // assigning it. The original exception is rethrown when the factory returns null.
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("SetJobLocation", localVarResponse, ex);
                    if (exception != null) throw exception;
                    if (ex != null)
                    {
                        throw; // rethrow if there is an exception
                    }
                }
                else
                {
                    throw;
                }
            }

            var localVarStatusCode = localVarResponse.StatusCode;

            // Only the factory turns an error status into an exception. Otherwise the response is
            // returned as it is.
            if (ExceptionFactory != null) { 
                Exception exception = ExceptionFactory("SetJobLocation", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Multiple header values are merged with commas, so "a" and "b" become "a,b".
            return new ApiResponse<Success>((int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (Success) this.Configuration.ApiClient.Deserialize(localVarResponse, typeof(Success)));
            
        }

        /// <summary>
        /// Updates attachment
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">GUID for the job id</param>
        /// <param name="attachmentId">GUID for the attachment id</param>
        /// <param name="orgId">Enterprise organization id</param>
        /// <param name="itemId">Item id of the package</param>
        /// <param name="token">Authorization token (optional)</param>
        /// <param name="alias">Alias of the attachment (optional)</param>
        /// <param name="folder">Folder of the attachment (optional)</param>
        /// <returns>Success</returns>
        public Success UpdateAttachments (string jobId, string attachmentId, string orgId, string itemId, string token = default(string), string alias = default(string), string folder = default(string))
        {
            // Only the body is returned. Use UpdateAttachmentsWithHttpInfo for the status code and
            // headers.
            ApiResponse<Success> localVarResponse = UpdateAttachmentsWithHttpInfo(jobId, attachmentId, orgId, itemId, token, alias, folder);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Updates attachment
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">GUID for the job id</param>
        /// <param name="attachmentId">GUID for the attachment id</param>
        /// <param name="orgId">Enterprise organization id</param>
        /// <param name="itemId">Item id of the package</param>
        /// <param name="token">Authorization token (optional)</param>
        /// <param name="alias">Alias of the attachment (optional)</param>
        /// <param name="folder">Folder of the attachment (optional)</param>
        /// <returns>ApiResponse of Success</returns>
        public ApiResponse<Success> UpdateAttachmentsWithHttpInfo (string jobId, string attachmentId, string orgId, string itemId, string token = default(string), string alias = default(string), string folder = default(string))
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->UpdateAttachments");

            // verify the required parameter 'attachmentId' is set
            if (attachmentId == null)
                throw new ApiException(400, "Missing required parameter 'attachmentId' when calling JobsApi->UpdateAttachments");

            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->UpdateAttachments");

            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->UpdateAttachments");

            // The attachment id fills its own placeholder. All four path keys below must be
            // present, or the placeholders stay unfilled.
            var localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/attachments/{attachmentId}";
            var localVarPathParams = new Dictionary<string, string>();
            var localVarQueryParams = new List<KeyValuePair<string, string>>();
            var localVarHeaderParams = new Dictionary<string, string>(this.Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<string, string>();
            var localVarFileParams = new Dictionary<string, string>();
            Object localVarPostBody = null;

            // The request is declared as multipart form data because token, alias and folder go as
            // form fields rather than as a JSON body.
            string[] _contentTypes = new string[] {
                "multipart/form-data"
            };
            string localVarRequestContentType = this.Configuration.ApiClient.SelectHeaderContentType(_contentTypes);
            string[] _accepts = new string[] {
                "application/json"
            };

            var localVarAccept = this.Configuration.ApiClient.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarHeaderParams.Add("Accept", localVarAccept);

            if (jobId != null) localVarPathParams.Add("jobId", this.Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            if (attachmentId != null) localVarPathParams.Add("attachmentId", this.Configuration.ApiClient.ParameterToString(attachmentId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", this.Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", this.Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // For this endpoint the token is a form field, not a query parameter. A null alias or
            // folder is simply left out of the form, not sent empty.
            if (token != null) localVarFormParams.Add("token", this.Configuration.ApiClient.ParameterToString(token)); // form parameter
            if (alias != null) localVarFormParams.Add("alias", this.Configuration.ApiClient.ParameterToString(alias)); // form parameter
            if (folder != null) localVarFormParams.Add("folder", this.Configuration.ApiClient.ParameterToString(folder)); // form parameter

            // The bearer header is set only when the configured access token is non-empty. It
            // replaces any Authorization header taken from the defaults.
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                localVarHeaderParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }
            ArcGIS.Desktop.Core.EsriHttpResponseMessage localVarResponse = null;

            // make the HTTP request
            try {
                // This is a blocking call. localVarPostBody stays null, because all the data goes
                // through the form parameters.
                localVarResponse = (ArcGIS.Desktop.Core.EsriHttpResponseMessage) this.Configuration.ApiClient.CallApi(localVarPath,
                    ArcGIS.Desktop.Core.EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarRequestContentType);
            } catch(Exception ex) {
                // The response is still null at this point, so the factory sees only the
                // exception. A null result from the factory leads to rethrowing the original
                // exception.
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("UpdateAttachments", localVarResponse, ex);
                    if (exception != null) throw exception;
                    if (ex != null)
                    {
                        throw; // rethrow if there is an exception
                    }
                }
                else
                {
                    throw;
                }
            }

            var localVarStatusCode = localVarResponse.StatusCode;

            // The factory is the only place a non-success status becomes an exception. Without it,
            // the response is returned as it is.
            if (ExceptionFactory != null) { 
                Exception exception = ExceptionFactory("UpdateAttachments", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Header values are joined with commas, and Data is whatever the client deserializes
            // from the body.
            return new ApiResponse<Success>((int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (Success) this.Configuration.ApiClient.Deserialize(localVarResponse, typeof(Success)));
            
        }

        /// <summary>
        /// Updates attachment
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">GUID for the job id</param>
        /// <param name="attachmentId">GUID for the attachment id</param>
        /// <param name="orgId">Enterprise organization id</param>
        /// <param name="itemId">Item id of the package</param>
        /// <param name="token">Authorization token (optional)</param>
        /// <param name="alias">Alias of the attachment (optional)</param>
        /// <param name="folder">Folder of the attachment (optional)</param>
        /// <returns>Success</returns>
        public async global::System.Threading.Tasks.Task<Success> UpdateAttachmentsAsync (string jobId, string attachmentId, string orgId, string itemId, string token = default(string), string alias = default(string), string folder = default(string), global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
        {
            // The cancellation token is passed straight through. Only the body is returned.
            ApiResponse<Success> localVarResponse = await UpdateAttachmentsWithHttpInfoAsync(jobId, attachmentId, orgId, itemId, token, alias, folder, cancellationToken);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Updates attachment
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">GUID for the job id</param>
        /// <param name="attachmentId">GUID for the attachment id</param>
        /// <param name="orgId">Enterprise organization id</param>
        /// <param name="itemId">Item id of the package</param>
        /// <param name="token">Authorization token (optional)</param>
        /// <param name="alias">Alias of the attachment (optional)</param>
        /// <param name="folder">Folder of the attachment (optional)</param>
        /// <returns>ApiResponse of Success</returns>
        public async global::System.Threading.Tasks.Task<ApiResponse<Success>> UpdateAttachmentsWithHttpInfoAsync (string jobId, string attachmentId, string orgId, string itemId, string token = default(string), string alias = default(string), string folder = default(string), global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->UpdateAttachments");

            // verify the required parameter 'attachmentId' is set
            if (attachmentId == null)
                throw new ApiException(400, "Missing required parameter 'attachmentId' when calling JobsApi->UpdateAttachments");

            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->UpdateAttachments");

            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->UpdateAttachments");

            // This must match the blocking variant's path so both calls reach the same endpoint.
            var localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/attachments/{attachmentId}";
            var localVarPathParams = new Dictionary<string, string>();
            var localVarQueryParams = new List<KeyValuePair<string, string>>();
            var localVarHeaderParams = new Dictionary<string, string>(this.Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<string, string>();
            var localVarFileParams = new Dictionary<string, string>();
            Object localVarPostBody = null;

            string[] _contentTypes = new string[] {
                "multipart/form-data"
            };
            string localVarRequestContentType = this.Configuration.ApiClient.SelectHeaderContentType(_contentTypes);
            string[] _accepts = new string[] {
                "application/json"
            };

            var localVarAccept = this.Configuration.ApiClient.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarHeaderParams.Add("Accept", localVarAccept);

            if (jobId != null) localVarPathParams.Add("jobId", this.Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            if (attachmentId != null) localVarPathParams.Add("attachmentId", this.Configuration.ApiClient.ParameterToString(attachmentId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", this.Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", this.Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // As in the blocking variant, the token, alias and folder are form fields, and null
            // values are omitted.
            if (token != null) localVarFormParams.Add("token", this.Configuration.ApiClient.ParameterToString(token)); // form parameter
            if (alias != null) localVarFormParams.Add("alias", this.Configuration.ApiClient.ParameterToString(alias)); // form parameter
            if (folder != null) localVarFormParams.Add("folder", this.Configuration.ApiClient.ParameterToString(folder)); // form parameter

            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                localVarHeaderParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }
            ArcGIS.Desktop.Core.EsriHttpResponseMessage localVarResponse = null;

            // make the HTTP request
            try {
                // The cancellation token is forwarded, and cancellation arrives as an exception
                // handled by the catch below.
                localVarResponse = (ArcGIS.Desktop.Core.EsriHttpResponseMessage) await this.Configuration.ApiClient.CallApiAsync(localVarPath,
                 ArcGIS.Desktop.Core.EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                 localVarPathParams, localVarRequestContentType, cancellationToken);
            } catch(Exception ex) {
                // The response is null inside this catch. The factory may replace the exception,
                // and otherwise the original one is rethrown.
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("UpdateAttachments", localVarResponse, ex);
                    if (exception != null) throw exception;
                    if (ex != null)
                    {
                        throw; // rethrow if there is an exception
                    }
                }
                else
                {
                    throw;
                }
            }

            var localVarStatusCode = localVarResponse.StatusCode;

            // Error statuses are raised only by the factory. With no factory, they are returned to
            // the caller.
            if (ExceptionFactory != null) { 
                Exception exception = ExceptionFactory("UpdateAttachments", localVarResponse, null);
                if (exception != null) throw exception;
            }

            return new ApiResponse<Success>((int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (Success) this.Configuration.ApiClient.Deserialize(localVarResponse, typeof(Success)));
            
        }

        /// <summary>
        /// Updates job
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">GUID for the job id</param>
        /// <param name="orgId">Enterprise organization id</param>
        /// <param name="itemId">Item id of the package</param>
        /// <param name="token">Authorization token (optional)</param>
        /// <param name="jobOverrides">Job update data (optional)</param>
        /// <returns>EsriWorkflowModelsRestSuccessResponse</returns>
        public EsriWorkflowModelsRestSuccessResponse UpdateJob (string jobId, string orgId, string itemId, string token = default(string), JobOverrides jobOverrides = default(JobOverrides))
        {
            // This returns only the deserialized body and drops the status code and headers. Call
            // UpdateJobWithHttpInfo when those are needed.
            ApiResponse<EsriWorkflowModelsRestSuccessResponse> localVarResponse = UpdateJobWithHttpInfo(jobId, orgId, itemId, token, jobOverrides);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Updates job
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">GUID for the job id</param>
        /// <param name="orgId">Enterprise organization id</param>
        /// <param name="itemId">Item id of the package</param>
        /// <param name="token">Authorization token (optional)</param>
        /// <param name="jobOverrides">Job update data (optional)</param>
        /// <returns>ApiResponse of EsriWorkflowModelsRestSuccessResponse</returns>
        public ApiResponse<EsriWorkflowModelsRestSuccessResponse> UpdateJobWithHttpInfo (string jobId, string orgId, string itemId, string token = default(string), JobOverrides jobOverrides = default(JobOverrides))
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->UpdateJob");

            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->UpdateJob");

            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->UpdateJob");

            // The placeholders are filled from localVarPathParams by the API client. Each name
            // must match a key added below. The null checks above reject only null, so an empty id
            // still passes and yields an empty path segment.
            var localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/update";
            var localVarPathParams = new Dictionary<string, string>();
            var localVarQueryParams = new List<KeyValuePair<string, string>>();
            // The configuration's default headers are copied into a new dictionary, so the headers
            // added below affect only this request. "Accept" is added with Add, which throws if
            // the defaults already hold that key. "Authorization" is set with the indexer, which
            // replaces any default value.
            var localVarHeaderParams = new Dictionary<string, string>(this.Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<string, string>();
            var localVarFileParams = new Dictionary<string, string>();
            Object localVarPostBody = null;

            string[] _contentTypes = new string[] {
                "application/json"
            };
            string localVarRequestContentType = this.Configuration.ApiClient.SelectHeaderContentType(_contentTypes);
            string[] _accepts = new string[] {
                "application/json"
            };

            var localVarAccept = this.Configuration.ApiClient.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarHeaderParams.Add("Accept", localVarAccept);

            if (jobId != null) localVarPathParams.Add("jobId", this.Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", this.Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", this.Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token travels in the query string for this endpoint. UpdateAttachments sends it
            // as a form field instead, so the two must not be swapped.
            if (token != null) localVarQueryParams.AddRange(this.Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // Only a non-null body is serialized. When jobOverrides is null, the body stays null
            // and the POST is sent with no payload.
            if (jobOverrides != null && jobOverrides.GetType() != typeof(byte[])) {
                localVarPostBody = this.Configuration.ApiClient.Serialize(jobOverrides); // http body (model) parameter
            }
            else {
                localVarPostBody = jobOverrides; // byte array
            }

            // A bearer header is attached only when an access token is set and not empty. It can
            // be sent together with the token query parameter.
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                localVarHeaderParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }
            ArcGIS.Desktop.Core.EsriHttpResponseMessage localVarResponse = null;

            // make the HTTP request
            try {
                // This is a blocking call on the calling thread. Use UpdateJobAsync where the
                // thread must stay responsive.
                localVarResponse = (ArcGIS.Desktop.Core.EsriHttpResponseMessage) this.Configuration.ApiClient.CallApi(localVarPath,
                    ArcGIS.Desktop.Core.EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarRequestContentType);
            } catch(Exception ex) {
                // Inside this catch, localVarResponse is always still null, because the assignment
                // never completed. The factory therefore gets only the operation name and the
                // caught exception. If it returns an exception, that one is thrown in place of the
                // original.
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("UpdateJob", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // The caught exception can never be null here. So when the factory returns
                    // null, the original exception is rethrown with its stack trace intact rather
                    // than swallowed.
                    if (ex != null)
                    {
                        throw; // rethrow if there is an exception
                    }
                }
                else
                {
                    throw;
                }
            }

            var localVarStatusCode = localVarResponse.StatusCode;

            // The factory runs a second time on every completed response, with no exception. This
            // is where HTTP status codes are turned into errors. Without a factory, any status,
            // including failures, falls through and is returned as data.
            if (ExceptionFactory != null) { 
                Exception exception = ExceptionFactory("UpdateJob", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Multi-valued response headers are flattened into one comma-separated string, so two
            // values "a" and "b" become "a,b". The Data part is whatever Deserialize yields for
            // the body and may be null if the body is empty.
            return new ApiResponse<EsriWorkflowModelsRestSuccessResponse>((int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (EsriWorkflowModelsRestSuccessResponse) this.Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestSuccessResponse)));
            
        }

        /// <summary>
        /// Updates job
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">GUID for the job id</param>
        /// <param name="orgId">Enterprise organization id</param>
        /// <param name="itemId">Item id of the package</param>
        /// <param name="token">Authorization token (optional)</param>
        /// <param name="jobOverrides">Job update data (optional)</param>
        /// <returns>EsriWorkflowModelsRestSuccessResponse</returns>
        public async global::System.Threading.Tasks.Task<EsriWorkflowModelsRestSuccessResponse> UpdateJobAsync (string jobId, string orgId, string itemId, string token = default(string), JobOverrides jobOverrides = default(JobOverrides), global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
        {
            // The cancellation token is passed straight through to the WithHttpInfo variant.
            ApiResponse<EsriWorkflowModelsRestSuccessResponse> localVarResponse = await UpdateJobWithHttpInfoAsync(jobId, orgId, itemId, token, jobOverrides, cancellationToken);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Updates job
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">GUID for the job id</param>
        /// <param name="orgId">Enterprise organization id</param>
        /// <param name="itemId">Item id of the package</param>
        /// <param name="token">Authorization token (optional)</param>
        /// <param name="jobOverrides">Job update data (optional)</param>
        /// <returns>ApiResponse of EsriWorkflowModelsRestSuccessResponse</returns>
        public async global::System.Threading.Tasks.Task<ApiResponse<EsriWorkflowModelsRestSuccessResponse>> UpdateJobWithHttpInfoAsync (string jobId, string orgId, string itemId, string token = default(string), JobOverrides jobOverrides = default(JobOverrides), global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->UpdateJob");

            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->UpdateJob");

            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->UpdateJob");

            // This path must stay the same as in UpdateJobWithHttpInfo so that both variants hit
            // one endpoint.
            var localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/update";
            var localVarPathParams = new Dictionary<string, string>();
            var localVarQueryParams = new List<KeyValuePair<string, string>>();
            var localVarHeaderParams = new Dictionary<string, string>(this.Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<string, string>();
            var localVarFileParams = new Dictionary<string, string>();
            Object localVarPostBody = null;

            string[] _contentTypes = new string[] {
                "application/json"
            };
            string localVarRequestContentType = this.Configuration.ApiClient.SelectHeaderContentType(_contentTypes);
            string[] _accepts = new string[] {
                "application/json"
            };

            var localVarAccept = this.Configuration.ApiClient.SelectHeaderAccept(_accepts);
            if (localVarAccept != null)
                localVarHeaderParams.Add("Accept", localVarAccept);

            if (jobId != null) localVarPathParams.Add("jobId", this.Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", this.Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", this.Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token is sent as a query parameter here, unlike the attachment calls, which put
            // it in the form.
            if (token != null) localVarQueryParams.AddRange(this.Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // This follows the same rule as the blocking version: a null jobOverrides leaves the
            // request body empty.
            if (jobOverrides != null && jobOverrides.GetType() != typeof(byte[])) {
                localVarPostBody = this.Configuration.ApiClient.Serialize(jobOverrides); // http body (model) parameter
            }
            else {
                localVarPostBody = jobOverrides; // byte array
            }

            // The bearer header is added only for a non-empty access token, and it overwrites any
            // default Authorization header.
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                localVarHeaderParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }
            ArcGIS.Desktop.Core.EsriHttpResponseMessage localVarResponse = null;

            // make the HTTP request
            try {
                // The cancellation token is passed through to the client, so cancelling surfaces
                // as an exception in the catch below.
                localVarResponse = (ArcGIS.Desktop.Core.EsriHttpResponseMessage) await this.Configuration.ApiClient.CallApiAsync(localVarPath,
                 ArcGIS.Desktop.Core.EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                 localVarPathParams, localVarRequestContentType, cancellationToken);
            } catch(Exception ex) {
                // As in the blocking version, localVarResponse is null here, and the original
                // exception is rethrown when the factory returns null.
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("UpdateJob", localVarResponse, ex);
                    if (exception != null) throw exception;
                    if (ex != null)
                    {
                        throw; // rethrow if there is an exception
                    }
                }
                else
                {
                    throw;
                }
            }

            var localVarStatusCode = localVarResponse.StatusCode;

            // Status codes become exceptions only through the factory. With no factory set, an
            // error response is returned as if it were a success.
            if (ExceptionFactory != null) { 
                Exception exception = ExceptionFactory("UpdateJob", localVarResponse, null);
                if (exception != null) throw exception;
            }

            return new ApiResponse<EsriWorkflowModelsRestSuccessResponse>((int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (EsriWorkflowModelsRestSuccessResponse) this.Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestSuccessResponse)));
            
        }

    }
}
