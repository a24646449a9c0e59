using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Core;

using ArcGIS.Desktop.Workflow.Client.Swagger.Client;
using ArcGIS.Desktop.Workflow.Client.Swagger.CodeGenClientUtilities;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    internal partial class JobsApi : IJobsApi, ArcGIS.Desktop.Workflow.Client.Swagger.Client.IApiAccessor
    {
        /// <summary>
        /// Provides statistics about different job types and job statuses in a user item. Requires access to the jobs. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobStatisticsQuery">Filtering parameter used to get statistics. Only jobType and startTime of this query is considered while calculating statistics. (optional)</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Task of EsriWorkflowModelsRestJobStatistics</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobStatistics>> JobStatisticsWithHttpInfoAsync(string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobStatisticsQuery esriWorkflowModelsRestJobStatisticsQuery = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->JobStatistics");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->JobStatistics");

            // The doubled braces inside the interpolated string are escapes, so the path stays the
            // literal template "/{orgId}/{itemId}/jobs/statistics". The placeholders are filled
            // later from localVarPathParams. If you drop the '$', single braces would be needed;
            // keeping '$' with single braces would look for locals and break compilation.
            var localVarPath = $"/{{orgId}}/{{itemId}}/jobs/statistics";
            var localVarPathParams = new Dictionary<string, string>();
            var localVarQueryParams = new List<KeyValuePair<string, string>>();
            // The default headers are copied into a new dictionary, so the Accept and
            // Authorization entries added below stay with this request and never change
            // Configuration.DefaultHeader.
            var localVarHeaderParams = new Dictionary<string, string>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<string, string>();
            var localVarFileParams = new Dictionary<string, string>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
                    "application/json"
                };
            // The selected Content-Type goes to CallApiAsync on its own and is never put into
            // localVarHeaderParams.
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                    "application/json"
                };
            // When SelectHeaderAccept returns null, no Accept header is sent. Add throws if
            // DefaultHeader already holds an "Accept" key, so the defaults must not contain one.
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The empty first argument is the collection format. Token is a plain string, so it
            // gives one "token" pair in the query string. A null token adds nothing.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // Any non-null query object is serialized to JSON. When it is null, the body stays
            // null and the POST goes out without a JSON payload.
            if (esriWorkflowModelsRestJobStatisticsQuery != null && esriWorkflowModelsRestJobStatisticsQuery.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestJobStatisticsQuery); // http body (model) parameter
            }
            else
            {
                localVarPostBody = esriWorkflowModelsRestJobStatisticsQuery; // byte array
            }

            // authentication (esrioauth) required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // The indexer is used, not Add, so this bearer value replaces any Authorization
                // entry copied from DefaultHeader. An empty or null AccessToken leaves that copied
                // entry, if any, unchanged.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            // Only the transport call is wrapped. Exceptions from Deserialize or from building the
            // result below reach the caller without going through ExceptionFactory.
            try
            {
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
                    
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // Inside this catch, localVarResponse is still null because the awaited
                    // assignment never finished. The factory therefore gets a null response
                    // together with the caught exception.
                    Exception exception = ExceptionFactory("JobStatistics", localVarResponse, ex);
                    // A null result from the factory means "no replacement", and the bare throw
                    // rethrows the original exception with its stack trace intact.
                    if (exception != null) throw exception; else if (ex != null) throw;
                }
                else throw;
            }
            var localVarStatusCode = localVarResponse.StatusCode;
            // The factory runs a second time on every completed response, with a null exception.
            // This is where HTTP error status codes can become exceptions. With no factory set, a
            // non-success status comes back as an ordinary ApiResponse.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("JobStatistics", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Multi-valued headers are flattened into one comma-joined string. For example, values
            // "a" and "b" become "a,b". The body is cast to the model type, so a deserializer
            // result of another type throws InvalidCastException.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobStatistics>((int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobStatistics
                )Configuration.ApiClient.Deserialize(localVarResponse, typeof(ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobStatistics)));
            
        }

        /// <summary>
        /// Perform the specified action on the specified collection of job items. Only items for jobs of types that support the specified operation will be acted on. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobManageBody"> (optional)</param>
        /// <returns>Success</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success ManageJobs(string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobManageBody esriWorkflowModelsRestJobManageBody = null)
        {
            // Only Data is returned; the status code and headers are dropped. Call
            // ManageJobsWithHttpInfo when they are needed.
            ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success> localVarResponse = ManageJobsWithHttpInfo(orgId, itemId, token, esriWorkflowModelsRestJobManageBody);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Perform the specified action on the specified collection of job items. Only items for jobs of types that support the specified operation will be acted on. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobManageBody"> (optional)</param>
        /// <returns>ApiResponse of Success</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success> ManageJobsWithHttpInfo(string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobManageBody esriWorkflowModelsRestJobManageBody = null)
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->ManageJobs");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->ManageJobs");

            // The escaped braces keep "{orgId}" and "{itemId}" as literal placeholders for
            // ApiClient to replace from localVarPathParams.
            var localVarPath = $"/{{orgId}}/{{itemId}}/jobs/manage";
            var localVarPathParams = new Dictionary<string, string>();
            var localVarQueryParams = new List<KeyValuePair<string, string>>();
            // This is a per-call copy, so headers added below do not leak into
            // Configuration.DefaultHeader or into other requests.
            var localVarHeaderParams = new Dictionary<string, string>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<string, string>();
            var localVarFileParams = new Dictionary<string, string>();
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
            // Add throws on a duplicate key, so this relies on DefaultHeader having no "Accept"
            // entry.
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token goes in the query string only when non-null. It does not stand in for the
            // bearer header set below; both can be sent together.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // A null manage body leaves localVarPostBody null, so the POST is sent with no JSON
            // content.
            if (esriWorkflowModelsRestJobManageBody != null && esriWorkflowModelsRestJobManageBody.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestJobManageBody); // http body (model) parameter
            }
            else
            {
                localVarPostBody = esriWorkflowModelsRestJobManageBody; // byte array
            }

            // authentication (esrioauth) required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // The indexer overwrites any Authorization value from DefaultHeader whenever
                // AccessToken is non-empty.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // This is the blocking transport call. It takes no cancellation token, unlike
                // ManageJobsWithHttpInfoAsync.
                localVarResponse = Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
                    
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // The response passed here is always null, because CallApi threw before the
                    // assignment.
                    Exception exception = ExceptionFactory("ManageJobs", localVarResponse, ex);
                    // If the factory returns null, the original exception is rethrown unchanged.
                    if (exception != null) throw exception; else if (ex != null) throw;
                }
                else throw;
            }
            var localVarStatusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // Every completed response goes through the factory, which decides whether a
                // status code counts as a failure. Without it, error statuses are returned as
                // data.
                Exception exception = ExceptionFactory("ManageJobs", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Header values are comma-joined per key, and the body is cast to Success after
            // deserialization.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success>((int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success
                )Configuration.ApiClient.Deserialize(localVarResponse, typeof(ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success)));
            
        }

        /// <summary>
        /// Perform the specified action on the specified collection of job items. Only items for jobs of types that support the specified operation will be acted on. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobManageBody"> (optional)</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Task of Success</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success> ManageJobsAsync(string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobManageBody esriWorkflowModelsRestJobManageBody = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
             // This awaits the full response and keeps only Data. The cancellation token is passed
             // through to the transport.
             ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success> localVarResponse = await ManageJobsWithHttpInfoAsync(orgId, itemId, token, esriWorkflowModelsRestJobManageBody, cancellationToken);
             return localVarResponse.Data;

        }

        /// <summary>
        /// Perform the specified action on the specified collection of job items. Only items for jobs of types that support the specified operation will be acted on. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobManageBody"> (optional)</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Task of ApiResponse (Success)</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success>> ManageJobsWithHttpInfoAsync(string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobManageBody esriWorkflowModelsRestJobManageBody = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->ManageJobs");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->ManageJobs");

            // The path is the same template as the synchronous ManageJobs. Both variants must
            // change together or they will hit different endpoints.
            var localVarPath = $"/{{orgId}}/{{itemId}}/jobs/manage";
            var localVarPathParams = new Dictionary<string, string>();
            var localVarQueryParams = new List<KeyValuePair<string, string>>();
            // A fresh copy is made per call, so concurrent async calls do not share or mutate one
            // header dictionary.
            var localVarHeaderParams = new Dictionary<string, string>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<string, string>();
            var localVarFileParams = new Dictionary<string, string>();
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
            // This relies on DefaultHeader holding no "Accept" key, because Add throws on
            // duplicates.
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // A null body is sent as no content. Any model instance is serialized first.
            if (esriWorkflowModelsRestJobManageBody != null && esriWorkflowModelsRestJobManageBody.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestJobManageBody); // http body (model) parameter
            }
            else
            {
                localVarPostBody = esriWorkflowModelsRestJobManageBody; // byte array
            }

            // authentication (esrioauth) required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // The bearer token overrides any copied Authorization header whenever AccessToken
                // is non-empty.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // Cancellation is honoured only during this transport call. Once the response
                // arrives, the factory checks and deserialization run without checking the token.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
                    
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // localVarResponse is null here, because the awaited call faulted before
                    // assigning it.
                    Exception exception = ExceptionFactory("ManageJobs", localVarResponse, ex);
                    // A null factory result means the original exception is rethrown with its
                    // stack trace.
                    if (exception != null) throw exception; else if (ex != null) throw;
                }
                else throw;
            }
            var localVarStatusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // The factory is called again with no exception, so status-code failures on a
                // received response can be raised here.
                Exception exception = ExceptionFactory("ManageJobs", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Header values are comma-joined, and the deserialized body is cast to Success.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success>((int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success
                )Configuration.ApiClient.Deserialize(localVarResponse, typeof(ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success)));
            
        }

        /// <summary>
        /// Returns jobs in the specified user item that the user has access to. Filtering options were used to query and return specific jobs.  When fields are specified (using the &#39;fields&#39; parameter),  only those fields that are specified are returned in the response. This would be beneficial when the largecomplex dataset is returned in the response and use of the specified field would reduce the size of the response. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobQuery"> (optional)</param>
        /// <returns>EsriWorkflowModelsRestJobQueryResult</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobQueryResult SearchJobs(string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobQuery esriWorkflowModelsRestJobQuery = null)
        {
            // Only the query result body is returned. Status and headers are available from
            // SearchJobsWithHttpInfo.
            ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobQueryResult> localVarResponse = SearchJobsWithHttpInfo(orgId, itemId, token, esriWorkflowModelsRestJobQuery);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Returns jobs in the specified user item that the user has access to. Filtering options were used to query and return specific jobs.  When fields are specified (using the &#39;fields&#39; parameter),  only those fields that are specified are returned in the response. This would be beneficial when the largecomplex dataset is returned in the response and use of the specified field would reduce the size of the response. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobQuery"> (optional)</param>
        /// <returns>ApiResponse of EsriWorkflowModelsRestJobQueryResult</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobQueryResult> SearchJobsWithHttpInfo(string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobQuery esriWorkflowModelsRestJobQuery = null)
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->SearchJobs");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->SearchJobs");

            // The search is a POST with a JSON filter body rather than a GET, so the filter is not
            // limited by query-string length. The braces are escaped template placeholders.
            var localVarPath = $"/{{orgId}}/{{itemId}}/jobs/search";
            var localVarPathParams = new Dictionary<string, string>();
            var localVarQueryParams = new List<KeyValuePair<string, string>>();
            // This is a per-request copy of the defaults, so added headers never reach
            // Configuration.DefaultHeader.
            var localVarHeaderParams = new Dictionary<string, string>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<string, string>();
            var localVarFileParams = new Dictionary<string, string>();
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
            // Add throws if DefaultHeader already has "Accept".
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // A null query sends no body, leaving it to the service to apply its default search.
            if (esriWorkflowModelsRestJobQuery != null && esriWorkflowModelsRestJobQuery.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestJobQuery); // http body (model) parameter
            }
            else
            {
                localVarPostBody = esriWorkflowModelsRestJobQuery; // byte array
            }

            // authentication (esrioauth) required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // This replaces any Authorization value copied from the defaults whenever
                // AccessToken is non-empty.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // This is a blocking call with no cancellation.
                localVarResponse = Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
                    
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // The response argument is always null on this path.
                    Exception exception = ExceptionFactory("SearchJobs", localVarResponse, ex);
                    // A null factory result rethrows the original exception unchanged.
                    if (exception != null) throw exception; else if (ex != null) throw;
                }
                else throw;
            }
            var localVarStatusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // This is the status-code check on a completed response, delegated to the factory.
                Exception exception = ExceptionFactory("SearchJobs", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Headers are comma-joined per key, and the body is cast to
            // EsriWorkflowModelsRestJobQueryResult.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobQueryResult>((int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobQueryResult
                )Configuration.ApiClient.Deserialize(localVarResponse, typeof(ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobQueryResult)));
            
        }

        /// <summary>
        /// Returns jobs in the specified user item that the user has access to. Filtering options were used to query and return specific jobs.  When fields are specified (using the &#39;fields&#39; parameter),  only those fields that are specified are returned in the response. This would be beneficial when the largecomplex dataset is returned in the response and use of the specified field would reduce the size of the response. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobQuery"> (optional)</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Task of EsriWorkflowModelsRestJobQueryResult</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobQueryResult> SearchJobsAsync(string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobQuery esriWorkflowModelsRestJobQuery = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
             // This awaits the full response and returns only its Data. The cancellation token
             // flows through.
             ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobQueryResult> localVarResponse = await SearchJobsWithHttpInfoAsync(orgId, itemId, token, esriWorkflowModelsRestJobQuery, cancellationToken);
             return localVarResponse.Data;

        }

        /// <summary>
        /// Returns jobs in the specified user item that the user has access to. Filtering options were used to query and return specific jobs.  When fields are specified (using the &#39;fields&#39; parameter),  only those fields that are specified are returned in the response. This would be beneficial when the largecomplex dataset is returned in the response and use of the specified field would reduce the size of the response. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestJobQuery"> (optional)</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Task of ApiResponse (EsriWorkflowModelsRestJobQueryResult)</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobQueryResult>> SearchJobsWithHttpInfoAsync(string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobQuery esriWorkflowModelsRestJobQuery = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->SearchJobs");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->SearchJobs");

            // This must match the synchronous SearchJobs path template, since the two variants are
            // maintained side by side.
            var localVarPath = $"/{{orgId}}/{{itemId}}/jobs/search";
            var localVarPathParams = new Dictionary<string, string>();
            var localVarQueryParams = new List<KeyValuePair<string, string>>();
            // A per-call header copy keeps concurrent requests independent.
            var localVarHeaderParams = new Dictionary<string, string>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<string, string>();
            var localVarFileParams = new Dictionary<string, string>();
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
            // This relies on DefaultHeader having no "Accept" key, because Add throws on
            // duplicates.
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // A null query is sent as an empty body, and any model instance is JSON-serialized.
            if (esriWorkflowModelsRestJobQuery != null && esriWorkflowModelsRestJobQuery.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestJobQuery); // http body (model) parameter
            }
            else
            {
                localVarPostBody = esriWorkflowModelsRestJobQuery; // byte array
            }

            // authentication (esrioauth) required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // The bearer token replaces a copied Authorization header when AccessToken is
                // non-empty.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // The token cancels only the transport step. The later factory checks and
                // deserialization ignore it.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
                    
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // The response is null here because the await faulted.
                    Exception exception = ExceptionFactory("SearchJobs", localVarResponse, ex);
                    // The original exception is rethrown when the factory returns null.
                    if (exception != null) throw exception; else if (ex != null) throw;
                }
                else throw;
            }
            var localVarStatusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // The factory inspects every completed response and may turn its status into an
                // exception.
                Exception exception = ExceptionFactory("SearchJobs", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Headers are comma-joined per key, and the body is cast to the query result type.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobQueryResult>((int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobQueryResult
                )Configuration.ApiClient.Deserialize(localVarResponse, typeof(ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobQueryResult)));
            
        }

        /// <summary>
        /// Sets the location of a job. For name-based locations (placemarks and user locations), the reverse geocoder is called to convert the names to Geometry objects. Only commonly used tokens and properties are specified in the table below. Refer to the Native ResT Job Specification OpenAPI document for a complete list of all the available tokens.  &lt;/br&gt; &lt;table border&#x3D;1 width&#x3D;\&quot;1000\&quot;&gt; &lt;tr&gt; &lt;th width&#x3D;\&quot;50\&quot; rowspan&#x3D;1&gt;Token&lt;/th&gt; &lt;th width&#x3D;\&quot;50\&quot; rowspan&#x3D;1&gt;Value Type&lt;/th&gt; &lt;th width&#x3D;\&quot;300\&quot; rowspan&#x3D;1&gt;Description&lt;/th&gt; &lt;/tr&gt; &lt;tr&gt;&lt;td&gt;owningID&lt;/td&gt;&lt;td&gt;string&lt;br&gt;&lt;br&gt;&lt;br&gt;&lt;br&gt;&lt;/td&gt;&lt;td&gt;The user ID of the job owner.&lt;br&gt;&lt;br&gt;&lt;br&gt;&lt;br&gt;&lt;/td&gt;&lt;/tr&gt; &lt;tr&gt;&lt;td&gt;location&lt;/td&gt;&lt;td&gt;&lt;a href&#x3D;\&quot;./object%20model.html#JobLocation_Type_Definition\&quot;&gt;JobLocation&lt;/a&gt;&lt;/td&gt;&lt;td&gt;The job&#39;s spatial location.&lt;/td&gt;&lt;/tr&gt;&lt;/table&gt;&lt;/br&gt; Only jobs owned by the user may be updated, unless they are a member of a group that has group administrator privileges. In either case, they must also have \&quot;update-job-location\&quot; privilege (e.g. &#x27;manage_jobs&#x27;), which allows jobs to be updated. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestLocationBody"> (optional)</param>
        /// <returns>Success</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success SetJobLocation(string jobId, string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestLocationBody esriWorkflowModelsRestLocationBody = null)
        {
            // Only Data is returned. Use SetJobLocationWithHttpInfo to see the status and headers.
            ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success> localVarResponse = SetJobLocationWithHttpInfo(jobId, orgId, itemId, token, esriWorkflowModelsRestLocationBody);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Sets the location of a job. For name-based locations (placemarks and user locations), the reverse geocoder is called to convert the names to Geometry objects. Only commonly used tokens and properties are specified in the table below. Refer to the Native ResT Job Specification OpenAPI document for a complete list of all the available tokens.  &lt;/br&gt; &lt;table border&#x3D;1 width&#x3D;\&quot;1000\&quot;&gt; &lt;tr&gt; &lt;th width&#x3D;\&quot;50\&quot; rowspan&#x3D;1&gt;Token&lt;/th&gt; &lt;th width&#x3D;\&quot;50\&quot; rowspan&#x3D;1&gt;Value Type&lt;/th&gt; &lt;th width&#x3D;\&quot;300\&quot; rowspan&#x3D;1&gt;Description&lt;/th&gt; &lt;/tr&gt; &lt;tr&gt;&lt;td&gt;owningID&lt;/td&gt;&lt;td&gt;string&lt;br&gt;&lt;br&gt;&lt;br&gt;&lt;br&gt;&lt;/td&gt;&lt;td&gt;The user ID of the job owner.&lt;br&gt;&lt;br&gt;&lt;br&gt;&lt;br&gt;&lt;/td&gt;&lt;/tr&gt; &lt;tr&gt;&lt;td&gt;location&lt;/td&gt;&lt;td&gt;&lt;a href&#x3D;\&quot;./object%20model.html#JobLocation_Type_Definition\&quot;&gt;JobLocation&lt;/a&gt;&lt;/td&gt;&lt;td&gt;The job&#39;s spatial location.&lt;/td&gt;&lt;/tr&gt;&lt;/table&gt;&lt;/br&gt; Only jobs owned by the user may be updated, unless they are a member of a group that has group administrator privileges. In either case, they must also have \&quot;update-job-location\&quot; privilege (e.g. &#x27;manage_jobs&#x27;), which allows jobs to be updated. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestLocationBody"> (optional)</param>
        /// <returns>ApiResponse of Success</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success> SetJobLocationWithHttpInfo(string jobId, string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestLocationBody esriWorkflowModelsRestLocationBody = null)
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->SetJobLocation");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->SetJobLocation");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->SetJobLocation");

            // jobId is a third escaped placeholder inside the template. All three must have
            // matching keys in localVarPathParams, or the literal "{jobId}" would stay in the URL.
            var localVarPath = $"/{{orgId}}/{{itemId}}/jobs/{{jobId}}/location";
            var localVarPathParams = new Dictionary<string, string>();
            var localVarQueryParams = new List<KeyValuePair<string, string>>();
            // This is a per-call copy of the default headers, so the additions stay local.
            var localVarHeaderParams = new Dictionary<string, string>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<string, string>();
            var localVarFileParams = new Dictionary<string, string>();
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
            // Add throws if DefaultHeader already contains "Accept".
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // The key names must match the placeholder names in localVarPath exactly.
            if (jobId != null) localVarPathParams.Add("jobId", Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // With a null location body, the PUT carries no content.
            if (esriWorkflowModelsRestLocationBody != null && esriWorkflowModelsRestLocationBody.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestLocationBody); // http body (model) parameter
            }
            else
            {
                localVarPostBody = esriWorkflowModelsRestLocationBody; // byte array
            }

            // authentication (esrioauth) required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // The bearer token overrides any Authorization default when AccessToken is
                // non-empty.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // Unlike the other endpoints in this class, this one uses PUT, because it replaces
                // the job's location. The call blocks and cannot be cancelled.
                localVarResponse = Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.PUT, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
                    
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // The response is null here because CallApi threw.
                    Exception exception = ExceptionFactory("SetJobLocation", localVarResponse, ex);
                    // A null factory result rethrows the original exception with its stack intact.
                    if (exception != null) throw exception; else if (ex != null) throw;
                }
                else throw;
            }
            var localVarStatusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // This is the factory's status check on a completed PUT response.
                Exception exception = ExceptionFactory("SetJobLocation", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Headers are comma-joined per key, and the body is cast to Success.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success>((int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success
                )Configuration.ApiClient.Deserialize(localVarResponse, typeof(ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success)));
            
        }
    }
}
