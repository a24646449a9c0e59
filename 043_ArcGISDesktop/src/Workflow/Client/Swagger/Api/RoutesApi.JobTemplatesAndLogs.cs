using System;
using System.Configuration;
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
    internal partial class RoutesApi : IRoutesApi, IApiAccessor
    {

        /// <summary>
        /// Get Groups shared with the Job Template Returns sharing details for the user&#39;s specified Job Template ID.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">Unique Job Template Id</param>
        /// <param name="orgId">Unique Site ID</param>
        /// <param name="itemId">Unique Item ID</param>
        /// <param name="token">Portal Authentication token (optional)</param>
        /// <returns>GroupIds</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<GroupIds> GetJobTemplateShareDetailsWithHttpInfo(string jobTemplateId, string orgId, string itemId, string token = null)
        {
            // verify the required parameter 'jobTemplateId' is set
            if (jobTemplateId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'jobTemplateId' when calling RoutesApi->GetJobTemplateShareDetails");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetJobTemplateShareDetails");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetJobTemplateShareDetails");

            // The placeholders in braces must match the keys added to the path parameter map
            // below, or they stay unfilled in the request URL.
            var localVarPath = "/{orgId}/{itemId}/jobTemplates/{jobTemplateId}/shareWith";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // The default headers are copied into a new dictionary, so the per-request Accept and
            // Authorization entries never change the shared defaults.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
                };
            // The list of content types is empty because this GET request sends no body.
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                    "application/json"
                    };
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (jobTemplateId != null) localVarPathParams.Add("jobTemplateId", Configuration.ApiClient.ParameterToString(jobTemplateId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token is sent as a query parameter only when it is non-null. An empty string is
            // still added and sent.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (portalAuth) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            EsriHttpResponseMessage localVarResponse = null;
            // This is the blocking form. The call holds the calling thread until the response
            // arrives, so it should not be made from the UI thread.
            try
            {
                // make the HTTP request
                localVarResponse = (EsriHttpResponseMessage)Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.GET, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                // If the call threw, localVarResponse is still null at this point, and the factory
                // receives that null response with the caught exception.
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("GetJobTemplateShareDetails", localVarResponse, ex);
                    // A factory result replaces the original exception. A null result rethrows the
                    // original exception with its stack trace kept.
                    if (exception != null) throw exception;
                    else
                        throw;
                }
                else
                    throw;
            }

            // Reached only when the call returned without throwing. A non-success status is judged
            // by the factory check that follows, not here.
            int localVarStatusCode = (int)localVarResponse.StatusCode;

            if (ExceptionFactory != null)
            {
                // The factory is called with a null exception so it can turn an error status into
                // an exception. Without a factory, every status code goes on to deserialization.
                Exception exception = ExceptionFactory("GetJobTemplateShareDetails", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Multi-valued headers are joined with commas. For example, the values "a" and "b"
            // become "a,b".
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<GroupIds>(localVarStatusCode, localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), (GroupIds)Configuration.ApiClient.Deserialize(localVarResponse, typeof(GroupIds)));

        }

        /// <summary>
        /// Get Groups shared with the Job Template Returns sharing details for the user&#39;s specified Job Template ID.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">Unique Job Template Id</param>
        /// <param name="orgId">Unique Site ID</param>
        /// <param name="itemId">Unique Item ID</param>
        /// <param name="token">Portal Authentication token (optional)</param>
        /// <returns>Task of GroupIds</returns>
        public async System.Threading.Tasks.Task<GroupIds> GetJobTemplateShareDetailsAsync(string jobTemplateId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // No ConfigureAwait is used here, so after the await the method resumes on the
            // caller's context. Only the payload is returned, and the status code and headers are
            // dropped.
            ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<GroupIds> localVarResponse = await GetJobTemplateShareDetailsWithHttpInfoAsync(jobTemplateId, orgId, itemId, token, cancellationToken);
            // Data is whatever the deserializer produced, and it may be null for an empty response
            // body.
            return localVarResponse.Data;

        }

        /// <summary>
        /// Get Groups shared with the Job Template Returns sharing details for the user&#39;s specified Job Template ID.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">Unique Job Template Id</param>
        /// <param name="orgId">Unique Site ID</param>
        /// <param name="itemId">Unique Item ID</param>
        /// <param name="token">Portal Authentication token (optional)</param>
        /// <returns>Task of ApiResponse (GroupIds)</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<GroupIds>> GetJobTemplateShareDetailsWithHttpInfoAsync(string jobTemplateId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // verify the required parameter 'jobTemplateId' is set
            if (jobTemplateId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'jobTemplateId' when calling RoutesApi->GetJobTemplateShareDetails");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetJobTemplateShareDetails");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetJobTemplateShareDetails");

            // The placeholders in braces must match the keys added to the path parameter map
            // below, or they stay unfilled in the request URL.
            var localVarPath = "/{orgId}/{itemId}/jobTemplates/{jobTemplateId}/shareWith";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // The default headers are copied into a new dictionary, so the Accept and
            // Authorization entries added below change only this request and never the shared
            // defaults.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
                };
            // The list of content types is empty because this GET request sends no body, so the
            // request content type is not decided by this endpoint.
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                    "application/json"
                    };
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (jobTemplateId != null) localVarPathParams.Add("jobTemplateId", Configuration.ApiClient.ParameterToString(jobTemplateId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token is sent as a query parameter only when it is non-null. An empty string is
            // still added and sent.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (portalAuth) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {

                // ConfigureAwait(false) lets the rest of this method run off the captured WPF
                // synchronization context. Nothing after the await touches UI objects, so this is
                // allowed.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.GET, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // If the call itself throws, localVarResponse is still null, because the
                // assignment never completed. The factory is therefore handed a null response
                // together with the caught exception.
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("GetJobTemplateShareDetails", localVarResponse, ex);
                    // If the factory returns an exception, that exception is thrown instead of the
                    // original one. If it returns null, the bare throw rethrows the original
                    // exception with its stack trace kept.
                    if (exception != null) throw exception;
                    else
                        throw;
                }
                else
                    throw;
            }

            // This line is reached only when the HTTP call returned normally. A non-success status
            // does not throw here; whether it counts as an error is left to the factory check
            // below.
            int localVarStatusCode = (int)localVarResponse.StatusCode;

            if (ExceptionFactory != null)
            {
                // The factory is asked again with no exception, so it can turn an error status in
                // a completed response into an exception. With no factory set, any status code
                // falls through to deserialization.
                Exception exception = ExceptionFactory("GetJobTemplateShareDetails", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Header values with several entries are joined by commas. For example, a header whose
            // values are "a" and "b" becomes the single string "a,b" in the returned dictionary.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<GroupIds>(localVarStatusCode, localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), (GroupIds)Configuration.ApiClient.Deserialize(localVarResponse, typeof(GroupIds)));

        }

        /// <summary>
        /// Get a List of Job Templates Returns all of a user&#39;s Job Templates for an item ID
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">Unique Site ID</param>
        /// <param name="itemId">Unique Item ID</param>
        /// <param name="token">Portal Authentication token (optional)</param>
        /// <returns>JobTemplateDescriptions</returns>
        public JobTemplateDescriptions GetJobTemplates(string orgId, string itemId, string token = null)
        {
            // This wrapper keeps only the deserialized payload, so the status code and headers are
            // not available to callers of this method.
            ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<JobTemplateDescriptions> localVarResponse = GetJobTemplatesWithHttpInfo(orgId, itemId, token);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Get a List of Job Templates Returns all of a user&#39;s Job Templates for an item ID
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">Unique Site ID</param>
        /// <param name="itemId">Unique Item ID</param>
        /// <param name="token">Portal Authentication token (optional)</param>
        /// <returns>JobTemplateDescriptions</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<JobTemplateDescriptions> GetJobTemplatesWithHttpInfo(string orgId, string itemId, string token = null)
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetJobTemplates");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetJobTemplates");

            // The placeholders {orgId} and {itemId} are filled from the path parameter map built
            // below.
            var localVarPath = "/{orgId}/{itemId}/jobTemplates";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // The defaults are copied so that headers added for this request stay local to it.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
                };
            // The list of content types is empty because this GET request has no body.
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                    "application/json"
                    };
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token is added to the query only when it is non-null.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (portalAuth) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // make the HTTP request
                localVarResponse = (EsriHttpResponseMessage)Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.GET, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                // The response is still null here if the call threw before returning.
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("GetJobTemplates", localVarResponse, ex);
                    // A factory result replaces the original exception, and a null result rethrows
                    // the original.
                    if (exception != null) throw exception;
                    else
                        throw;
                }
                else
                    throw;
            }

            int localVarStatusCode = (int)localVarResponse.StatusCode;

            // This check lets the factory reject a completed response by its status code.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("GetJobTemplates", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Multi-valued headers are collapsed into comma-joined strings.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<JobTemplateDescriptions>(localVarStatusCode, localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), (JobTemplateDescriptions)Configuration.ApiClient.Deserialize(localVarResponse, typeof(JobTemplateDescriptions)));

        }

        /// <summary>
        /// Get a List of Job Templates Returns all of a user&#39;s Job Templates for an item ID
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">Unique Site ID</param>
        /// <param name="itemId">Unique Item ID</param>
        /// <param name="token">Portal Authentication token (optional)</param>
        /// <returns>Task of JobTemplateDescriptions</returns>
        public async System.Threading.Tasks.Task<JobTemplateDescriptions> GetJobTemplatesAsync(string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // No ConfigureAwait is used here, so the method resumes on the caller's context after
            // the await.
            ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<JobTemplateDescriptions> localVarResponse = await GetJobTemplatesWithHttpInfoAsync(orgId, itemId, token, cancellationToken);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Get a List of Job Templates Returns all of a user&#39;s Job Templates for an item ID
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">Unique Site ID</param>
        /// <param name="itemId">Unique Item ID</param>
        /// <param name="token">Portal Authentication token (optional)</param>
        /// <returns>Task of ApiResponse (JobTemplateDescriptions)</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<JobTemplateDescriptions>> GetJobTemplatesWithHttpInfoAsync(string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetJobTemplates");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetJobTemplates");

            // The placeholders are filled from the path parameter map built below.
            var localVarPath = "/{orgId}/{itemId}/jobTemplates";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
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

            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (portalAuth) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {

                // ConfigureAwait(false) avoids resuming on the UI context, and nothing after the
                // await needs that context.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.GET, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // The response is still null here if the awaited call threw.
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("GetJobTemplates", localVarResponse, ex);
                    if (exception != null) throw exception;
                    else
                        throw;
                }
                else
                    throw;
            }

            int localVarStatusCode = (int)localVarResponse.StatusCode;

            if (ExceptionFactory != null)
            {
                // With a null exception passed in, the factory decides whether the status code is
                // an error.
                Exception exception = ExceptionFactory("GetJobTemplates", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Multi-valued headers are joined with commas.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<JobTemplateDescriptions>(localVarStatusCode, localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), (JobTemplateDescriptions)Configuration.ApiClient.Deserialize(localVarResponse, typeof(JobTemplateDescriptions)));

        }

        /// <summary>
        /// Gets historical job execution times over given time period. If not supplied, then time parameter defaults to execution times over the last 24 hours.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">Unique Site ID</param>
        /// <param name="itemId">Unique Item ID</param>
        /// <param name="token">Portal Authentication token (optional)</param>
        /// <param name="startTime">Start time of course runtimes (UTC epoch timestamp) (optional)</param>
        /// <param name="endTime">End Time of course runtimes (UTC epoch timestamp) (optional)</param>
        /// <param name="paginationStart">Page index for pagination (optional)</param>
        /// <param name="paginationCount">Size of the pagination (optional)</param>
        /// <returns>EsriWorkflowModelsRestGetLogsResponse</returns>
        public EsriWorkflowModelsRestGetLogsResponse GetLogs(string orgId, string itemId, string token = null, string startTime = null, string endTime = null, int? paginationStart = null, int? paginationCount = null)
        {
            // Only the payload is returned. Null time and paging arguments are left out of the
            // query entirely, which leaves the range and paging to the service.
            ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<EsriWorkflowModelsRestGetLogsResponse> localVarResponse = GetLogsWithHttpInfo(orgId, itemId, token, startTime, endTime, paginationStart, paginationCount);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Gets historical job execution times over given time period. If not supplied, then time parameter defaults to execution times over the last 24 hours.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">Unique Site ID</param>
        /// <param name="itemId">Unique Item ID</param>
        /// <param name="token">Portal Authentication token (optional)</param>
        /// <param name="startTime">Start time of course runtimes (UTC epoch timestamp) (optional)</param>
        /// <param name="endTime">End Time of course runtimes (UTC epoch timestamp) (optional)</param>
        /// <param name="paginationStart">Page index for pagination (optional)</param>
        /// <param name="paginationCount">Size of the pagination (optional)</param>
        /// <returns>EsriWorkflowModelsRestGetLogsResponse</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<EsriWorkflowModelsRestGetLogsResponse> GetLogsWithHttpInfo(string orgId, string itemId, string token = null, string startTime = null, string endTime = null, int? paginationStart = null, int? paginationCount = null)
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetLogs");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetLogs");

            // This route has an "admin" segment between orgId and itemId, unlike the job template
            // routes.
            var localVarPath = "/{orgId}/admin/{itemId}/logs";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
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

            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // startTime and endTime are passed through as given, so they must already be UTC epoch
            // timestamps in string form. Nothing here converts or checks them.
            if (startTime != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "startTime", startTime)); // query parameter
            if (endTime != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "endTime", endTime)); // query parameter
            // The paging values are added only when they have a value. Zero is still sent, because
            // only null is skipped.
            if (paginationStart != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "paginationStart", paginationStart)); // query parameter
            if (paginationCount != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "paginationCount", paginationCount)); // query parameter

            // authentication (portalAuth) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // make the HTTP request
                localVarResponse = (EsriHttpResponseMessage)Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.GET, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                // The response is still null here if the call threw.
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("GetLogs", localVarResponse, ex);
                    // A factory result replaces the original exception, and a null result rethrows
                    // the original.
                    if (exception != null) throw exception;
                    else
                        throw;
                }
                else
                    throw;
            }

            int localVarStatusCode = (int)localVarResponse.StatusCode;

            if (ExceptionFactory != null)
            {
                // The factory may reject a completed response based on its status code.
                Exception exception = ExceptionFactory("GetLogs", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Multi-valued headers are joined with commas before the result is returned.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<EsriWorkflowModelsRestGetLogsResponse>(localVarStatusCode, localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), (EsriWorkflowModelsRestGetLogsResponse)Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestGetLogsResponse)));

        }

        /// <summary>
        /// Gets historical job execution times over given time period. If not supplied, then time parameter defaults to execution times over the last 24 hours.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">Unique Site ID</param>
        /// <param name="itemId">Unique Item ID</param>
        /// <param name="token">Portal Authentication token (optional)</param>
        /// <param name="startTime">Start time of course runtimes (UTC epoch timestamp) (optional)</param>
        /// <param name="endTime">End Time of course runtimes (UTC epoch timestamp) (optional)</param>
        /// <param name="paginationStart">Page index for pagination (optional)</param>
        /// <param name="paginationCount">Size of the pagination (optional)</param>
        /// <returns>Task of EsriWorkflowModelsRestGetLogsResponse</returns>
        public async System.Threading.Tasks.Task<EsriWorkflowModelsRestGetLogsResponse> GetLogsAsync(string orgId, string itemId, string token = null, string startTime = null, string endTime = null, int? paginationStart = null, int? paginationCount = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // No ConfigureAwait is used here, so the method resumes on the caller's context after
            // the await.
            ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<EsriWorkflowModelsRestGetLogsResponse> localVarResponse = await GetLogsWithHttpInfoAsync(orgId, itemId, token, startTime, endTime, paginationStart, paginationCount, cancellationToken);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Gets historical job execution times over given time period. If not supplied, then time parameter defaults to execution times over the last 24 hours.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">Unique Site ID</param>
        /// <param name="itemId">Unique Item ID</param>
        /// <param name="token">Portal Authentication token (optional)</param>
        /// <param name="startTime">Start time of course runtimes (UTC epoch timestamp) (optional)</param>
        /// <param name="endTime">End Time of course runtimes (UTC epoch timestamp) (optional)</param>
        /// <param name="paginationStart">Page index for pagination (optional)</param>
        /// <param name="paginationCount">Size of the pagination (optional)</param>
        /// <returns>Task of ApiResponse (EsriWorkflowModelsRestGetLogsResponse)</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<EsriWorkflowModelsRestGetLogsResponse>> GetLogsWithHttpInfoAsync(string orgId, string itemId, string token = null, string startTime = null, string endTime = null, int? paginationStart = null, int? paginationCount = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetLogs");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetLogs");

            // This route has an "admin" segment between orgId and itemId.
            var localVarPath = "/{orgId}/admin/{itemId}/logs";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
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

            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // The time bounds are sent as raw strings, and each is left out of the query when it
            // is null.
            if (startTime != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "startTime", startTime)); // query parameter
            if (endTime != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "endTime", endTime)); // query parameter
            // Only null paging values are skipped, so a page index of 0 is still sent.
            if (paginationStart != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "paginationStart", paginationStart)); // query parameter
            if (paginationCount != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "paginationCount", paginationCount)); // query parameter

            // authentication (portalAuth) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {

                // ConfigureAwait(false) lets the remaining steps run off the WPF context.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.GET, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // The response is still null here if the awaited call threw.
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("GetLogs", localVarResponse, ex);
                    if (exception != null) throw exception;
                    else
                        throw;
                }
                else
                    throw;
            }

            int localVarStatusCode = (int)localVarResponse.StatusCode;

            if (ExceptionFactory != null)
            {
                // The factory is consulted for completed responses that carry an error status.
                Exception exception = ExceptionFactory("GetLogs", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Multi-valued headers are joined with commas.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<EsriWorkflowModelsRestGetLogsResponse>(localVarStatusCode, localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), (EsriWorkflowModelsRestGetLogsResponse)Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestGetLogsResponse)));

        }

        /// <summary>
        /// Get a Lookup Dataset Gets Lookup Dataset for given ID.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="lookupType">Lookup Type ID</param>
        /// <param name="orgId">Unique Site ID</param>
        /// <param name="itemId">Unique Item ID</param>
        /// <param name="token">Portal Authentication token (optional)</param>
        /// <returns>Lookups</returns>
        public Lookups GetLookups(string lookupType, string orgId, string itemId, string token = null)
        {
            // The lookup type is passed through unchanged to the HttpInfo call, which builds and
            // sends the request. Only the payload is kept from its result.
            ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<Lookups> localVarResponse = GetLookupsWithHttpInfo(lookupType, orgId, itemId, token);
            return localVarResponse.Data;
        }
    }
}
