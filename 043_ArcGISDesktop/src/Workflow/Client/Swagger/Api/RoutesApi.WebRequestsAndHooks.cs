#pragma warning disable CS0105
using System;
using System.Collections.Generic;
using System.Net;
using System.Linq;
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
        /// Evaluate an Arcade expression.  (asynchronously)
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">The short name of the organization.</param>
        /// <param name="itemId">The ID of the workflow or job.</param>
        /// <param name="token">The authentication token. (optional)</param>
        /// <param name="esriWorkflowModelsArcadeArcadeExpression"> (optional)</param>
        /// <returns>Task of ApiResponse (ArcadeExpressionResult)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<ArcadeExpressionResult>> EvaluateArcadeWithHttpInfoAsync(string orgId, string itemId, string token = null, EsriWorkflowModelsArcadeArcadeExpression esriWorkflowModelsArcadeArcadeExpression = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->EvaluateArcade");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->EvaluateArcade");

            // The placeholders in braces must match the keys added to localVarPathParams exactly,
            // or they are not filled in.
            var localVarPath = "/{orgId}/{itemId}/evaluateArcade";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<string, string>>();
            // Copies the shared default headers, so the per-call Accept and Authorization entries
            // stay off Configuration.DefaultHeader. Add throws ArgumentException if the defaults
            // already hold an "Accept" key, because Dictionary.Add rejects a duplicate key.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            string[] localVarHttpContentTypes = new string[] {
                    "application/json"
                };
            // The JSON list given here is the only candidate offered for the request body type.
            string localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            string[] localVarHttpHeaderAccepts = new string[] {
                    "application/json"
                };
            // A null result means no Accept header is added to the request.
            string localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // The null checks here always pass because of the guards above. The values are passed
            // through ParameterToString before they are substituted into the path.
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token goes in the query string on its own, apart from the bearer header. When
            // both a token argument and an AccessToken are present, both are sent.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // A null expression also takes the else branch, so the post body stays null and no
            // JSON is written.
            if (esriWorkflowModelsArcadeArcadeExpression != null && esriWorkflowModelsArcadeArcadeExpression.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsArcadeArcadeExpression); // http body (model) parameter
            }
            else
            {
                localVarPostBody = esriWorkflowModelsArcadeArcadeExpression; // byte array
            }

            // authentication (OAuth2) required

            if (!string.IsNullOrEmpty(Configuration.AccessToken))
            {
                // The indexer is used rather than Add, so an Authorization entry in the default
                // headers is overwritten instead of throwing. A null or empty AccessToken leaves
                // any default Authorization header in place.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }


            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;

            try
            {
                // The cancellation token is passed through to the transport. Cancelling surfaces
                // as an exception and goes through the catch below.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                // With no ExceptionFactory, the transport exception propagates unchanged. With
                // one, a non-null result replaces the original exception.
                if (ExceptionFactory != null)
                {
                    // The operation name given here is the short name, not the method name, so the
                    // sync and async variants report the same name. localVarResponse is still null
                    // here whenever the call itself threw.
                    Exception exception = ExceptionFactory("EvaluateArcade", localVarResponse, ex);
                    if (exception != null) throw exception;

                    if (ex != null)
                    { throw; }
                    else { return null; }
                }
                else
                { throw; }
            }

            // Reached only when the call returned a response. The raw status is kept as an int for
            // ApiResponse.
            int localVarStatusCode = (int)localVarResponse.StatusCode;

            // The factory is called on every completed response, not just on failures, and is
            // passed a null exception. It decides from the response alone whether the status is an
            // error. Returning null means the reply is deserialized and returned.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("EvaluateArcade", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Each header's values are joined with commas, so a header received as ["a", "b"]
            // becomes "a,b". Values that contain a comma can't be split back out.
            return new ApiResponse<ArcadeExpressionResult>(localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (ArcadeExpressionResult)Configuration.ApiClient.Deserialize(localVarResponse, typeof(ArcadeExpressionResult)));
        }

        /// <summary>
        /// Evaluate a Web Request. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">The short name of the organization.</param>
        /// <param name="itemId">The ID of the workflow or job.</param>
        /// <param name="token">The authentication token. (optional)</param>
        /// <param name="esriWorkflowModelsRestTestWebRequest"> (optional)</param>
        /// <returns>EsriWorkflowModelsRestWebRequestResponse</returns>
        public EsriWorkflowModelsRestWebRequestResponse EvaluateWebRequest(string orgId, string itemId, string token = null, EsriWorkflowModelsRestTestWebRequest esriWorkflowModelsRestTestWebRequest = null)
        {
            // Only the deserialized body is returned; the status code and headers from ApiResponse
            // are dropped. Exceptions from the WithHttpInfo call propagate unchanged.
            ApiResponse<EsriWorkflowModelsRestWebRequestResponse> localVarResponse = EvaluateWebRequestWithHttpInfo(orgId, itemId, token, esriWorkflowModelsRestTestWebRequest);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Evaluate a Web Request. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">The short name of the organization.</param>
        /// <param name="itemId">The ID of the workflow or job.</param>
        /// <param name="token">The authentication token. (optional)</param>
        /// <param name="esriWorkflowModelsRestTestWebRequest"> (optional)</param>
        /// <returns>ApiResponse of EsriWorkflowModelsRestWebRequestResponse</returns>
        public ApiResponse<EsriWorkflowModelsRestWebRequestResponse> EvaluateWebRequestWithHttpInfo(string orgId, string itemId, string token = null, EsriWorkflowModelsRestTestWebRequest esriWorkflowModelsRestTestWebRequest = null)
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->EvaluateWebRequest");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->EvaluateWebRequest");

            // Same route template as the async variant; both must change together.
            var localVarPath = "/{orgId}/{itemId}/evaluateWebRequest";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<string, string>>();
            // A fresh copy of the defaults for each call, for the same reason as in the other
            // methods.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            string[] localVarHttpContentTypes = new string[] {
                    "application/json"
                };
            string localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            string[] localVarHttpHeaderAccepts = new string[] {
                    "application/json"
                };
            string localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // A null request leaves the body null, so the POST is sent without a payload.
            if (esriWorkflowModelsRestTestWebRequest != null && esriWorkflowModelsRestTestWebRequest.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestTestWebRequest); // http body (model) parameter
            }
            else
            {
                localVarPostBody = esriWorkflowModelsRestTestWebRequest; // byte array
            }

            // authentication (OAuth2) required

            if (!string.IsNullOrEmpty(Configuration.AccessToken))
            {
                // Overwrites any default Authorization header; an empty AccessToken adds nothing.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }


            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;

            try
            {
                // The synchronous transport call blocks the calling thread until the reply arrives
                // and takes no cancellation token.
                localVarResponse = Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // The name passed matches the async variant, so the factory treats both the
                    // same way.
                    Exception exception = ExceptionFactory("EvaluateWebRequest", localVarResponse, ex);
                    if (exception != null) throw exception;

                    if (ex != null)
                    { throw; }
                    else { return null; }
                }
                else
                { throw; }
            }

            int localVarStatusCode = (int)localVarResponse.StatusCode;

            // Runs on success too; the factory checks the status and returns null to allow normal
            // return.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("EvaluateWebRequest", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Header values are joined with commas, as in the other methods.
            return new ApiResponse<EsriWorkflowModelsRestWebRequestResponse>(localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (EsriWorkflowModelsRestWebRequestResponse)Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestWebRequestResponse)));
        }

        /// <summary>
        /// Evaluate a Web Request.  (asynchronously)
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">The short name of the organization.</param>
        /// <param name="itemId">The ID of the workflow or job.</param>
        /// <param name="token">The authentication token. (optional)</param>
        /// <param name="esriWorkflowModelsRestTestWebRequest"> (optional)</param>
        /// <returns>Task of EsriWorkflowModelsRestWebRequestResponse</returns>
        public async System.Threading.Tasks.Task<EsriWorkflowModelsRestWebRequestResponse> EvaluateWebRequestAsync(string orgId, string itemId, string token = null, EsriWorkflowModelsRestTestWebRequest esriWorkflowModelsRestTestWebRequest = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Unwraps Data only; the status and headers are discarded.
            ApiResponse<EsriWorkflowModelsRestWebRequestResponse> localVarResponse = await EvaluateWebRequestWithHttpInfoAsync(orgId, itemId, token, esriWorkflowModelsRestTestWebRequest, cancellationToken);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Evaluate a Web Request.  (asynchronously)
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">The short name of the organization.</param>
        /// <param name="itemId">The ID of the workflow or job.</param>
        /// <param name="token">The authentication token. (optional)</param>
        /// <param name="esriWorkflowModelsRestTestWebRequest"> (optional)</param>
        /// <returns>Task of ApiResponse (EsriWorkflowModelsRestWebRequestResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<EsriWorkflowModelsRestWebRequestResponse>> EvaluateWebRequestWithHttpInfoAsync(string orgId, string itemId, string token = null, EsriWorkflowModelsRestTestWebRequest esriWorkflowModelsRestTestWebRequest = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->EvaluateWebRequest");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->EvaluateWebRequest");

            // Must stay in step with the synchronous route above.
            var localVarPath = "/{orgId}/{itemId}/evaluateWebRequest";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<string, string>>();
            // Per-call copy of the default headers.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            string[] localVarHttpContentTypes = new string[] {
                    "application/json"
                };
            string localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            string[] localVarHttpHeaderAccepts = new string[] {
                    "application/json"
                };
            string localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // A null request skips serialization and posts an empty body.
            if (esriWorkflowModelsRestTestWebRequest != null && esriWorkflowModelsRestTestWebRequest.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestTestWebRequest); // http body (model) parameter
            }
            else
            {
                localVarPostBody = esriWorkflowModelsRestTestWebRequest; // byte array
            }

            // authentication (OAuth2) required

            if (!string.IsNullOrEmpty(Configuration.AccessToken))
            {
                // Bearer header from the configuration, set in addition to any token query
                // parameter.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }


            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;

            try
            {
                // The cancellation token reaches the transport; cancelling raises through the
                // catch below.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // The response is still null here whenever the call threw.
                    Exception exception = ExceptionFactory("EvaluateWebRequest", localVarResponse, ex);
                    if (exception != null) throw exception;

                    if (ex != null)
                    { throw; }
                    else { return null; }
                }
                else
                { throw; }
            }

            int localVarStatusCode = (int)localVarResponse.StatusCode;

            // Called with a null exception; a non-null result turns a received response into a
            // thrown error.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("EvaluateWebRequest", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Deserialization uses the runtime type given, and the result is cast back to the
            // declared reply model.
            return new ApiResponse<EsriWorkflowModelsRestWebRequestResponse>(localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (EsriWorkflowModelsRestWebRequestResponse)Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestWebRequestResponse)));
        }

        /// <summary>
        /// Execute a job creation hook from Survey123. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">The ID of a job template in the organization.</param>
        /// <param name="orgId">The short name of the organization.</param>
        /// <param name="itemId">The ID of the workflow or job.</param>
        /// <param name="token">The authentication token. (optional)</param>
        /// <returns>EsriWorkflowModelsRestCreateJobsResponse</returns>
        public EsriWorkflowModelsRestCreateJobsResponse ExecuteSurvey123Hook(string jobTemplateId, string orgId, string itemId, string token = null)
        {
            // Returns Data only; ApiException from the argument checks propagates to the caller.
            ApiResponse<EsriWorkflowModelsRestCreateJobsResponse> localVarResponse = ExecuteSurvey123HookWithHttpInfo(jobTemplateId, orgId, itemId, token);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Execute a job creation hook from Survey123. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">The ID of a job template in the organization.</param>
        /// <param name="orgId">The short name of the organization.</param>
        /// <param name="itemId">The ID of the workflow or job.</param>
        /// <param name="token">The authentication token. (optional)</param>
        /// <returns>ApiResponse of EsriWorkflowModelsRestCreateJobsResponse</returns>
        public ApiResponse<EsriWorkflowModelsRestCreateJobsResponse> ExecuteSurvey123HookWithHttpInfo(string jobTemplateId, string orgId, string itemId, string token = null)
        {
            // verify the required parameter 'jobTemplateId' is set
            if (jobTemplateId == null)
                throw new ApiException(400, "Missing required parameter 'jobTemplateId' when calling RoutesApi->ExecuteSurvey123Hook");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->ExecuteSurvey123Hook");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->ExecuteSurvey123Hook");

            // Three placeholders. jobTemplateId comes last in the path but first in the argument
            // list, so the argument order differs from the route order.
            var localVarPath = "/{orgId}/{itemId}/webhooks/createJobFromSurveyResponse/{jobTemplateId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<string, string>>();
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
            // This route has no body parameter, so the body is always null.
            Object localVarPostBody = null;

            // to determine the Content-Type header
            string[] localVarHttpContentTypes = new string[] {
                };
            // The candidate list is empty because nothing is posted. Whatever
            // SelectHeaderContentType returns for an empty list is passed straight to the
            // transport.
            string localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            string[] localVarHttpHeaderAccepts = new string[] {
                    "application/json"
                };
            string localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // The order of these additions doesn't matter, since the path values are looked up by
            // key.
            if (jobTemplateId != null) localVarPathParams.Add("jobTemplateId", Configuration.ApiClient.ParameterToString(jobTemplateId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token is the only query value on this route.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (OAuth2) required

            if (!string.IsNullOrEmpty(Configuration.AccessToken))
            {
                // The bearer header is added only when an access token is configured.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }


            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;

            try
            {
                // A blocking call with no cancellation support.
                localVarResponse = Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // Hook failures are reported to the factory under the short operation name.
                    Exception exception = ExceptionFactory("ExecuteSurvey123Hook", localVarResponse, ex);
                    if (exception != null) throw exception;

                    if (ex != null)
                    { throw; }
                    else { return null; }
                }
                else
                { throw; }
            }

            int localVarStatusCode = (int)localVarResponse.StatusCode;

            // Runs even when the call succeeds, with a null exception passed.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("ExecuteSurvey123Hook", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // A job creation reply is deserialized into the create jobs response model.
            return new ApiResponse<EsriWorkflowModelsRestCreateJobsResponse>(localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (EsriWorkflowModelsRestCreateJobsResponse)Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestCreateJobsResponse)));
        }

        /// <summary>
        /// Execute a job creation hook from Survey123.  (asynchronously)
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">The ID of a job template in the organization.</param>
        /// <param name="orgId">The short name of the organization.</param>
        /// <param name="itemId">The ID of the workflow or job.</param>
        /// <param name="token">The authentication token. (optional)</param>
        /// <returns>Task of EsriWorkflowModelsRestCreateJobsResponse</returns>
        public async System.Threading.Tasks.Task<EsriWorkflowModelsRestCreateJobsResponse> ExecuteSurvey123HookAsync(string jobTemplateId, string orgId, string itemId, string token = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Passes the cancellation token through and returns only the reply body.
            ApiResponse<EsriWorkflowModelsRestCreateJobsResponse> localVarResponse = await ExecuteSurvey123HookWithHttpInfoAsync(jobTemplateId, orgId, itemId, token, cancellationToken);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Execute a job creation hook from Survey123.  (asynchronously)
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">The ID of a job template in the organization.</param>
        /// <param name="orgId">The short name of the organization.</param>
        /// <param name="itemId">The ID of the workflow or job.</param>
        /// <param name="token">The authentication token. (optional)</param>
        /// <returns>Task of ApiResponse (EsriWorkflowModelsRestCreateJobsResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<EsriWorkflowModelsRestCreateJobsResponse>> ExecuteSurvey123HookWithHttpInfoAsync(string jobTemplateId, string orgId, string itemId, string token = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'jobTemplateId' is set
            if (jobTemplateId == null)
                throw new ApiException(400, "Missing required parameter 'jobTemplateId' when calling RoutesApi->ExecuteSurvey123Hook");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->ExecuteSurvey123Hook");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->ExecuteSurvey123Hook");

            // Must stay identical to the synchronous hook route.
            var localVarPath = "/{orgId}/{itemId}/webhooks/createJobFromSurveyResponse/{jobTemplateId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<string, string>>();
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
            // Always null; the hook takes no body.
            Object localVarPostBody = null;

            // to determine the Content-Type header
            string[] localVarHttpContentTypes = new string[] {
                };
            // Empty candidate list, for the same reason as in the synchronous hook.
            string localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            string[] localVarHttpHeaderAccepts = new string[] {
                    "application/json"
                };
            string localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // Keys must match the placeholders in the route template above.
            if (jobTemplateId != null) localVarPathParams.Add("jobTemplateId", Configuration.ApiClient.ParameterToString(jobTemplateId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (OAuth2) required

            if (!string.IsNullOrEmpty(Configuration.AccessToken))
            {
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }


            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;

            try
            {
                // Async transport call honouring the cancellation token.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // The response is null if the transport threw before returning one.
                    Exception exception = ExceptionFactory("ExecuteSurvey123Hook", localVarResponse, ex);
                    if (exception != null) throw exception;

                    if (ex != null)
                    { throw; }
                    else { return null; }
                }
                else
                { throw; }
            }

            int localVarStatusCode = (int)localVarResponse.StatusCode;

            // The factory inspects a completed response and returns null to let the reply through.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("ExecuteSurvey123Hook", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Builds the response from the status, the comma-joined headers and the deserialized
            // body.
            return new ApiResponse<EsriWorkflowModelsRestCreateJobsResponse>(localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (EsriWorkflowModelsRestCreateJobsResponse)Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestCreateJobsResponse)));
        }

        /// <summary>
        /// Execute a job creation hook. 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">The ID of a job template in the organization.</param>
        /// <param name="automationId">The ID of a job relationship automation in the organization.</param>
        /// <param name="orgId">The short name of the organization.</param>
        /// <param name="itemId">The ID of the workflow or job.</param>
        /// <param name="body">The object whose properties will be used during job creation. (optional)</param>
        /// <returns>EsriWorkflowModelsRestCreateJobsResponse</returns>
        public EsriWorkflowModelsRestCreateJobsResponse ExecuteWebHook(string jobTemplateId, string automationId, string orgId, string itemId, object body = null)
        {
            // body is optional and typed as object, so any shape is passed on unchanged to the
            // WithHttpInfo call. Only the Data part of the reply is returned.
            ApiResponse<EsriWorkflowModelsRestCreateJobsResponse> localVarResponse = ExecuteWebHookWithHttpInfo(jobTemplateId, automationId, orgId, itemId, body);
            return localVarResponse.Data;
        }
    }
}
#pragma warning restore CS0105
