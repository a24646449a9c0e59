using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Workflow.Client.Swagger.Client;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;



namespace ArcGIS.Desktop.Workflow.Client.Swagger.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    internal partial class RoutesApi : IRoutesApi, IApiAccessor
    {
        /// <summary>
        /// Async: Lists the diagrams returned by the content path. The content logic only reads json's from the content path. So a json named myroute_2019-05-29T145742.json
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <value>Content root folder</value>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token">OAuth token (optional if already implicitly part of a SSO session)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of DiagramDescriptions</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<DiagramDescriptions>> GetDiagramsWithHttpInfoAsync(string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetDiagrams");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetDiagrams");

            // The placeholders {orgId} and {itemId} are filled from localVarPathParams, and their
            // names must match the keys added below.
            var localVarPath = "/{orgId}/{itemId}/diagrams";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // The header map is a fresh copy of DefaultHeader, so adding Accept or Authorization
            // for one call never changes the shared defaults. DefaultHeader must not already hold
            // an Accept entry, because Dictionary.Add throws on a duplicate key.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
                };
            // The list of content types is empty because these GET requests send no body.
            // localVarPostBody stays null.
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
        "application/json"
    };
            // The Accept header is added only if SelectHeaderAccept returns a value. Otherwise the
            // server picks the response format.
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // The null checks above already reject a null orgId or itemId, so these guards always
            // add the path values. Each placeholder in localVarPath needs a matching entry here.
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token query parameter is added only when one is passed. A null token relies on
            // the bearer header or an existing session.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (OAuth2redirect) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // The indexer overwrites any Authorization entry copied from DefaultHeader. A
                // configured AccessToken is sent as a bearer header even when a token query
                // parameter is also given, so both can reach the server.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // The cancellation token is passed to the transport, so cancelling ends the
                // request with an exception that goes through the catch below.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.GET, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                // localVarResponse is only assigned when the call returns, so inside this catch it
                // is always still null. The factory therefore sees the caught exception but no
                // status code or headers.
                if (ExceptionFactory != null)
                {
                    // If the factory maps the failure to its own exception, that exception
                    // replaces the original. A null result means the factory declines, and the
                    // original exception is rethrown below.
                    Exception exception = ExceptionFactory("GetDiagrams", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // The bare throw rethrows the caught exception with its original stack trace,
                    // so transport and cancellation errors reach the caller unchanged when the
                    // factory returns null.
                    if (ex != null) throw;
                }
                else throw;
            }

            // The status is read before the factory runs, so it is recorded even if the factory
            // then throws.
            HttpStatusCode status = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // Passing null as the exception asks the factory to judge the response by its
                // status alone. Without a factory, or when it returns null, error statuses are not
                // raised here. They fall through to deserialization and come back in the
                // ApiResponse status.
                Exception exception = ExceptionFactory("GetDiagrams", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Each header name becomes one dictionary entry, with multiple values joined by
            // commas. For example, values "a" and "b" become "a,b". The body is deserialized
            // whatever the status was, so a caller that bypasses the factory must check the status
            // before trusting Data.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<DiagramDescriptions>((int)status, localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), (DiagramDescriptions)Configuration.ApiClient.Deserialize(localVarResponse, typeof(DiagramDescriptions)));

        }

        /// <summary>
        /// Get the result of an asynchronous export task.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <value>Result of an export task</value>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="exportId">Export item id</param>
        /// <param name="fileType"> (optional, default to file)</param>
        /// <param name="token">OAuth token (optional if already implicitly part of a SSO session)</param>
        /// <returns>Stream</returns>
        public System.IO.Stream GetExportFile(string orgId, string itemId, string exportId, string fileType = null, string token = null)
        {
            // This returns only Data. The status and headers are discarded, so errors are visible
            // only through exceptions from the factory.
            ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<System.IO.Stream> localVarResponse = GetExportFileWithHttpInfo(orgId, itemId, exportId, fileType, token);
            // Data is the body stream as produced by Deserialize.
            return localVarResponse.Data;
        }

        /// <summary>
        /// Get the result of an asynchronous export task.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <value>Result of an export task</value>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="exportId">Export item id</param>
        /// <param name="fileType"> (optional, default to file)</param>
        /// <param name="token">OAuth token (optional if already implicitly part of a SSO session)</param>
        /// <returns>ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse of Stream</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<System.IO.Stream> GetExportFileWithHttpInfo(string orgId, string itemId, string exportId, string fileType = null, string token = null)
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetExportFile");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetExportFile");
            // verify the required parameter 'exportId' is set
            if (exportId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'exportId' when calling RoutesApi->GetExportFile");

            // This admin route needs all three path values. exportId names the export task, and
            // the method only fetches that task's result.
            var localVarPath = "/{orgId}/admin/{itemId}/exportAsync/{exportId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // This is a per-call copy of DefaultHeader, with the same rule that it must not
            // already contain Accept.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
                };
            // The request has no body, so no content type is offered.
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
        "application/octet-stream",
        "application/json"
    };
            // application/octet-stream is listed first so the file can come back as raw bytes.
            // application/json stays listed so the server can still answer in JSON.
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (exportId != null) localVarPathParams.Add("exportId", Configuration.ApiClient.ParameterToString(exportId)); // path parameter
            // fileType is sent only when given. When it is omitted, the server's default applies.
            if (fileType != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "fileType", fileType)); // query parameter
            // This token rides in the query string, apart from the bearer header set below.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (OAuth2redirect) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // A configured AccessToken overwrites any default Authorization entry for this
                // call.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // The synchronous CallApi blocks the calling thread until the export reply arrives
                // and takes no cancellation token.
                localVarResponse = Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.GET, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // As in every method here, the response is still null at this point, so the
                    // factory only sees the thrown exception.
                    Exception exception = ExceptionFactory("GetExportFile", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // A null from the factory keeps the original exception and its stack trace.
                    if (ex != null) throw;
                }
                else throw;
            }

            // The status is captured before the factory gets a chance to throw.
            HttpStatusCode status = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // This is the only point where a completed export request can be turned into an
                // exception. Without a factory, a non-success reply is still cast to Stream and
                // returned.
                Exception exception = ExceptionFactory("GetExportFile", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // The body is handed back as a Stream rather than parsed. The status and joined
            // headers let a caller tell an error body from the exported file.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<System.IO.Stream>((int)status, localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), (System.IO.Stream)Configuration.ApiClient.Deserialize(localVarResponse, typeof(System.IO.Stream)));

        }

        /// <summary>
        /// Async: Get the result of an asynchronous export task.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <value>Result of an export task</value>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="exportId">Export item id</param>
        /// <param name="fileType"> (optional, default to file)</param>
        /// <param name="token">OAuth token (optional if already implicitly part of a SSO session)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of Stream</returns>
        public async System.Threading.Tasks.Task<System.IO.Stream> GetExportFileAsync(string orgId, string itemId, string exportId, string fileType = null, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // The cancellation token is forwarded, and the status and headers are dropped.
            ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<System.IO.Stream> localVarResponse = await GetExportFileWithHttpInfoAsync(orgId, itemId, exportId, fileType, token, cancellationToken);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Async: Get the result of an asynchronous export task.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <value>Result of an export task</value>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="exportId">Export item id</param>
        /// <param name="fileType"> (optional, default to file)</param>
        /// <param name="token">OAuth token (optional if already implicitly part of a SSO session)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse (Stream)</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<System.IO.Stream>> GetExportFileWithHttpInfoAsync(string orgId, string itemId, string exportId, string fileType = null, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetExportFile");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetExportFile");
            // verify the required parameter 'exportId' is set
            if (exportId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'exportId' when calling RoutesApi->GetExportFile");

            // This route matches the synchronous export call and needs orgId, itemId and exportId.
            var localVarPath = "/{orgId}/admin/{itemId}/exportAsync/{exportId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // The header copy keeps the per-call Accept and Authorization out of the shared
            // DefaultHeader.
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
            // The Accept preference is octet-stream first, then JSON, the same as the synchronous
            // export.
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (exportId != null) localVarPathParams.Add("exportId", Configuration.ApiClient.ParameterToString(exportId)); // path parameter
            // fileType is optional and is left out of the query when it is null.
            if (fileType != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "fileType", fileType)); // query parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (OAuth2redirect) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // The bearer header comes from Configuration, not from the token argument.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // The cancellation token reaches the transport, so a cancelled export download
                // surfaces as an exception.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.GET, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // The response is always null here, because the awaited call threw before it
                    // could be assigned.
                    Exception exception = ExceptionFactory("GetExportFile", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // A null from the factory rethrows the original exception, including a
                    // cancellation raised through cancellationToken.
                    if (ex != null) throw;
                }
                else throw;
            }

            // The status is stored before factory evaluation.
            HttpStatusCode status = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // Status-based errors for the async export are raised only through the factory,
                // with a null exception.
                Exception exception = ExceptionFactory("GetExportFile", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // The async path builds the result exactly as the synchronous
            // GetExportFileWithHttpInfo does, so the two must change together.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<System.IO.Stream>((int)status, localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), (System.IO.Stream)Configuration.ApiClient.Deserialize(localVarResponse, typeof(System.IO.Stream)));

        }

        /// <summary>
        /// Get Group
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <value>Route solver result</value>
        /// <param name="groupId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token">OAuth token (optional if already implicitly part of a SSO session)</param>
        /// <returns>EsriWorkflowModelsRestGroupRoleMembership</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestGroupRoleMembership GetGroup(string groupId, string orgId, string itemId, string token = null)
        {
            // Only the deserialized body is returned. A caller needing the status should call
            // GetGroupWithHttpInfo.
            ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestGroupRoleMembership> localVarResponse = GetGroupWithHttpInfo(groupId, orgId, itemId, token);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Get Group
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <value>Route solver result</value>
        /// <param name="groupId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token">OAuth token (optional if already implicitly part of a SSO session)</param>
        /// <returns>ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse of EsriWorkflowModelsRestGroupRoleMembership</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestGroupRoleMembership> GetGroupWithHttpInfo(string groupId, string orgId, string itemId, string token = null)
        {
            // verify the required parameter 'groupId' is set
            if (groupId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'groupId' when calling RoutesApi->GetGroup");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetGroup");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetGroup");

            // groupId is the last path segment, and all three placeholders must have entries in
            // localVarPathParams.
            var localVarPath = "/{orgId}/{itemId}/community/groups/{groupId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // A fresh header copy keeps per-call values out of the shared defaults. DefaultHeader
            // must not already contain Accept.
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

            // The null checks above guarantee these path entries are always added.
            if (groupId != null) localVarPathParams.Add("groupId", Configuration.ApiClient.ParameterToString(groupId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The query token is optional. The bearer header below is set independently of it.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (OAuth2redirect) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // The indexer replaces any default Authorization header.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // The synchronous call blocks and cannot be cancelled.
                localVarResponse = Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.GET, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // The response is always null in this handler. A null from the factory
                    // rethrows the original exception.
                    Exception exception = ExceptionFactory("GetGroup", localVarResponse, ex);
                    if (exception != null) throw exception;
                    if (ex != null) throw;
                }
                else throw;
            }

            HttpStatusCode status = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // Status errors come out only through the factory. Otherwise the body is
                // deserialized regardless of status.
                Exception exception = ExceptionFactory("GetGroup", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Multi-valued headers are comma-joined into one entry per name.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<EsriWorkflowModelsRestGroupRoleMembership>((int)status, localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), (EsriWorkflowModelsRestGroupRoleMembership)Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestGroupRoleMembership)));

        }

        /// <summary>
        /// Async: Get Group
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <value>Route solver result</value>
        /// <param name="groupId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token">OAuth token (optional if already implicitly part of a SSO session)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of EsriWorkflowModelsRestGroupRoleMembership</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestGroupRoleMembership> GetGroupAsync(string groupId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // This forwards the cancellation token and returns only Data.
            ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestGroupRoleMembership> localVarResponse = await GetGroupWithHttpInfoAsync(groupId, orgId, itemId, token, cancellationToken);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Async: Get Group
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <value>Route solver result</value>
        /// <param name="groupId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token">OAuth token (optional if already implicitly part of a SSO session)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse (EsriWorkflowModelsRestGroupRoleMembership)</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestGroupRoleMembership>> GetGroupWithHttpInfoAsync(string groupId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // verify the required parameter 'groupId' is set
            if (groupId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'groupId' when calling RoutesApi->GetGroup");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetGroup");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetGroup");

            // This is the same route as the synchronous GetGroup, and the two must stay in step.
            var localVarPath = "/{orgId}/{itemId}/community/groups/{groupId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // The per-call header copy must not start with an Accept entry.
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

            if (groupId != null) localVarPathParams.Add("groupId", Configuration.ApiClient.ParameterToString(groupId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token query parameter is added only when given.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (OAuth2redirect) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // The bearer header overwrites any default Authorization entry.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // Cancellation is passed through, so a cancelled request throws into the catch
                // below.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.GET, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // localVarResponse is null here. A null from the factory keeps the original
                    // exception.
                    Exception exception = ExceptionFactory("GetGroup", localVarResponse, ex);
                    if (exception != null) throw exception;
                    if (ex != null) throw;
                }
                else throw;
            }

            HttpStatusCode status = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // A null exception tells the factory to judge the status code alone.
                Exception exception = ExceptionFactory("GetGroup", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Data is deserialized even for non-success statuses when no factory raises.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<EsriWorkflowModelsRestGroupRoleMembership>((int)status, localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), (EsriWorkflowModelsRestGroupRoleMembership)Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestGroupRoleMembership)));

        }

        /// <summary>
        /// Get Job Template
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <value>Route solver result</value>
        /// <param name="jobTemplateId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token">OAuth token (optional if already implicitly part of a SSO session)</param>
        /// <returns>EsriWorkflowModelsRestJobTemplate</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobTemplate GetJobTemplate(string jobTemplateId, string orgId, string itemId, string token = null)
        {
            // Only Data is returned, and the status and headers are discarded.
            ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobTemplate> localVarResponse = GetJobTemplateWithHttpInfo(jobTemplateId, orgId, itemId, token);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Get Job Template
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <value>Route solver result</value>
        /// <param name="jobTemplateId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token">OAuth token (optional if already implicitly part of a SSO session)</param>
        /// <returns>ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse of EsriWorkflowModelsRestJobTemplate</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobTemplate> GetJobTemplateWithHttpInfo(string jobTemplateId, string orgId, string itemId, string token = null)
        {
            // verify the required parameter 'jobTemplateId' is set
            if (jobTemplateId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'jobTemplateId' when calling RoutesApi->GetJobTemplate");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetJobTemplate");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetJobTemplate");

            // All three path values are required, with jobTemplateId as the last segment.
            var localVarPath = "/{orgId}/{itemId}/jobTemplates/{jobTemplateId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // The header copy must not already contain Accept, because Add below would throw.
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

            // These guards always pass after the null checks above.
            if (jobTemplateId != null) localVarPathParams.Add("jobTemplateId", Configuration.ApiClient.ParameterToString(jobTemplateId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (OAuth2redirect) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // The configured AccessToken is sent as a bearer header, alongside any token query
                // parameter.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // This call blocks and has no cancellation support.
                localVarResponse = Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.GET, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // The response is always null at this point. A null from the factory rethrows
                    // the original.
                    Exception exception = ExceptionFactory("GetJobTemplate", localVarResponse, ex);
                    if (exception != null) throw exception;
                    if (ex != null) throw;
                }
                else throw;
            }

            HttpStatusCode status = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // Error statuses become exceptions only through the factory.
                Exception exception = ExceptionFactory("GetJobTemplate", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // The body is deserialized whatever the status, with headers comma-joined per name.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<EsriWorkflowModelsRestJobTemplate>((int)status, localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), (EsriWorkflowModelsRestJobTemplate)Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestJobTemplate)));

        }

        /// <summary>
        /// Async: Get Job Template
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <value>Route solver result</value>
        /// <param name="jobTemplateId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token">OAuth token (optional if already implicitly part of a SSO session)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of EsriWorkflowModelsRestJobTemplate</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobTemplate> GetJobTemplateAsync(string jobTemplateId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // The cancellation token is forwarded, and only the template body is returned.
            ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobTemplate> localVarResponse = await GetJobTemplateWithHttpInfoAsync(jobTemplateId, orgId, itemId, token, cancellationToken);
            return localVarResponse.Data;

        }
    }
}
