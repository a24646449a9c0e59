using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Threading;
using ArcGIS.Desktop.Workflow.Client.Swagger.Client;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using ArcGIS.Desktop.Workflow.Client.Swagger;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    internal partial class RoutesApi : IRoutesApi, IApiAccessor
    {
        /// <summary>
        /// Returns the details for the specified job template item
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">The item ID</param>
        /// <param name="orgId">The orgId of the current user</param>
        /// <param name="itemId">The itemId</param>
        /// <param name="token">Added as a workaround. ESRI API doesn&#39;t pass credentials in cross-orgId scenarios correctly (optional)</param>
        /// <returns>Task of ApiResponse (EsriWorkflowModelsRestJobTemplate)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<EsriWorkflowModelsRestJobTemplate>> GetJobTemplateWithHttpInfoAsync(string jobTemplateId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // verify the required parameter 'jobTemplateId' is set
            if (jobTemplateId == null)
                throw new ApiException(400, "Missing required parameter 'jobTemplateId' when calling RoutesApi->GetJobTemplate");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetJobTemplate");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetJobTemplate");


            // Each placeholder in braces must match a key added to pathParams below. A placeholder
            // with no matching key is not filled in from this method.
            var path = "/{orgId}/{itemId}/jobTemplates/{jobTemplateId}";

            // Fresh collections are built for each call, so concurrent calls do not share mutable
            // state here.
            var pathParams = new Dictionary<string, string>();
            var queryParamsList = new List<KeyValuePair<string, string>>();
            // This copies DefaultHeader, so the per-call headers added below never change the
            // shared defaults. The copy uses the default case-sensitive comparer.
            var headerParams = new Dictionary<string, string>(Configuration.DefaultHeader);
            var formParams = new Dictionary<string, string>();
            var fileParams = new Dictionary<string, string>();
            Object postBody = null;

            // No body is sent with a GET, so no Content-Type is offered.
            string[] httpContentTypes = new string[] {
            };
            string httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);

            // to determine the Accept header
            string[] _httpHeaderAccepts = new string[] {
                "application/json"
            };
            string _httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(_httpHeaderAccepts);
            // Add throws ArgumentException if DefaultHeader already holds an exact "Accept" key.
            // Authorization is set through the indexer instead, so it replaces any default value.
            if (_httpHeaderAccept != null)
                headerParams.Add("Accept", _httpHeaderAccept);

            // After the null checks above, this condition is always true for the required IDs.
            // ParameterToString produces the text that is substituted into the path.
            if (jobTemplateId != null) pathParams.Add("jobTemplateId", Configuration.ApiClient.ParameterToString(jobTemplateId)); // path parameter
            if (orgId != null) pathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) pathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token is sent as the query parameter "token" only when it is non-null. An empty
            // string is still sent. The empty first argument is the collection-format prefix.
            if (token != null) queryParamsList.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (token) required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                headerParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // make the HTTP request

            EsriHttpResponseMessage localVarResponse = null;
            // localVarResponse is assigned only when the call returns. Inside the catch it is
            // therefore still null, and the hook sees a null response.
            try
            {
                localVarResponse = await (Configuration.ApiClient).CallApiAsync(path,
                    EsriHttpMethod.GET, queryParamsList, postBody, headerParams, formParams, fileParams,
                    pathParams, httpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                // With a hook set, it may map the failure to its own exception, keyed by the
                // operation name "GetJobTemplate".
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("GetJobTemplate", localVarResponse, ex);
                    // A non-null result from the hook replaces the original failure.
                    if (exception != null) throw exception;
                    // When the hook returns null, the original exception is rethrown with a bare
                    // throw, which keeps its stack trace.
                    if(ex != null) // we want to rethrow if the exception comes as a parameter
                        throw;
                }
                else
                {
                    // Without a hook, transport and cancellation failures reach the caller
                    // unchanged.
                    throw;
                }
            }

            // The hook runs a second time on a call that completed, with a null exception. This
            // lets it inspect the response, such as a non-success status, and raise an error even
            // though the HTTP call did not throw.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("GetJobTemplate", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Repeated header values are joined with commas. For example, two values "a" and "b"
            // under one name become "a,b". A null deserialization result yields null Data rather
            // than an error.
            return new ApiResponse<EsriWorkflowModelsRestJobTemplate>((int)localVarResponse.StatusCode,
                         localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                         (EsriWorkflowModelsRestJobTemplate)Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestJobTemplate)));
        }

        /// <summary>
        /// Returns an existing automation details.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">The ID of the job template the route is based on.</param>
        /// <param name="automationId">The automation identifier.</param>
        /// <param name="orgId">The orgId of the current user</param>
        /// <param name="itemId">The itemId</param>
        /// <param name="token">Added as a workaround. ESRI API doesn&#39;t pass credentials in cross-orgId scenarios correctly (optional)</param>
        /// <returns>EsriWorkflowModelsRestAutomationDetails</returns>
        public EsriWorkflowModelsRestAutomationDetails GetJobTemplateAutomationDetails(string jobTemplateId, string automationId, string orgId, string itemId, string token = null)
        {
            // Only the data is returned. The status and headers are dropped, and any failure
            // surfaces as an exception from the call below.
            ApiResponse<EsriWorkflowModelsRestAutomationDetails> localVarResponse = GetJobTemplateAutomationDetailsWithHttpInfo(jobTemplateId, automationId, orgId, itemId, token);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Returns an existing automation details.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">The ID of the job template the route is based on.</param>
        /// <param name="automationId">The automation identifier.</param>
        /// <param name="orgId">The orgId of the current user</param>
        /// <param name="itemId">The itemId</param>
        /// <param name="token">Added as a workaround. ESRI API doesn&#39;t pass credentials in cross-orgId scenarios correctly (optional)</param>
        /// <returns>ApiResponse of EsriWorkflowModelsRestAutomationDetails</returns>
        public ApiResponse< EsriWorkflowModelsRestAutomationDetails > GetJobTemplateAutomationDetailsWithHttpInfo(string jobTemplateId, string automationId, string orgId, string itemId, string token = null)
        {
            // verify the required parameter 'jobTemplateId' is set
            if (jobTemplateId == null)
                throw new ApiException(400, "Missing required parameter 'jobTemplateId' when calling RoutesApi->GetJobTemplateAutomationDetails");
            // verify the required parameter 'automationId' is set
            if (automationId == null)
                throw new ApiException(400, "Missing required parameter 'automationId' when calling RoutesApi->GetJobTemplateAutomationDetails");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetJobTemplateAutomationDetails");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetJobTemplateAutomationDetails");

            // The automation ID is the last path segment. The keys added below must match these
            // four placeholders exactly.
            var localVarPath = "/{orgId}/{itemId}/jobTemplates/{jobTemplateId}/automatedCreation/{automationId}";


            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // This is a copy of the defaults, so adding Accept or Authorization here does not leak
            // into other calls.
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
            // This is Add, not the indexer. A default "Accept" entry with the same key would make
            // this throw.
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (jobTemplateId != null) localVarPathParams.Add("jobTemplateId", Configuration.ApiClient.ParameterToString(jobTemplateId)); // path parameter
            if (automationId != null) localVarPathParams.Add("automationId", Configuration.ApiClient.ParameterToString(automationId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token goes into the query only if supplied. It is separate from the Bearer
            // header that comes from the configured AccessToken.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (token) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            // Same failure handling as the async form, with the operation name
            // "GetJobTemplateAutomationDetails".
            try
            {
                // CallApi returns an object, so it is cast to the response type. A result of
                // another type would throw InvalidCastException before the hook sees it.
                localVarResponse = (EsriHttpResponseMessage)Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.GET, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // In this catch the response is always null, because the assignment above
                    // never completed.
                    Exception exception = ExceptionFactory("GetJobTemplateAutomationDetails", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // A null result from the hook falls through to a bare rethrow, which keeps the
                    // original exception.
                    if(ex != null) // we want to rethrow if the exception comes as a parameter
                        throw;
                }
                else
                {
                    throw;
                }
            }

            // This second hook pass, with a null exception, lets a completed response still be
            // turned into an error.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("GetJobTemplateAutomationDetails", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Headers are flattened to one comma-joined string per name before they are returned
            // with the status code and data.
            return new ApiResponse<EsriWorkflowModelsRestAutomationDetails>((int)localVarResponse.StatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (EsriWorkflowModelsRestAutomationDetails)Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestAutomationDetails)));
        }

        /// <summary>
        /// Returns an existing automation details.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">The ID of the job template the route is based on.</param>
        /// <param name="automationId">The automation identifier.</param>
        /// <param name="orgId">The orgId of the current user</param>
        /// <param name="itemId">The itemId</param>
        /// <param name="token">Added as a workaround. ESRI API doesn&#39;t pass credentials in cross-orgId scenarios correctly (optional)</param>
        /// <returns>Task of EsriWorkflowModelsRestAutomationDetails</returns>
        public async System.Threading.Tasks.Task<EsriWorkflowModelsRestAutomationDetails> GetJobTemplateAutomationDetailsAsync(string jobTemplateId, string automationId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // The cancellation token is forwarded, so cancelling it aborts the HTTP call. The
            // resulting exception goes through the same hook handling.
            ApiResponse<EsriWorkflowModelsRestAutomationDetails> localVarResponse = await GetJobTemplateAutomationDetailsWithHttpInfoAsync(jobTemplateId, automationId, orgId, itemId, token, cancellationToken);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Returns an existing automation details.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">The ID of the job template the route is based on.</param>
        /// <param name="automationId">The automation identifier.</param>
        /// <param name="orgId">The orgId of the current user</param>
        /// <param name="itemId">The itemId</param>
        /// <param name="token">Added as a workaround. ESRI API doesn&#39;t pass credentials in cross-orgId scenarios correctly (optional)</param>
        /// <returns>Task of ApiResponse (EsriWorkflowModelsRestAutomationDetails)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<EsriWorkflowModelsRestAutomationDetails>> GetJobTemplateAutomationDetailsWithHttpInfoAsync(string jobTemplateId, string automationId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // verify the required parameter 'jobTemplateId' is set
            if (jobTemplateId == null)
                throw new ApiException(400, "Missing required parameter 'jobTemplateId' when calling RoutesApi->GetJobTemplateAutomationDetails");
            // verify the required parameter 'automationId' is set
            if (automationId == null)
                throw new ApiException(400, "Missing required parameter 'automationId' when calling RoutesApi->GetJobTemplateAutomationDetails");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetJobTemplateAutomationDetails");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetJobTemplateAutomationDetails");


            // Same route as the blocking details call.
            var path = "/{orgId}/{itemId}/jobTemplates/{jobTemplateId}/automatedCreation/{automationId}";

            var pathParams = new Dictionary<string, string>();
            var queryParamsList = new List<KeyValuePair<string, string>>();
            // Per-call headers are layered on a copy of the shared defaults.
            var headerParams = new Dictionary<string, string>(Configuration.DefaultHeader);
            var formParams = new Dictionary<string, string>();
            var fileParams = new Dictionary<string, string>();
            Object postBody = null;

            string[] httpContentTypes = new string[] {
            };
            string httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);

            // to determine the Accept header
            string[] _httpHeaderAccepts = new string[] {
                "application/json"
            };
            string _httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(_httpHeaderAccepts);
            // This throws if the defaults already contain an exact "Accept" key.
            if (_httpHeaderAccept != null)
                headerParams.Add("Accept", _httpHeaderAccept);

            if (jobTemplateId != null) pathParams.Add("jobTemplateId", Configuration.ApiClient.ParameterToString(jobTemplateId)); // path parameter
            if (automationId != null) pathParams.Add("automationId", Configuration.ApiClient.ParameterToString(automationId)); // path parameter
            if (orgId != null) pathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) pathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The "token" query parameter is omitted when null, and an empty string is still sent.
            if (token != null) queryParamsList.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (token) required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                headerParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // make the HTTP request

            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // The response stays null if this await throws, and the hook then receives null.
                localVarResponse = await (Configuration.ApiClient).CallApiAsync(path,
                    EsriHttpMethod.GET, queryParamsList, postBody, headerParams, formParams, fileParams,
                    pathParams, httpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // The operation name matches the sync form, so one hook can treat both forms
                    // the same way.
                    Exception exception = ExceptionFactory("GetJobTemplateAutomationDetails", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // When the hook declines to map the failure, the original exception is
                    // rethrown unchanged.
                    if(ex != null) // we want to rethrow if the exception comes as a parameter
                        throw;
                }
                else
                {
                    throw;
                }
            }

            // The hook is called with a null exception to vet a response that arrived without a
            // transport error.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("GetJobTemplateAutomationDetails", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // A missing or null body deserializes to null Data. It is not treated as a failure
            // here.
            return new ApiResponse<EsriWorkflowModelsRestAutomationDetails>((int)localVarResponse.StatusCode,
                         localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                         (EsriWorkflowModelsRestAutomationDetails)Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestAutomationDetails)));
        }

        /// <summary>
        /// Returns all automations of this job template.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">The ID of the job template the route is based on.</param>
        /// <param name="orgId">The orgId of the current user</param>
        /// <param name="itemId">The itemId</param>
        /// <param name="token">Added as a workaround. ESRI API doesn&#39;t pass credentials in cross-orgId scenarios correctly (optional)</param>
        /// <returns>CreateAutomationsResponse</returns>
        public CreateAutomationsResponse GetJobTemplateAutomations(string jobTemplateId, string orgId, string itemId, string token = null)
        {
            // This is a blocking call, so it should stay off the UI thread. Only Data is returned.
            ApiResponse<CreateAutomationsResponse> localVarResponse = GetJobTemplateAutomationsWithHttpInfo(jobTemplateId, orgId, itemId, token);
            return localVarResponse.Data;
        }

        /// <summary>
