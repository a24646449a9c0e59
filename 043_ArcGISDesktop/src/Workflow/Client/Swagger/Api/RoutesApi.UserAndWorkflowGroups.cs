using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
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
        /// Shows the version of a diagram after running upgrade
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="diagramId"></param>
        /// <param name="diagramVersion"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token">A unique access token generated from the ArcGIS Portal. The token is required by the service when the user calls it from JavaScript or when they call a secured resource using the HTTP GET method. (optional)</param>
        /// <returns>EsriWorkflowModelsRestDiagramUpgradedDiagramResponse</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<EsriWorkflowModelsRestDiagramUpgradedDiagramResponse> GetUpgradedDiagramVersionWithHttpInfo(string diagramId, int diagramVersion, string orgId, string itemId, string token = null)
        {
            // verify the required parameter 'diagramId' is set
            if (diagramId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'diagramId' when calling RoutesApi->GetUpgradedDiagramVersion");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetUpgradedDiagramVersion");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetUpgradedDiagramVersion");

            // Each {name} placeholder must match a key added to pathParams below. A placeholder
            // with no matching key is not substituted by anything shown here.
            var path = "/{orgId}/{itemId}/diagrams/{diagramId}/{diagramVersion}/upgraded";
            var pathParams = new Dictionary<String, String>();
            var queryParams = new List<System.Collections.Generic.KeyValuePair<String, String>>();
            var formParams = new Dictionary<String, String>();
            var fileParams = new Dictionary<String, String>();
            // GET sends no body, so the form, file and body slots stay empty. They exist only
            // because CallApi takes them positionally.
            Object postBody = null;

            // The defaults are copied so that the per-call Accept and Authorization entries never
            // leak into Configuration.DefaultHeader and reach other requests.
            var headerParams = new Dictionary<String, String>(Configuration.DefaultHeader);

            // to determine the Content-Type header
            String[] httpContentTypes = new String[] {
            };
            // The list is empty because a GET has no body to describe. Whatever
            // SelectHeaderContentType returns for an empty list is passed through unchanged.
            String httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);


            // to determine the Accept header
            String[] httpHeaderAccepts = new String[] {
                "application/json"
            };
            String httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(httpHeaderAccepts);
            // Dictionary.Add throws ArgumentException if DefaultHeader already holds an "Accept"
            // key. Keep Accept out of the defaults, or switch this to the indexer.
            if (httpHeaderAccept != null)
                headerParams.Add("Accept", httpHeaderAccept);

            // The earlier checks guarantee these strings are non-null, so these guards never skip.
            // Empty strings are not rejected and produce an empty path segment.
            if (diagramId != null) pathParams.Add("diagramId", Configuration.ApiClient.ParameterToString(diagramId)); // path parameter
            // diagramVersion is a value type, so it is always present. Zero or negative versions
            // are formatted and sent as they are.
            pathParams.Add("diagramVersion", Configuration.ApiClient.ParameterToString(diagramVersion)); // path parameter
            if (orgId != null) pathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) pathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token goes in the query string and is independent of the bearer header. When
            // both are set, both are sent.
            if (token != null) queryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // The indexer overwrites any Authorization entry copied from DefaultHeader, so a
                // configured AccessToken always wins. An empty or null AccessToken leaves whatever
                // the defaults carried.
                headerParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            EsriHttpResponseMessage localVarResponse = null;
            try {
            // make the HTTP request
            localVarResponse = (EsriHttpResponseMessage) Configuration.ApiClient.CallApi(path,
                EsriHttpMethod.GET, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);
            } catch(Exception ex) {
                // The request threw before any response arrived, so localVarResponse is still null
                // here and the factory sees only the caught exception. If the factory returns an
                // exception, that one is thrown in place of the original.
                if (ExceptionFactory != null)
                {
                    Exception transformed = ExceptionFactory("GetUpgradedDiagramVersion", localVarResponse, ex);
                    if (transformed != null) {
                       throw transformed;
                    } else if (ex != null) {
                       // When the factory declines to map the error, a bare rethrow keeps the
                       // original exception and its stack trace intact.
                       throw;
                    }
                }
                else throw;
            }
            // This line is reached only when CallApi returned, because every catch path above
            // throws. A failed cast to EsriHttpResponseMessage also lands in that catch.
            var statusCode = localVarResponse.StatusCode;
            // This is the only point where an HTTP error status can become an exception. The
            // factory gets every response with a null exception. Without a factory, any status
            // code, including 4xx and 5xx, falls through and the body is deserialized as if it
            // succeeded.
            if (ExceptionFactory != null)
            {
                Exception transformed = ExceptionFactory("GetUpgradedDiagramVersion", localVarResponse, null);
                if (transformed != null)
                {
                    throw transformed;
                }
            }

            // Multi-valued headers are flattened into one comma-joined string per name, so two
            // values "a" and "b" become "a,b". Callers cannot tell a single value that contains a
            // comma from several values.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<EsriWorkflowModelsRestDiagramUpgradedDiagramResponse>((int)statusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), 
                (EsriWorkflowModelsRestDiagramUpgradedDiagramResponse) Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestDiagramUpgradedDiagramResponse)));
            
        }

        /// <summary>
        /// Shows the version of a diagram after running upgrade
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="diagramId"></param>
        /// <param name="diagramVersion"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token">A unique access token generated from the ArcGIS Portal. The token is required by the service when the user calls it from JavaScript or when they call a secured resource using the HTTP GET method. (optional)</param>
        /// <returns>EsriWorkflowModelsRestDiagramUpgradedDiagramResponse</returns>
        public async System.Threading.Tasks.Task<EsriWorkflowModelsRestDiagramUpgradedDiagramResponse> GetUpgradedDiagramVersionAsync (string diagramId, int diagramVersion, string orgId, string itemId, string token = null, CancellationToken cancellationToken = default(CancellationToken)) 
        {
             // Only the deserialized body is returned. Status code and headers are dropped, and
             // all validation and error mapping happen in the WithHttpInfo call.
             var localVarResponse = await GetUpgradedDiagramVersionWithHttpInfoAsync(diagramId, diagramVersion, orgId, itemId, token, cancellationToken);
             return localVarResponse.Data;

        }

        /// <summary>
        /// Shows the version of a diagram after running upgrade
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="diagramId"></param>
        /// <param name="diagramVersion"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token">A unique access token generated from the ArcGIS Portal. The token is required by the service when the user calls it from JavaScript or when they call a secured resource using the HTTP GET method. (optional)</param>
        /// <returns>Task of ApiResponse (EsriWorkflowModelsRestDiagramUpgradedDiagramResponse)</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<EsriWorkflowModelsRestDiagramUpgradedDiagramResponse>> GetUpgradedDiagramVersionWithHttpInfoAsync (string diagramId, int diagramVersion, string orgId, string itemId, string token = null, CancellationToken cancellationToken = default(CancellationToken)) 
        {
            // verify the required parameter 'diagramId' is set
            if (diagramId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'diagramId' when calling RoutesApi->GetUpgradedDiagramVersion");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetUpgradedDiagramVersion");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetUpgradedDiagramVersion");

            // This must stay identical to the synchronous path template, or the two forms of the
            // call would reach different routes.
            var path = "/{orgId}/{itemId}/diagrams/{diagramId}/{diagramVersion}/upgraded";
            var pathParams = new Dictionary<String, String>();
            var queryParams = new List<System.Collections.Generic.KeyValuePair<String, String>>();
            var formParams = new Dictionary<String, String>();
            var fileParams = new Dictionary<String, String>();
            Object postBody = null;

            // The defaults are copied per call so that concurrent async requests never share or
            // mutate one header dictionary.
            var headerParams = new Dictionary<String, String>(Configuration.DefaultHeader);

            // to determine the Content-Type header
            String[] httpContentTypes = new String[] {
            };
            String httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);

            // to determine the Accept header
            String[] httpHeaderAccepts = new String[] {
                "application/json"
            };
            String httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(httpHeaderAccepts);
            if (httpHeaderAccept != null)
                headerParams.Add("Accept", httpHeaderAccept);

            if (diagramId != null) pathParams.Add("diagramId", Configuration.ApiClient.ParameterToString(diagramId)); // path parameter
            pathParams.Add("diagramVersion", Configuration.ApiClient.ParameterToString(diagramVersion)); // path parameter
            if (orgId != null) pathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) pathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) queryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // This overwrites any Authorization header taken from DefaultHeader. It applies
                // only when AccessToken is non-empty.
                headerParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // The request is awaited inside the try, so network failures and cancellation surface
            // in this catch with a null response.
            EsriHttpResponseMessage localVarResponse = null;
            try {
            // make the HTTP request
            localVarResponse = await Configuration.ApiClient.CallApiAsync(path,
                EsriHttpMethod.GET, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType, cancellationToken);
            } catch(Exception ex) {
                if (ExceptionFactory != null)
                {
                    // The response is still null here. A cancellation exception from the token is
                    // also passed through the factory and may be replaced by its result.
                    Exception transformed = ExceptionFactory("GetUpgradedDiagramVersion", localVarResponse, ex);
                    if (transformed != null) {
                       throw transformed;
                    } else if (ex != null) {
                       throw;
                    }
                }
                else throw;
            }
            
            // The response is reached only after CallApiAsync completed, because every catch
            // branch above throws.
            var statusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // Status-based errors are mapped only when a factory is set. Otherwise a failure
                // status still reaches deserialization.
                Exception transformed = ExceptionFactory("GetUpgradedDiagramVersion", localVarResponse, null);
                if (transformed != null)
                {
                    throw transformed;
                }
            }

            // Header values are comma-joined per name, the same as in the synchronous form.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<EsriWorkflowModelsRestDiagramUpgradedDiagramResponse>((int)statusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (EsriWorkflowModelsRestDiagramUpgradedDiagramResponse) Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestDiagramUpgradedDiagramResponse)));
            
        }

        /// <summary>
        /// Shows details about the Users a user username
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="username"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token">A unique access token generated from the ArcGIS Portal. The token is required by the service when the user calls it from JavaScript or when they call a secured resource using the HTTP GET method. (optional)</param>
        /// <returns>EsriWorkflowModelsRestUser</returns>
        public EsriWorkflowModelsRestUser GetUser (string username, string orgId, string itemId, string token = null)
        {
             // Returns the body only. A failure status without an ExceptionFactory yields whatever
             // Deserialize produced for the error body.
             var localVarResponse = GetUserWithHttpInfo(username, orgId, itemId, token);
             return localVarResponse.Data;
        }

        /// <summary>
        /// Shows details about the Users a user username
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="username"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token">A unique access token generated from the ArcGIS Portal. The token is required by the service when the user calls it from JavaScript or when they call a secured resource using the HTTP GET method. (optional)</param>
        /// <returns>EsriWorkflowModelsRestUser</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<EsriWorkflowModelsRestUser> GetUserWithHttpInfo(string username, string orgId, string itemId, string token = null)
        {
            // verify the required parameter 'username' is set
            if (username == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'username' when calling RoutesApi->GetUser");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetUser");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetUser");

            // The username is inserted as one path segment. Its encoding is left to
            // ParameterToString and CallApi.
            var path = "/{orgId}/{itemId}/community/users/{username}";
            var pathParams = new Dictionary<String, String>();
            var queryParams = new List<System.Collections.Generic.KeyValuePair<String, String>>();
            var formParams = new Dictionary<String, String>();
            var fileParams = new Dictionary<String, String>();
            Object postBody = null;

            var headerParams = new Dictionary<String, String>(Configuration.DefaultHeader);

            // to determine the Content-Type header
            String[] httpContentTypes = new String[] {
            };
            String httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);


            // to determine the Accept header
            String[] httpHeaderAccepts = new String[] {
                "application/json"
            };
            String httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(httpHeaderAccepts);
            if (httpHeaderAccept != null)
                headerParams.Add("Accept", httpHeaderAccept);

            // Null was rejected above, so this always adds the segment. An empty username is still
            // sent.
            if (username != null) pathParams.Add("username", Configuration.ApiClient.ParameterToString(username)); // path parameter
            if (orgId != null) pathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) pathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) queryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // This replaces any default Authorization header. It applies only when AccessToken
                // is non-empty.
                headerParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            EsriHttpResponseMessage localVarResponse = null;
            try {
            // make the HTTP request
            localVarResponse = (EsriHttpResponseMessage) Configuration.ApiClient.CallApi(path,
                EsriHttpMethod.GET, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);
            } catch(Exception ex) {
                // The response is null at this point. The factory can map only the transport
                // exception.
                if (ExceptionFactory != null)
                {
                    Exception transformed = ExceptionFactory("GetUser", localVarResponse, ex);
                    if (transformed != null) {
                       throw transformed;
                    } else if (ex != null) {
                       throw;
                    }
                }
                else throw;
            }
            var statusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // Every completed response goes through the factory. This is the only place a
                // non-success status is turned into an exception.
                Exception transformed = ExceptionFactory("GetUser", localVarResponse, null);
                if (transformed != null)
                {
                    throw transformed;
                }
            }

            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<EsriWorkflowModelsRestUser>((int)statusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), 
                (EsriWorkflowModelsRestUser) Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestUser)));
            
        }

        /// <summary>
        /// Shows details about the Users a user username
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="username"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token">A unique access token generated from the ArcGIS Portal. The token is required by the service when the user calls it from JavaScript or when they call a secured resource using the HTTP GET method. (optional)</param>
        /// <returns>EsriWorkflowModelsRestUser</returns>
        public async System.Threading.Tasks.Task<EsriWorkflowModelsRestUser> GetUserAsync (string username, string orgId, string itemId, string token = null, CancellationToken cancellationToken = default(CancellationToken)) 
        {
             // The cancellation token flows through to CallApiAsync. Status and headers are
             // discarded here.
             var localVarResponse = await GetUserWithHttpInfoAsync(username, orgId, itemId, token, cancellationToken);
             return localVarResponse.Data;

        }

        /// <summary>
        /// Shows details about the Users a user username
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="username"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token">A unique access token generated from the ArcGIS Portal. The token is required by the service when the user calls it from JavaScript or when they call a secured resource using the HTTP GET method. (optional)</param>
        /// <returns>Task of ApiResponse (EsriWorkflowModelsRestUser)</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<EsriWorkflowModelsRestUser>> GetUserWithHttpInfoAsync (string username, string orgId, string itemId, string token = null, CancellationToken cancellationToken = default(CancellationToken))
        {

            // verify the required parameter 'username' is set
            if (username == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'username' when calling RoutesApi->GetUser");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetUser");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetUser");

            var path = "/{orgId}/{itemId}/community/users/{username}";
            var pathParams = new Dictionary<String, String>();
            var queryParams = new List<System.Collections.Generic.KeyValuePair<String, String>>();
            var formParams = new Dictionary<String, String>();
            var fileParams = new Dictionary<String, String>();
            Object postBody = null;

            var headerParams = new Dictionary<String, String>(Configuration.DefaultHeader);

            // to determine the Content-Type header
            String[] httpContentTypes = new String[] {
            };
            String httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);

            // to determine the Accept header
            String[] httpHeaderAccepts = new String[] {
                "application/json"
            };
            String httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(httpHeaderAccepts);
            if (httpHeaderAccept != null)
                headerParams.Add("Accept", httpHeaderAccept);

            if (username != null) pathParams.Add("username", Configuration.ApiClient.ParameterToString(username)); // path parameter
            if (orgId != null) pathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) pathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) queryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // This replaces any default Authorization header. It applies only when AccessToken
                // is non-empty.
                headerParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            EsriHttpResponseMessage localVarResponse = null;
            try {
            // make the HTTP request
            localVarResponse = await Configuration.ApiClient.CallApiAsync(path,
                EsriHttpMethod.GET, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType, cancellationToken);
            } catch(Exception ex) {
                // The awaited call failed, so the response is null. A factory result of null leads
                // to a rethrow of the original exception.
                if (ExceptionFactory != null)
                {
                    Exception transformed = ExceptionFactory("GetUser", localVarResponse, ex);
                    if (transformed != null) {
                       throw transformed;
                    } else if (ex != null) {
                       throw;
                    }
                }
                else throw;
            }
            var statusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // Error statuses are mapped only here and only when a factory exists.
                Exception transformed = ExceptionFactory("GetUser", localVarResponse, null);
                if (transformed != null)
                {
                    throw transformed;
                }
            }

            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<EsriWorkflowModelsRestUser>((int)statusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), 
                (EsriWorkflowModelsRestUser) Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestUser)));
            
        }

        /// <summary>
        /// Shows details about the Groups
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token">A unique access token generated from the ArcGIS Portal. The token is required by the service when the user calls it from JavaScript or when they call a secured resource using the HTTP GET method. (optional)</param>
        /// <returns>Groups</returns>
        public Groups GetWorkflowGroups (string orgId, string itemId, string token = null)
        {
             // Returns only the deserialized Groups. Status and headers are dropped.
             var localVarResponse = GetWorkflowGroupsWithHttpInfo(orgId, itemId, token);
             return localVarResponse.Data;
        }

        /// <summary>
        /// Shows details about the Groups
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token">A unique access token generated from the ArcGIS Portal. The token is required by the service when the user calls it from JavaScript or when they call a secured resource using the HTTP GET method. (optional)</param>
        /// <returns>Groups</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<Groups> GetWorkflowGroupsWithHttpInfo(string orgId, string itemId, string token = null)
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetWorkflowGroups");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetWorkflowGroups");

            // The groups route takes no username, so only orgId and itemId must be supplied.
            var path = "/{orgId}/{itemId}/community/groups";
            var pathParams = new Dictionary<String, String>();
            var queryParams = new List<System.Collections.Generic.KeyValuePair<String, String>>();
            var formParams = new Dictionary<String, String>();
            var fileParams = new Dictionary<String, String>();
            Object postBody = null;

            var headerParams = new Dictionary<String, String>(Configuration.DefaultHeader);

            // to determine the Content-Type header
            String[] httpContentTypes = new String[] {
            };
            String httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);


            // to determine the Accept header
            String[] httpHeaderAccepts = new String[] {
                "application/json"
            };
            String httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(httpHeaderAccepts);
            if (httpHeaderAccept != null)
                headerParams.Add("Accept", httpHeaderAccept);

            if (orgId != null) pathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) pathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token is added to the query only when it is non-null. An empty string is still
            // sent as "token=".
            if (token != null) queryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // This replaces any default Authorization header. It applies only when AccessToken
                // is non-empty.
                headerParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            EsriHttpResponseMessage localVarResponse = null;
            try {
            // make the HTTP request
            localVarResponse = (EsriHttpResponseMessage) Configuration.ApiClient.CallApi(path,
                EsriHttpMethod.GET, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType);
            } catch(Exception ex) {
                // The response is null at this point. The factory can map only the transport
                // exception.
                if (ExceptionFactory != null)
                {
                    Exception transformed = ExceptionFactory("GetWorkflowGroups", localVarResponse, ex);
                    if (transformed != null) {
                       throw transformed;
                    } else if (ex != null) {
                       throw;
                    }
                }
                else throw;
            }
            var statusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // Every completed response goes through the factory. Without one, an error status
                // is deserialized as Groups.
                Exception transformed = ExceptionFactory("GetWorkflowGroups", localVarResponse, null);
                if (transformed != null)
                {
                    throw transformed;
                }
            }

            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<Groups>((int)statusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), 
                (Groups) Configuration.ApiClient.Deserialize(localVarResponse, typeof(Groups)));
            
        }

        /// <summary>
        /// Shows details about the Groups
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token">A unique access token generated from the ArcGIS Portal. The token is required by the service when the user calls it from JavaScript or when they call a secured resource using the HTTP GET method. (optional)</param>
        /// <returns>Groups</returns>
        public async System.Threading.Tasks.Task<Groups> GetWorkflowGroupsAsync (string orgId, string itemId, string token = null, CancellationToken cancellationToken = default(CancellationToken)) 
        {
             // Only the Groups body is returned. Cancellation is honoured by the inner call.
             var localVarResponse = await GetWorkflowGroupsWithHttpInfoAsync(orgId, itemId, token, cancellationToken);
             return localVarResponse.Data;

        }

        /// <summary>
        /// Shows details about the Groups
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token">A unique access token generated from the ArcGIS Portal. The token is required by the service when the user calls it from JavaScript or when they call a secured resource using the HTTP GET method. (optional)</param>
        /// <returns>Task of ApiResponse (Groups)</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<Groups>> GetWorkflowGroupsWithHttpInfoAsync (string orgId, string itemId, string token = null, CancellationToken cancellationToken = default(CancellationToken))
        {

            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetWorkflowGroups");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetWorkflowGroups");

            var path = "/{orgId}/{itemId}/community/groups";
            var pathParams = new Dictionary<String, String>();
            var queryParams = new List<System.Collections.Generic.KeyValuePair<String, String>>();
            var formParams = new Dictionary<String, String>();
            var fileParams = new Dictionary<String, String>();
            Object postBody = null;

            var headerParams = new Dictionary<String, String>(Configuration.DefaultHeader);

            // to determine the Content-Type header
            String[] httpContentTypes = new String[] {
            };
            String httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);

            // to determine the Accept header
            String[] httpHeaderAccepts = new String[] {
                "application/json"
            };
            String httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(httpHeaderAccepts);
            if (httpHeaderAccept != null)
                headerParams.Add("Accept", httpHeaderAccept);

            if (orgId != null) pathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) pathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) queryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // This replaces any default Authorization header. It applies only when AccessToken
                // is non-empty.
                headerParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            EsriHttpResponseMessage localVarResponse = null;
            try {
            // make the HTTP request
            localVarResponse = await Configuration.ApiClient.CallApiAsync(path,
                EsriHttpMethod.GET, queryParams, postBody, headerParams, formParams, fileParams,
                pathParams, httpContentType, cancellationToken);
            } catch(Exception ex) {
                // The response is null at this point. The factory can map only the transport
                // exception.
                if (ExceptionFactory != null)
                {
                    Exception transformed = ExceptionFactory("GetWorkflowGroups", localVarResponse, ex);
                    if (transformed != null) {
                       throw transformed;
                    } else if (ex != null) {
                       throw;
                    }
                }
                else throw;
            }
            
            var statusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // Every completed response goes through the factory. Without one, an error status
                // is deserialized as Groups.
                Exception transformed = ExceptionFactory("GetWorkflowGroups", localVarResponse, null);
                if (transformed != null)
                {
                    throw transformed;
                }
            }

            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<Groups>((int)statusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (Groups) Configuration.ApiClient.Deserialize(localVarResponse, typeof(Groups)));
            
        }

        /// <summary>
        /// Gets details about the Workflow Item
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token">A unique access token generated from the ArcGIS Portal. The token is required by the service when the user calls it from JavaScript or when they call a secured resource using the HTTP GET method. (optional)</param>
        /// <returns>EsriWorkflowModelsRestItemDetails</returns>
        public EsriWorkflowModelsRestItemDetails GetWorkflowItem(string orgId, string itemId, string token = null)
        {
            // Returns only the body, so the status code and headers from the full response are
            // discarded.
            return GetWorkflowItemWithHttpInfo(orgId, itemId, token).Data;
        }
    }
}
