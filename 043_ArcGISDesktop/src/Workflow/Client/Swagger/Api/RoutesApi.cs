using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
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
        /// Creates a job template. &lt;p&gt;Job templates are reusable objects used to configure and automate the process of routing jobs.&lt;/p&gt;&lt;p&gt;URL parameters - ?token={token}&lt;/p&gt;&lt;p&gt;POST parameters - none&lt;/p&gt;&lt;p&gt;Request body - template object&lt;/p&gt;&lt;p&gt;"token" represents the security token used to access the service&lt;/p&gt;&lt;p&gt;Response:&lt;/p&gt;{ &quot;success&quot; : true, &quot;jobCreationRequest&quot; : {id} }
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">The organization ID used as the namespace</param>
        /// <param name="itemId">The application ID used to separate instances</param>
        /// <param name="token">The user&#x27;s token (optional)</param>
        /// <param name="esriWorkflowModelsRestJobTemplate">The job template to create (optional)</param>
        /// <returns>Task of ApiResponse (CreateJobTemplateResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<CreateJobTemplateResponse>> CreateJobTemplateWithHttpInfoAsync(string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobTemplate esriWorkflowModelsRestJobTemplate = null, CancellationToken cancellationToken = default)
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->CreateJobTemplate");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->CreateJobTemplate");

            // The path is relative to the configured base path and is expanded from
            // localVarPathParams when the call is made.
            var localVarPath = "/{orgId}/{itemId}/jobTemplates";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // The headers start as a copy of the configured defaults, so the Accept and
            // Authorization entries added below change only this request, never the shared
            // defaults.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            // The body stays null unless a model is supplied.
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
                "application/json"
            };
            // The service accepts only JSON bodies, so this list has a single entry.
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                "application/json"
            };
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            // Accept is added only when the client picks a value. Add throws if DefaultHeader
            // already holds an "Accept" key, so that key must not be set in the defaults.
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // The orgId and itemId values fill the {orgId} and {itemId} placeholders in
            // localVarPath. Each key must match its placeholder exactly, or that segment is never
            // replaced.
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token is sent as a query value only when given. It is separate from the Bearer
            // header above, so a call can carry either, both or neither.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // A null model leaves the body null, so the POST is sent with no JSON body. A non-null
            // model is serialized to JSON to match the content type chosen above.
            if (esriWorkflowModelsRestJobTemplate != null && esriWorkflowModelsRestJobTemplate.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestJobTemplate); // http body (model) parameter
            }
            else
            {
                localVarPostBody = esriWorkflowModelsRestJobTemplate; // byte array
            }

            // The configured access token goes in a Bearer Authorization header. The indexer is
            // used rather than Add, so a default Authorization header is replaced instead of
            // causing a duplicate-key error. An empty or null token sends no header at all.
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // The request only goes out here, after every header, path value, query pair and
                // body has been set. Anything added to those collections after this call never
                // reaches the service.
                localVarResponse =
                    (EsriHttpResponseMessage)await Configuration.ApiClient.CallApiAsync(localVarPath,
                        EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams,
                        localVarFormParams, localVarFileParams,
                        localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                // When a factory is set, it can turn the failed call into its own exception.
                // localVarResponse is still null here if the call threw before returning, so the
                // factory must accept a null response.
                if (ExceptionFactory != null)
                {
                    // The method name passed here is the one the factory uses to label the
                    // failure. Keep it matching the API operation, not the C# method, so the sync
                    // and async forms report the same name.
                    var exception = ExceptionFactory("CreateJobTemplate", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // If the factory returns null for a thrown exception, the original exception
                    // is rethrown with its stack intact. This keeps a failed call from falling
                    // through to the code below with a null response.
                    if (ex != null) throw;
                }
                else
                {
                    // With no factory set, every failure of the call propagates unchanged to the
                    // caller.
                    throw;
                }
            }

            // If execution reaches this point, the call returned without throwing, so the response
            // is present.
            var localVarStatusCode = localVarResponse.StatusCode;
            // The factory is asked a second time with no exception, so it can reject a reply that
            // arrived but carries an error status. Without this step, an error status would be
            // parsed and returned as if it were data.
            if (ExceptionFactory != null)
            {
                // A null result means the factory accepts this reply, and the method goes on to
                // parse it.
                var exception = ExceptionFactory("CreateJobTemplate", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // The status code, headers and parsed body are returned together so callers can
            // inspect more than the data. A header with several values is joined with commas; for
            // example, the values "a" and "b" become "a,b".
            return new ApiResponse<CreateJobTemplateResponse>((int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (CreateJobTemplateResponse)Configuration.ApiClient.Deserialize(localVarResponse, typeof(CreateJobTemplateResponse)));
        }

        /// <summary>
        /// Creates a job from an existing job template. &lt;p&gt;This operation creates a job based on a job template template.&lt;/p&gt;&lt;p&gt;URL parameters - ?token={token}&lt;/p&gt;&lt;p&gt;POST parameters - none&lt;/p&gt;&lt;p&gt;Request body - job object&lt;/p&gt;&lt;p&gt;"token" represents the security token used to access the service&lt;/p&gt;&lt;p&gt;Response:&lt;/p&gt;{ &quot;success&quot; : true, &quot;jobCreationRequest&quot; : {id} }
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">The identifier of the parent job template to apply to the new job</param>
        /// <param name="orgId">The organization ID used as the namespace</param>
        /// <param name="itemId">The application ID used to separate instances</param>
        /// <param name="token">The user&#x27;s token (optional)</param>
        /// <param name="createJobOverrides">The job overrides (optional)</param>
        /// <returns>EsriWorkflowModelsRestCreateJobsResponse</returns>
        public EsriWorkflowModelsRestCreateJobsResponse CreateJobs(string jobTemplateId, string orgId, string itemId, string token = null, CreateJobOverrides createJobOverrides = null)
        {
            // This convenience form returns only the parsed data and drops the status code and
            // headers. Errors still surface as exceptions from the call below.
            ApiResponse<EsriWorkflowModelsRestCreateJobsResponse> localVarResponse = CreateJobsWithHttpInfo(jobTemplateId, orgId, itemId, token, createJobOverrides);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Creates a job from an existing job template. &lt;p&gt;This operation creates a job based on a job template template.&lt;/p&gt;&lt;p&gt;URL parameters - ?token={token}&lt;/p&gt;&lt;p&gt;POST parameters - none&lt;/p&gt;&lt;p&gt;Request body - job object&lt;/p&gt;&lt;p&gt;"token" represents the security token used to access the service&lt;/p&gt;&lt;p&gt;Response:&lt;/p&gt;{ &quot;success&quot; : true, &quot;jobCreationRequest&quot; : {id} }
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">The identifier of the parent job template to apply to the new job</param>
        /// <param name="orgId">The organization ID used as the namespace</param>
        /// <param name="itemId">The application ID used to separate instances</param>
        /// <param name="token">The user&#x27;s token (optional)</param>
        /// <param name="createJobOverrides">The job overrides (optional)</param>
        /// <returns>ApiResponse of EsriWorkflowModelsRestCreateJobsResponse</returns>
        public ApiResponse<EsriWorkflowModelsRestCreateJobsResponse> CreateJobsWithHttpInfo(string jobTemplateId, string orgId, string itemId, string token = null, CreateJobOverrides createJobOverrides = null)
        {
            // verify the required parameter 'jobTemplateId' is set
            if (jobTemplateId == null)
                throw new ApiException(400, "Missing required parameter 'jobTemplateId' when calling RoutesApi->CreateJobs");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->CreateJobs");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->CreateJobs");

            // jobTemplateId picks the parent template under the org and item namespace. The new
            // job is created from that template through this nested route.
            var localVarPath = "/{orgId}/{itemId}/jobTemplates/{jobTemplateId}/job";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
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
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // Every placeholder in the job path is filled from these three values. The null checks
            // above guarantee that all three are present, so none of the segments is left
            // unexpanded.
            if (jobTemplateId != null) localVarPathParams.Add("jobTemplateId", Configuration.ApiClient.ParameterToString(jobTemplateId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // When no overrides are given, the POST goes out with an empty body, and the job is
            // created from the template alone.
            if (createJobOverrides != null && createJobOverrides.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(createJobOverrides); // http body (model) parameter
            }
            else
            {
                localVarPostBody = createJobOverrides; // byte array
            }

            // This header is added the same way as in the other calls, so one configured token
            // authorizes every method in this class.
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // This is the blocking form of the same POST that the async methods send. No
                // cancellation token reaches it, so the caller's thread waits until the call
                // returns or throws.
                localVarResponse =
                    (EsriHttpResponseMessage)Configuration.ApiClient.CallApi( localVarPath,
                        EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams,
                        localVarFormParams, localVarFileParams,
                        localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                // The factory is used the same way as in the async form, so the synchronous call
                // reports failures the same way.
                if (ExceptionFactory != null)
                {
                    var exception = ExceptionFactory("CreateJobs", localVarResponse, ex);
                    if (exception != null) throw exception;
                    if (ex != null) throw;
                }
                else
                {
                    throw;
                }
            }

            // The call returned without throwing, so the response is present here.
            var localVarStatusCode = localVarResponse.StatusCode;
            // A reply with an error status can be turned into an exception here before it is
            // parsed.
            if (ExceptionFactory != null)
            {
                var exception = ExceptionFactory("CreateJobs", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // The headers are flattened into comma-joined strings, and the body is parsed as the
            // create-jobs reply type.
            return new ApiResponse<EsriWorkflowModelsRestCreateJobsResponse>((int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (EsriWorkflowModelsRestCreateJobsResponse)Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestCreateJobsResponse)));
        }

        /// <summary>
        /// Creates a job from an existing job template. &lt;p&gt;This operation creates a job based on a job template template.&lt;/p&gt;&lt;p&gt;URL parameters - ?token={token}&lt;/p&gt;&lt;p&gt;POST parameters - none&lt;/p&gt;&lt;p&gt;Request body - job object&lt;/p&gt;&lt;p&gt;"token" represents the security token used to access the service&lt;/p&gt;&lt;p&gt;Response:&lt;/p&gt;{ &quot;success&quot; : true, &quot;jobCreationRequest&quot; : {id} }
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">The identifier of the parent job template to apply to the new job</param>
        /// <param name="orgId">The organization ID used as the namespace</param>
        /// <param name="itemId">The application ID used to separate instances</param>
        /// <param name="token">The user&#x27;s token (optional)</param>
        /// <param name="createJobOverrides">The job overrides (optional)</param>
        /// <returns>Task of EsriWorkflowModelsRestCreateJobsResponse</returns>
        public async System.Threading.Tasks.Task<EsriWorkflowModelsRestCreateJobsResponse> CreateJobsAsync(string jobTemplateId, string orgId, string itemId, string token = null, CreateJobOverrides createJobOverrides = null, CancellationToken cancellationToken = default)
        {
            // The cancellation token is passed on, so cancelling it stops the underlying request.
            // Only the parsed data is returned.
            ApiResponse<EsriWorkflowModelsRestCreateJobsResponse> localVarResponse = await CreateJobsWithHttpInfoAsync(jobTemplateId, orgId, itemId, token, createJobOverrides, cancellationToken);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Creates a job from an existing job template. &lt;p&gt;This operation creates a job based on a job template template.&lt;/p&gt;&lt;p&gt;URL parameters - ?token={token}&lt;/p&gt;&lt;p&gt;POST parameters - none&lt;/p&gt;&lt;p&gt;Request body - job object&lt;/p&gt;&lt;p&gt;"token" represents the security token used to access the service&lt;/p&gt;&lt;p&gt;Response:&lt;/p&gt;{ &quot;success&quot; : true, &quot;jobCreationRequest&quot; : {id} }
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">The identifier of the parent job template to apply to the new job</param>
        /// <param name="orgId">The organization ID used as the namespace</param>
        /// <param name="itemId">The application ID used to separate instances</param>
        /// <param name="token">The user&#x27;s token (optional)</param>
        /// <param name="createJobOverrides">The job overrides (optional)</param>
        /// <returns>Task of ApiResponse (EsriWorkflowModelsRestCreateJobsResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<EsriWorkflowModelsRestCreateJobsResponse>> CreateJobsWithHttpInfoAsync(string jobTemplateId, string orgId, string itemId, string token = null, CreateJobOverrides createJobOverrides = null, CancellationToken cancellationToken = default)
        {
            // verify the required parameter 'jobTemplateId' is set
            if (jobTemplateId == null)
                throw new ApiException(400, "Missing required parameter 'jobTemplateId' when calling RoutesApi->CreateJobs");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->CreateJobs");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->CreateJobs");

            // This is the same route as in the synchronous CreateJobsWithHttpInfo. Keep the two in
            // step if the path changes.
            var localVarPath = "/{orgId}/{itemId}/jobTemplates/{jobTemplateId}/job";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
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
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // The placeholder keys must match the names in localVarPath exactly.
            if (jobTemplateId != null) localVarPathParams.Add("jobTemplateId", Configuration.ApiClient.ParameterToString(jobTemplateId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // A null overrides object leaves the body empty.
            if (createJobOverrides != null && createJobOverrides.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(createJobOverrides); // http body (model) parameter
            }
            else
            {
                localVarPostBody = createJobOverrides; // byte array
            }

            // The Authorization header replaces any default one through the indexer.
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // The cancellation token is passed to the client call, so cancelling it stops the
                // wait for this request. A cancellation surfaces as an exception and goes through
                // the catch below like any other failure.
                localVarResponse =
                    (EsriHttpResponseMessage)await Configuration.ApiClient.CallApiAsync(localVarPath,
                        EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams,
                        localVarFormParams, localVarFileParams,
                        localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                // The factory can receive a null response when the await throws before returning.
                if (ExceptionFactory != null)
                {
                    var exception = ExceptionFactory("CreateJobs", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // A null result from the factory keeps the original exception and its stack.
                    if (ex != null) throw;
                }
                else
                {
                    throw;
                }
            }

            var localVarStatusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // A reply that arrived with an error status can still be rejected here.
                var exception = ExceptionFactory("CreateJobs", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // The reply's status, comma-joined headers and parsed body are returned to the caller
            // together.
            return new ApiResponse<EsriWorkflowModelsRestCreateJobsResponse>((int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (EsriWorkflowModelsRestCreateJobsResponse)Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestCreateJobsResponse)));
        }

        /// <summary>
        /// Creates a saved search. &lt;p&gt;Saved searches are used to query for and display jobs. Optionally, a saved search can be configured to use layer templates that reuse existing feature layers in a web map, which includes pushpin and waypoint layers.&lt;/p&gt;&lt;p&gt;URL parameters - ?token={token}&lt;/p&gt;&lt;p&gt;POST parameters - none&lt;/p&gt;&lt;p&gt;Request body - saved search object&lt;/p&gt;&lt;p&gt;"token" represents the security token used to access the service&lt;/p&gt;&lt;p&gt;Response:&lt;/p&gt;{ &quot;success&quot; : true, &quot;savedSearch&quot; : {id} }
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">The organization ID used as the namespace</param>
        /// <param name="itemId">The application ID used to separate instances</param>
        /// <param name="token">The user&#x27;s token (optional)</param>
        /// <param name="esriWorkflowModelsRestSavedSearch">The saved search object to create (optional)</param>
        /// <returns>CreateSavedSearchResponse</returns>
        public CreateSavedSearchResponse CreateSavedSearch(string orgId, string itemId, string token = null, EsriWorkflowModelsRestSavedSearch esriWorkflowModelsRestSavedSearch = null)
        {
            // Only the parsed data is returned, and the status and headers are dropped.
            ApiResponse<CreateSavedSearchResponse> localVarResponse = CreateSavedSearchWithHttpInfo(orgId, itemId, token, esriWorkflowModelsRestSavedSearch);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Creates a saved search. &lt;p&gt;Saved searches are used to query for and display jobs. Optionally, a saved search can be configured to use layer templates that reuse existing feature layers in a web map, which includes pushpin and waypoint layers.&lt;/p&gt;&lt;p&gt;URL parameters - ?token={token}&lt;/p&gt;&lt;p&gt;POST parameters - none&lt;/p&gt;&lt;p&gt;Request body - saved search object&lt;/p&gt;&lt;p&gt;"token" represents the security token used to access the service&lt;/p&gt;&lt;p&gt;Response:&lt;/p&gt;{ &quot;success&quot; : true, &quot;savedSearch&quot; : {id} }
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">The organization ID used as the namespace</param>
        /// <param name="itemId">The application ID used to separate instances</param>
        /// <param name="token">The user&#x27;s token (optional)</param>
        /// <param name="esriWorkflowModelsRestSavedSearch">The saved search object to create (optional)</param>
        /// <returns>ApiResponse of CreateSavedSearchResponse</returns>
        public ApiResponse<CreateSavedSearchResponse> CreateSavedSearchWithHttpInfo(string orgId, string itemId, string token = null, EsriWorkflowModelsRestSavedSearch esriWorkflowModelsRestSavedSearch = null)
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->CreateSavedSearch");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->CreateSavedSearch");

            // Saved searches are created under the org and item namespace, with no further
            // identifier in the path.
            var localVarPath = "/{orgId}/{itemId}/searches";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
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
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // A null saved search is sent as an empty body, and the service decides how to respond
            // to it.
            if (esriWorkflowModelsRestSavedSearch != null && esriWorkflowModelsRestSavedSearch.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestSavedSearch); // http body (model) parameter
            }
            else
            {
                localVarPostBody = esriWorkflowModelsRestSavedSearch; // byte array
            }

            // The token comes from the shared configuration, not from the token argument.
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // This is a blocking call with no cancellation.
                localVarResponse =
                    (EsriHttpResponseMessage)Configuration.ApiClient.CallApi( localVarPath,
                        EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams,
                        localVarFormParams, localVarFileParams,
                        localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                // Failures here go through the same factory rules as the other methods.
                if (ExceptionFactory != null)
                {
                    var exception = ExceptionFactory("CreateSavedSearch", localVarResponse, ex);
                    if (exception != null) throw exception;
                    if (ex != null) throw;
                }
                else
                {
                    throw;
                }
            }

            // The response is present whenever the call returned normally.
            var localVarStatusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // This gives the factory a chance to reject an error status before the body is
                // parsed.
                var exception = ExceptionFactory("CreateSavedSearch", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // The body is parsed as CreateSavedSearchResponse.
            return new ApiResponse<CreateSavedSearchResponse>((int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (CreateSavedSearchResponse)Configuration.ApiClient.Deserialize(localVarResponse, typeof(CreateSavedSearchResponse)));
        }

        /// <summary>
        /// Creates a saved search. &lt;p&gt;Saved searches are used to query for and display jobs. Optionally, a saved search can be configured to use layer templates that reuse existing feature layers in a web map, which includes pushpin and waypoint layers.&lt;/p&gt;&lt;p&gt;URL parameters - ?token={token}&lt;/p&gt;&lt;p&gt;POST parameters - none&lt;/p&gt;&lt;p&gt;Request body - saved search object&lt;/p&gt;&lt;p&gt;"token" represents the security token used to access the service&lt;/p&gt;&lt;p&gt;Response:&lt;/p&gt;{ &quot;success&quot; : true, &quot;savedSearch&quot; : {id} }
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">The organization ID used as the namespace</param>
        /// <param name="itemId">The application ID used to separate instances</param>
        /// <param name="token">The user&#x27;s token (optional)</param>
        /// <param name="esriWorkflowModelsRestSavedSearch">The saved search object to create (optional)</param>
        /// <returns>Task of CreateSavedSearchResponse</returns>
        public async System.Threading.Tasks.Task<CreateSavedSearchResponse> CreateSavedSearchAsync(string orgId, string itemId, string token = null, EsriWorkflowModelsRestSavedSearch esriWorkflowModelsRestSavedSearch = null, CancellationToken cancellationToken = default)
        {
            // The cancellation token reaches the request through the WithHttpInfo form.
            ApiResponse<CreateSavedSearchResponse> localVarResponse = await CreateSavedSearchWithHttpInfoAsync(orgId, itemId, token, esriWorkflowModelsRestSavedSearch, cancellationToken);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Creates a saved search. &lt;p&gt;Saved searches are used to query for and display jobs. Optionally, a saved search can be configured to use layer templates that reuse existing feature layers in a web map, which includes pushpin and waypoint layers.&lt;/p&gt;&lt;p&gt;URL parameters - ?token={token}&lt;/p&gt;&lt;p&gt;POST parameters - none&lt;/p&gt;&lt;p&gt;Request body - saved search object&lt;/p&gt;&lt;p&gt;"token" represents the security token used to access the service&lt;/p&gt;&lt;p&gt;Response:&lt;/p&gt;{ &quot;success&quot; : true, &quot;savedSearch&quot; : {id} }
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">The organization ID used as the namespace</param>
        /// <param name="itemId">The application ID used to separate instances</param>
        /// <param name="token">The user&#x27;s token (optional)</param>
        /// <param name="esriWorkflowModelsRestSavedSearch">The saved search object to create (optional)</param>
        /// <returns>Task of ApiResponse (CreateSavedSearchResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<CreateSavedSearchResponse>> CreateSavedSearchWithHttpInfoAsync(string orgId, string itemId, string token = null, EsriWorkflowModelsRestSavedSearch esriWorkflowModelsRestSavedSearch = null, CancellationToken cancellationToken = default)
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->CreateSavedSearch");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->CreateSavedSearch");

            // This is the same route as in the synchronous saved-search call.
            var localVarPath = "/{orgId}/{itemId}/searches";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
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
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // A null model leaves the body null.
            if (esriWorkflowModelsRestSavedSearch != null && esriWorkflowModelsRestSavedSearch.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestSavedSearch); // http body (model) parameter
            }
            else
            {
                localVarPostBody = esriWorkflowModelsRestSavedSearch; // byte array
            }

            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // This is awaited with the caller's cancellation token.
                localVarResponse =
                    (EsriHttpResponseMessage)await Configuration.ApiClient.CallApiAsync(localVarPath,
                        EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams,
                        localVarFormParams, localVarFileParams,
                        localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                // A null response is possible here if the call threw.
                if (ExceptionFactory != null)
                {
                    var exception = ExceptionFactory("CreateSavedSearch", localVarResponse, ex);
                    if (exception != null) throw exception;
                    if (ex != null) throw;
                }
                else
                {
                    throw;
                }
            }

            var localVarStatusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // An error status can be rejected here before the body is parsed.
                var exception = ExceptionFactory("CreateSavedSearch", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // The status, headers and parsed body are returned together.
            return new ApiResponse<CreateSavedSearchResponse>((int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (CreateSavedSearchResponse)Configuration.ApiClient.Deserialize(localVarResponse, typeof(CreateSavedSearchResponse)));
        }

        /// <summary>
        /// Creates a template. &lt;p&gt;A template is used as a boilerplate for a common use case involving jobs.&lt;/p&gt;&lt;p&gt;URL parameters - ?token={token}&lt;/p&gt;&lt;p&gt;POST parameters - none&lt;/p&gt;&lt;p&gt;Request body - template object&lt;/p&gt;&lt;p&gt;"token" represents the security token used to access the service&lt;/p&gt;&lt;p&gt;Response:&lt;/p&gt;{ &quot;success&quot; : true, &quot;template&quot; : {id} }
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="templateType">The template type (jobs, notifications, assignments, etc)</param>
        /// <param name="orgId">The organization ID used as the namespace</param>
        /// <param name="itemId">The application ID used to separate instances</param>
        /// <param name="token">The user&#x27;s token (optional)</param>
        /// <param name="esriWorkflowModelsRestTemplate">The template object to create (optional)</param>
        /// <returns>CreateTemplateResponse</returns>
        public CreateTemplateResponse CreateTemplate(string templateType, string orgId, string itemId, string token = null, EsriWorkflowModelsRestTemplate esriWorkflowModelsRestTemplate = null)
        {
            // templateType is passed through as the caller supplied it. The WithHttpInfo form
            // checks the required values before any request is sent.
            ApiResponse<CreateTemplateResponse> localVarResponse = CreateTemplateWithHttpInfo(templateType, orgId, itemId, token, esriWorkflowModelsRestTemplate);
            return localVarResponse.Data;
        }
    }
}