/// Returns all automations of this job template.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">The ID of the job template the route is based on.</param>
        /// <param name="orgId">The orgId of the current user</param>
        /// <param name="itemId">The itemId</param>
        /// <param name="token">Added as a workaround. ESRI API doesn&#39;t pass credentials in cross-orgId scenarios correctly (optional)</param>
        /// <returns>ApiResponse of CreateAutomationsResponse</returns>
        public ApiResponse< CreateAutomationsResponse > GetJobTemplateAutomationsWithHttpInfo(string jobTemplateId, string orgId, string itemId, string token = null)
        {
            // verify the required parameter 'jobTemplateId' is set
            if (jobTemplateId == null)
                throw new ApiException(400, "Missing required parameter 'jobTemplateId' when calling RoutesApi->GetJobTemplateAutomations");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetJobTemplateAutomations");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetJobTemplateAutomations");

            // Without an automation ID segment, this lists every automation of the template.
            var localVarPath = "/{orgId}/{itemId}/jobTemplates/{jobTemplateId}/automatedCreation";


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
            // This uses Add, so a duplicate default Accept entry would throw.
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (jobTemplateId != null) localVarPathParams.Add("jobTemplateId", Configuration.ApiClient.ParameterToString(jobTemplateId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (token) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // The cast is needed because CallApi is declared to return an object.
                localVarResponse = (EsriHttpResponseMessage)Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.GET, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // If the hook returns an exception, that exception replaces the original
                    // failure.
                    Exception exception = ExceptionFactory("GetJobTemplateAutomations", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // With a null result from the hook, the original exception is rethrown with
                    // its stack trace.
                    if(ex != null) // we want to rethrow if the exception comes as a parameter
                        throw;
                }
                else
                {
                    throw;
                }
            }

            // This second pass, with a null exception, lets the hook reject a completed response.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("GetJobTemplateAutomations", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Multi-valued headers are comma-joined. For example, values "x" and "y" become "x,y".
            return new ApiResponse<CreateAutomationsResponse>((int)localVarResponse.StatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (CreateAutomationsResponse)Configuration.ApiClient.Deserialize(localVarResponse, typeof(CreateAutomationsResponse)));
        }

        /// <summary>
        /// Returns all automations of this job template.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">The ID of the job template the route is based on.</param>
        /// <param name="orgId">The orgId of the current user</param>
        /// <param name="itemId">The itemId</param>
        /// <param name="token">Added as a workaround. ESRI API doesn&#39;t pass credentials in cross-orgId scenarios correctly (optional)</param>
        /// <returns>Task of CreateAutomationsResponse</returns>
        public async System.Threading.Tasks.Task<CreateAutomationsResponse> GetJobTemplateAutomationsAsync(string jobTemplateId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // The cancellation token is forwarded to the HTTP call. The status and headers are
            // discarded.
            ApiResponse<CreateAutomationsResponse> localVarResponse = await GetJobTemplateAutomationsWithHttpInfoAsync(jobTemplateId, orgId, itemId, token, cancellationToken);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Returns all automations of this job template.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">The ID of the job template the route is based on.</param>
        /// <param name="orgId">The orgId of the current user</param>
        /// <param name="itemId">The itemId</param>
        /// <param name="token">Added as a workaround. ESRI API doesn&#39;t pass credentials in cross-orgId scenarios correctly (optional)</param>
        /// <returns>Task of ApiResponse (CreateAutomationsResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<CreateAutomationsResponse>> GetJobTemplateAutomationsWithHttpInfoAsync(string jobTemplateId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // verify the required parameter 'jobTemplateId' is set
            if (jobTemplateId == null)
                throw new ApiException(400, "Missing required parameter 'jobTemplateId' when calling RoutesApi->GetJobTemplateAutomations");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetJobTemplateAutomations");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetJobTemplateAutomations");


            // Same route as the blocking list call, so both forms hit one endpoint.
            var path = "/{orgId}/{itemId}/jobTemplates/{jobTemplateId}/automatedCreation";

            var pathParams = new Dictionary<string, string>();
            var queryParamsList = new List<KeyValuePair<string, string>>();
            // Per-call headers are added to a copy of the defaults.
            var headerParams = new Dictionary<string, string>(Configuration.DefaultHeader);
            var formParams = new Dictionary<string, string>();
            var fileParams = new Dictionary<string, string>();
            Object postBody = null;

            string[] httpContentTypes = new string[] {
            };
            string httpContentType = Configuration.ApiClient.SelectHeaderContentType(httpContentTypes);

            // to determine the Accept header
            string[] _httpHeaderAccepts = new string[] {
                "application/json"
            };
            string _httpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(_httpHeaderAccepts);
            // Add throws if the copied defaults already hold the exact key "Accept".
            if (_httpHeaderAccept != null)
                headerParams.Add("Accept", _httpHeaderAccept);

            if (jobTemplateId != null) pathParams.Add("jobTemplateId", Configuration.ApiClient.ParameterToString(jobTemplateId)); // path parameter
            if (orgId != null) pathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) pathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The query parameter is added only for a non-null token.
            if (token != null) queryParamsList.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (token) required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                headerParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // make the HTTP request

            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // The response remains null if the awaited call throws or is cancelled.
                localVarResponse = await (Configuration.ApiClient).CallApiAsync(path,
                    EsriHttpMethod.GET, queryParamsList, postBody, headerParams, formParams, fileParams,
                    pathParams, httpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // The hook sees a null response here, because the call did not complete.
                    Exception exception = ExceptionFactory("GetJobTemplateAutomations", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // Falls back to rethrowing the original exception when the hook returns null.
                    if(ex != null) // we want to rethrow if the exception comes as a parameter
                        throw;
                }
                else
                {
                    throw;
                }
            }

            // The hook is given the completed response with a null exception, so it can raise an
            // error on status alone.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("GetJobTemplateAutomations", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // A null body gives null Data, and duplicate header values are comma-joined.
            return new ApiResponse<CreateAutomationsResponse>((int)localVarResponse.StatusCode,
                         localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                         (CreateAutomationsResponse)Configuration.ApiClient.Deserialize(localVarResponse, typeof(CreateAutomationsResponse)));
        }

        /// <summary>
        /// Returns the sharing details of the job template.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">The ID of the job template.</param>
        /// <param name="orgId">The orgId of the current user</param>
        /// <param name="itemId">The itemId</param>
        /// <param name="token">Added as a workaround. ESRI API doesn&#39;t pass credentials in cross-orgId scenarios correctly (optional)</param>
        /// <returns>GroupIds</returns>
        public GroupIds GetJobTemplateShareDetails(string jobTemplateId, string orgId, string itemId, string token = null)
        {
            // This is a blocking wrapper that returns only the deserialized group IDs. Failures
            // surface as exceptions.
            ApiResponse<GroupIds> localVarResponse = GetJobTemplateShareDetailsWithHttpInfo(jobTemplateId, orgId, itemId, token);
            return localVarResponse.Data;
        }
    }
}
