using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using ArcGIS.Desktop.Core;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json;
using ArcGIS.Desktop.Workflow.Client.Swagger.Client;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    internal partial class JobsApi : IApiAccessor, IJobsApi
    {
        /// <summary>
        /// Gets the comments for the job with the given Id
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">jobId</param>
        /// <param name="orgId">The organization ID where the Workflow Manager instance resides</param>
        /// <param name="itemId">The Workflow Manager instance item ID</param>
        /// <param name="token">The caller&#39;s ArcGIS identity token (optional)</param>
        /// <returns>ApiResponse of JobComments</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse< JobComments > GetJobCommentsWithHttpInfo (string jobId , string orgId , string itemId , string token = null )
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->GetJobComments");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->GetJobComments");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->GetJobComments");

            // create path and map variables
            String localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/comments";

            // query params
            List<KeyValuePair<String, String>> localVarQueryParams2 = new List<KeyValuePair<String, String>>();
            // This is a fresh copy of the default headers, so the Accept and Authorization entries
            // added below never leak into Configuration.DefaultHeader or into other calls.
            Dictionary<String, String> localVarHttpHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            Dictionary<String, String> localVarFormParams = new Dictionary<String, String>();
            Dictionary<String, String> localVarHeaderParams = new Dictionary<String, String>();
            Dictionary<String, String> localVarPathParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            // path (form?) parameters
            if (jobId != null) localVarPathParams.Add("jobId", Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            // The required-parameter checks above guarantee that this is never null here. Each key
            // must match a {placeholder} in localVarPath, or that segment is left unfilled.
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter

            // query parameters
            if (token != null) localVarQueryParams2.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token));

            // content types defined from allowed requests
            string[] headerContentTypes = new string[] {};
            // No request content types are declared because a GET sends no body. The selector is
            // given an empty list and its result is passed through unchanged.
            string localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(headerContentTypes);

            string[] headerAccept = new string[] { "application/json"};
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(headerAccept);
            // Dictionary.Add throws if DefaultHeader already holds an "Accept" key, so a default
            // Accept header must not be configured alongside this call.
            if (localVarHttpHeaderAccept != null)
                localVarHttpHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // authentication (oAuth2) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // The indexer is used rather than Add, so this value overwrites any Authorization
                // entry copied from DefaultHeader. An empty or null AccessToken sends no
                // Authorization header, and the optional query token is then the only credential.
                localVarHttpHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try{
              // The cast assumes that CallApi returns an EsriHttpResponseMessage. Any other
              // runtime type would throw InvalidCastException inside the try block and be routed
              // through the factory like a transport failure.
              localVarResponse = (EsriHttpResponseMessage) Configuration.ApiClient.CallApi(localVarPath,
                 EsriHttpMethod.GET,
                 localVarQueryParams2,
                 localVarPostBody,
                 localVarHttpHeaderParams,
                 localVarFormParams,
                 localVarHeaderParams,
                 localVarPathParams,
                 localVarHttpContentType);
            }
            catch (Exception ex){
                // The factory name passed below identifies the operation, so the same factory can
                // report which endpoint failed.
                if (ExceptionFactory != null)
                {
                    // The factory receives the half-finished response, which is still null when
                    // CallApi itself threw, together with the caught exception. If it returns an
                    // exception, that one replaces the original.
                    Exception exception = ExceptionFactory("GetJobComments", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // Inside a catch block ex is never null, so when the factory returns null the
                    // original exception is rethrown with its stack trace intact.
                    if (ex != null) throw;
                }
                else
                {
                    // Without a factory there is no translation, and callers see the raw transport
                    // exception rather than an ApiException.
                    throw;
                }
            }

            // The response is always assigned here, because every path through the catch block
            // above ends in a throw. If CallApi succeeds, localVarResponse is set; if it fails,
            // control never reaches this line.
            HttpStatusCode localVarStatusCode = localVarResponse.StatusCode;

            // The factory is consulted again on a completed call, with a null exception, so that
            // it can turn an unsuccessful status code into an exception. With no factory set, any
            // status the server returned falls through and is wrapped as a normal response.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("GetJobComments", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Each header's values are joined with commas, so a header sent twice as "a" and "b"
            // appears once as "a,b". The body is deserialized whatever the status code was, unless
            // the factory threw above.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<JobComments>(
                (int)localVarStatusCode, 
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), 
                (JobComments) Configuration.ApiClient.Deserialize(localVarResponse, typeof(JobComments)));
        }

        /// <summary>
        /// Gets the comments for the job with the given Id
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">jobId</param>
        /// <param name="orgId">The organization ID where the Workflow Manager instance resides</param>
        /// <param name="itemId">The Workflow Manager instance item ID</param>
        /// <param name="token">The caller&#39;s ArcGIS identity token (optional)</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Task of JobComments</returns>
        public async System.Threading.Tasks.Task<JobComments> GetJobCommentsAsync (string jobId , string orgId , string itemId , string token = null, CancellationToken cancellationToken = default )
        {
             // Only the deserialized body is returned. The status code and headers are dropped,
             // and callers that need them should use GetJobCommentsWithHttpInfoAsync.
             ApiResponse<JobComments> localVarResponse = await GetJobCommentsWithHttpInfoAsync(jobId, orgId, itemId, token, cancellationToken);
             return localVarResponse.Data;

        }

        /// <summary>
        /// Gets the comments for the job with the given Id
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">jobId</param>
        /// <param name="orgId">The organization ID where the Workflow Manager instance resides</param>
        /// <param name="itemId">The Workflow Manager instance item ID</param>
        /// <param name="token">The caller&#39;s ArcGIS identity token (optional)</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Task of ApiResponse (JobComments)</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<JobComments>> GetJobCommentsWithHttpInfoAsync (string jobId , string orgId , string itemId , string token = null, CancellationToken cancellationToken = default )
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->GetJobComments");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->GetJobComments");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->GetJobComments");

            // create path and map variables
            String localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/comments";

            // query params
            List<KeyValuePair<String, String>> localVarQueryParams2 = new List<KeyValuePair<String, String>>();
            // This copies the defaults so that the per-request Accept and Authorization headers
            // stay local to this call.
            Dictionary<String, String> localVarHttpHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            Dictionary<String, String> localVarFormParams = new Dictionary<String, String>();
            Dictionary<String, String> localVarHeaderParams = new Dictionary<String, String>();
            Dictionary<String, String> localVarPathParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            // path (form?) parameters
            if (jobId != null) localVarPathParams.Add("jobId", Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            // Always non-null after the guards above, and the key must match the {orgId}
            // placeholder in the path.
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter

            // query parameters
            if (token != null) localVarQueryParams2.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token));

            // content types defined from allowed requests
            string[] headerContentTypes = new string[] {};
            // The list is empty because this GET carries no body.
            string localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(headerContentTypes);

            string[] headerAccept = new string[] { "application/json"};
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(headerAccept);
            // Add throws on a duplicate key if DefaultHeader already contains "Accept".
            if (localVarHttpHeaderAccept != null)
                localVarHttpHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // authentication (oAuth2) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // The indexer overwrites any default Authorization value. Nothing is set when
                // AccessToken is null or empty.
                localVarHttpHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try{
              // The cancellation token reaches the HTTP call only. Cancellation surfaces as an
              // exception in the catch below and goes through the same factory handling as any
              // other failure.
              localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                 EsriHttpMethod.GET,
                 localVarQueryParams2,
                 localVarPostBody,
                 localVarHttpHeaderParams,
                 localVarFormParams,
                 localVarHeaderParams,
                 localVarPathParams,
                 localVarHttpContentType,
                 cancellationToken);
            }
            catch (Exception ex){
                if (ExceptionFactory != null)
                {
                    // When the awaited call itself faulted, localVarResponse is still null here,
                    // and the factory must tolerate that.
                    Exception exception = ExceptionFactory("GetJobComments", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // A null result from the factory keeps the original exception, rethrown
                    // unchanged.
                    if (ex != null) throw;
                }
                else
                {
                    // With no factory, cancellation and transport errors reach the caller as they
                    // were raised.
                    throw;
                }
            }

            // This line is reachable only when the awaited call completed, because every catch
            // path rethrows, so localVarResponse is non-null.
            HttpStatusCode localVarStatusCode = localVarResponse.StatusCode;

            // A completed response is also passed to the factory, with a null exception, so that
            // status-code errors can be raised there. With no factory, every status is returned as
            // a response.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("GetJobComments", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Multi-valued headers are comma-joined into one entry per name. The body is
            // deserialized to JobComments regardless of status.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<JobComments>(
                (int)localVarStatusCode, 
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), 
                (JobComments) Configuration.ApiClient.Deserialize(localVarResponse, typeof(JobComments)));
        }
        /// <summary>
        /// Gets the workflow diagram for the Workflow Manager instance
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">jobId</param>
        /// <param name="orgId">The organization ID where the Workflow Manager instance resides</param>
        /// <param name="itemId">The Workflow Manager instance item ID</param>
        /// <param name="token">The caller&#39;s ArcGIS identity token (optional)</param>
        /// <returns>EsriWorkflowModelsRestDiagramDiagram</returns>
        public EsriWorkflowModelsRestDiagramDiagram GetJobDiagram(string jobId, string orgId, string itemId, string token = null)
        {
             // Status and headers are discarded here, and callers that need them should use
             // GetJobDiagramWithHttpInfo.
             ApiResponse<EsriWorkflowModelsRestDiagramDiagram> localVarResponse = GetJobDiagramWithHttpInfo(jobId, orgId, itemId, token);
             return localVarResponse.Data;
        }

        /// <summary>
        /// Gets the workflow diagram for the Workflow Manager instance
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">jobId</param>
        /// <param name="orgId">The organization ID where the Workflow Manager instance resides</param>
        /// <param name="itemId">The Workflow Manager instance item ID</param>
        /// <param name="token">The caller&#39;s ArcGIS identity token (optional)</param>
        /// <returns>ApiResponse of EsriWorkflowModelsRestDiagramDiagram</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse< EsriWorkflowModelsRestDiagramDiagram > GetJobDiagramWithHttpInfo (string jobId , string orgId , string itemId , string token = null )
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->GetJobDiagram");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->GetJobDiagram");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->GetJobDiagram");

            // create path and map variables
            String localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/diagram";

            // query params
            List<KeyValuePair<String, String>> localVarQueryParams2 = new List<KeyValuePair<String, String>>();
            // This is a per-call copy, so headers added below do not alter
            // Configuration.DefaultHeader.
            Dictionary<String, String> localVarHttpHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            Dictionary<String, String> localVarFormParams = new Dictionary<String, String>();
            Dictionary<String, String> localVarHeaderParams = new Dictionary<String, String>();
            Dictionary<String, String> localVarPathParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            // path (form?) parameters
            if (jobId != null) localVarPathParams.Add("jobId", Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            // Never null here because of the guards above. The key must match {orgId} in
            // localVarPath.
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter

            // query parameters
            if (token != null) localVarQueryParams2.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token));

            // content types defined from allowed requests
            string[] headerContentTypes = new string[] {};
            // No content types are declared because the request has no body.
            string localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(headerContentTypes);

            string[] headerAccept = new string[] { "application/json"};
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(headerAccept);
            // Dictionary.Add throws if the copied defaults already contain "Accept".
            if (localVarHttpHeaderAccept != null)
                localVarHttpHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // authentication (oAuth2) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // This overwrites any default Authorization header, and it is skipped entirely for
                // an empty AccessToken.
                localVarHttpHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try{
              // The result is cast to EsriHttpResponseMessage. A failed cast is caught below like
              // any other failure.
              localVarResponse = (EsriHttpResponseMessage) Configuration.ApiClient.CallApi(localVarPath,
                 EsriHttpMethod.GET,
                 localVarQueryParams2,
                 localVarPostBody,
                 localVarHttpHeaderParams,
                 localVarFormParams,
                 localVarHeaderParams,
                 localVarPathParams,
                 localVarHttpContentType);
            }
            catch (Exception ex){
                // The factory can map a failure to an ApiException named after this operation.
                if (ExceptionFactory != null)
                {
                    // localVarResponse is still null at this point when CallApi threw.
                    Exception exception = ExceptionFactory("GetJobDiagram", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // ex is never null in a catch, so a null factory result means the original
                    // exception is rethrown.
                    if (ex != null) throw;
                }
                else
                {
                    // Without a factory, the original exception propagates unchanged.
                    throw;
                }
            }

            // This is reachable only after CallApi returned, so the response is non-null.
            HttpStatusCode localVarStatusCode = localVarResponse.StatusCode;

            // The factory is called on success as well, with a null exception, so that non-success
            // status codes can be rejected there.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("GetJobDiagram", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Repeated header values are joined with commas, for example "a" and "b" become "a,b".
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<EsriWorkflowModelsRestDiagramDiagram>(
                (int)localVarStatusCode, 
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), 
                (EsriWorkflowModelsRestDiagramDiagram) Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestDiagramDiagram)));
        }

        /// <summary>
        /// Gets the workflow diagram for the Workflow Manager instance
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">jobId</param>
        /// <param name="orgId">The organization ID where the Workflow Manager instance resides</param>
        /// <param name="itemId">The Workflow Manager instance item ID</param>
        /// <param name="token">The caller&#39;s ArcGIS identity token (optional)</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Task of EsriWorkflowModelsRestDiagramDiagram</returns>
        public async System.Threading.Tasks.Task<EsriWorkflowModelsRestDiagramDiagram> GetJobDiagramAsync (string jobId , string orgId , string itemId , string token = null, CancellationToken cancellationToken = default )
        {
             // Only the body is kept; status and headers are available through
             // GetJobDiagramWithHttpInfoAsync.
             ApiResponse<EsriWorkflowModelsRestDiagramDiagram> localVarResponse = await GetJobDiagramWithHttpInfoAsync(jobId, orgId, itemId, token, cancellationToken);
             return localVarResponse.Data;

        }

        /// <summary>
        /// Gets the workflow diagram for the Workflow Manager instance
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">jobId</param>
        /// <param name="orgId">The organization ID where the Workflow Manager instance resides</param>
        /// <param name="itemId">The Workflow Manager instance item ID</param>
        /// <param name="token">The caller&#39;s ArcGIS identity token (optional)</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Task of ApiResponse (EsriWorkflowModelsRestDiagramDiagram)</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<EsriWorkflowModelsRestDiagramDiagram>> GetJobDiagramWithHttpInfoAsync (string jobId , string orgId , string itemId , string token = null, CancellationToken cancellationToken = default )
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->GetJobDiagram");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->GetJobDiagram");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->GetJobDiagram");

            // create path and map variables
            String localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/diagram";

            // query params
            List<KeyValuePair<String, String>> localVarQueryParams2 = new List<KeyValuePair<String, String>>();
            // This copies the defaults so that per-call headers stay local.
            Dictionary<String, String> localVarHttpHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            Dictionary<String, String> localVarFormParams = new Dictionary<String, String>();
            Dictionary<String, String> localVarHeaderParams = new Dictionary<String, String>();
            Dictionary<String, String> localVarPathParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            // path (form?) parameters
            if (jobId != null) localVarPathParams.Add("jobId", Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            // Guaranteed non-null by the guards above.
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter

            // query parameters
            if (token != null) localVarQueryParams2.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token));

            // content types defined from allowed requests
            string[] headerContentTypes = new string[] {};
            // The list is empty because a GET has no request body.
            string localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(headerContentTypes);

            string[] headerAccept = new string[] { "application/json"};
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(headerAccept);
            // Add throws if "Accept" is already among the default headers.
            if (localVarHttpHeaderAccept != null)
                localVarHttpHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // authentication (oAuth2) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // The indexer replaces any default Authorization value. Nothing is added when
                // AccessToken is empty.
                localVarHttpHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try{
              // The cancellation token applies to this call only. Cancellation is reported as an
              // exception in the catch below.
              localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                 EsriHttpMethod.GET,
                 localVarQueryParams2,
                 localVarPostBody,
                 localVarHttpHeaderParams,
                 localVarFormParams,
                 localVarHeaderParams,
                 localVarPathParams,
                 localVarHttpContentType,
                 cancellationToken);
            }
            catch (Exception ex){
                // Failures, including cancellation, can be translated by the factory.
                if (ExceptionFactory != null)
                {
                    // localVarResponse is null here when the awaited call faulted.
                    Exception exception = ExceptionFactory("GetJobDiagram", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // A null factory result rethrows the original exception.
                    if (ex != null) throw;
                }
                else
                {
                    // With no factory, the exception propagates as raised.
                    throw;
                }
            }

            // Only reached after a completed call, so the response is non-null.
            HttpStatusCode localVarStatusCode = localVarResponse.StatusCode;

            // A completed response is still checked by the factory, with a null exception, for
            // status-code errors.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("GetJobDiagram", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Headers are comma-joined per name, and the body is deserialized regardless of
            // status.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<EsriWorkflowModelsRestDiagramDiagram>(
                (int)localVarStatusCode, 
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), 
                (EsriWorkflowModelsRestDiagramDiagram) Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestDiagramDiagram)));
        }
        /// <summary>
        /// Gets the history for the job with the given Id
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">jobId</param>
        /// <param name="orgId">The organization ID where the Workflow Manager instance resides</param>
        /// <param name="itemId">The Workflow Manager instance item ID</param>
        /// <param name="token">The caller&#39;s ArcGIS identity token (optional)</param>
        /// <returns>JobHistoryRecords</returns>
        public JobHistoryRecords GetJobHistory(string jobId, string orgId, string itemId, string token = null)
        {
             // Status and headers are discarded, and GetJobHistoryWithHttpInfo exposes them.
             ApiResponse<JobHistoryRecords> localVarResponse = GetJobHistoryWithHttpInfo(jobId, orgId, itemId, token);
             return localVarResponse.Data;
        }

        /// <summary>
        /// Gets the history for the job with the given Id
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">jobId</param>
        /// <param name="orgId">The organization ID where the Workflow Manager instance resides</param>
        /// <param name="itemId">The Workflow Manager instance item ID</param>
        /// <param name="token">The caller&#39;s ArcGIS identity token (optional)</param>
        /// <returns>ApiResponse of JobHistoryRecords</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse< JobHistoryRecords > GetJobHistoryWithHttpInfo (string jobId , string orgId , string itemId , string token = null )
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->GetJobHistory");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->GetJobHistory");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->GetJobHistory");

            // create path and map variables
            String localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/history";

            // query params
            List<KeyValuePair<String, String>> localVarQueryParams2 = new List<KeyValuePair<String, String>>();
            // This is a per-call copy of the defaults.
            Dictionary<String, String> localVarHttpHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            Dictionary<String, String> localVarFormParams = new Dictionary<String, String>();
            Dictionary<String, String> localVarHeaderParams = new Dictionary<String, String>();
            Dictionary<String, String> localVarPathParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            // path (form?) parameters
            if (jobId != null) localVarPathParams.Add("jobId", Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            // Never null here because of the guards. The key must match {orgId} in the path.
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter

            // query parameters
            if (token != null) localVarQueryParams2.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token));

            // content types defined from allowed requests
            string[] headerContentTypes = new string[] {};
            // No request body, so no content types are declared.
            string localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(headerContentTypes);

            string[] headerAccept = new string[] { "application/json"};
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(headerAccept);
            // Add throws if the defaults already define "Accept".
            if (localVarHttpHeaderAccept != null)
                localVarHttpHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // authentication (oAuth2) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // This overwrites any default Authorization value and is skipped for an empty
                // AccessToken.
                localVarHttpHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try{
              // The cast to EsriHttpResponseMessage is inside the try, so a failed cast is handled
              // like a call failure.
              localVarResponse = (EsriHttpResponseMessage) Configuration.ApiClient.CallApi(localVarPath,
                 EsriHttpMethod.GET,
                 localVarQueryParams2,
                 localVarPostBody,
                 localVarHttpHeaderParams,
                 localVarFormParams,
                 localVarHeaderParams,
                 localVarPathParams,
                 localVarHttpContentType);
            }
            catch (Exception ex){
                // The factory, when set, decides which exception the caller sees.
                if (ExceptionFactory != null)
                {
                    // The response argument is null when CallApi threw.
                    Exception exception = ExceptionFactory("GetJobHistory", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // A null factory result rethrows the original exception.
                    if (ex != null) throw;
                }
                else
                {
                    // Without a factory, the raw exception propagates.
                    throw;
                }
            }

            // Non-null, because every failure path above throws.
            HttpStatusCode localVarStatusCode = localVarResponse.StatusCode;

            // The factory also sees successful calls, with a null exception, so that it can reject
            // status codes.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("GetJobHistory", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Multi-valued headers become one comma-joined string per name.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<JobHistoryRecords>(
                (int)localVarStatusCode, 
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), 
                (JobHistoryRecords) Configuration.ApiClient.Deserialize(localVarResponse, typeof(JobHistoryRecords)));
        }

        /// <summary>
        /// Gets the history for the job with the given Id
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">jobId</param>
        /// <param name="orgId">The organization ID where the Workflow Manager instance resides</param>
        /// <param name="itemId">The Workflow Manager instance item ID</param>
        /// <param name="token">The caller&#39;s ArcGIS identity token (optional)</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Task of JobHistoryRecords</returns>
        public async System.Threading.Tasks.Task<JobHistoryRecords> GetJobHistoryAsync (string jobId , string orgId , string itemId , string token = null, CancellationToken cancellationToken = default )
        {
             // Only Data is returned; status and headers are dropped.
             ApiResponse<JobHistoryRecords> localVarResponse = await GetJobHistoryWithHttpInfoAsync(jobId, orgId, itemId, token, cancellationToken);
             return localVarResponse.Data;

        }

        /// <summary>
        /// Gets the history for the job with the given Id
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">jobId</param>
        /// <param name="orgId">The organization ID where the Workflow Manager instance resides</param>
        /// <param name="itemId">The Workflow Manager instance item ID</param>
        /// <param name="token">The caller&#39;s ArcGIS identity token (optional)</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Task of ApiResponse (JobHistoryRecords)</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<JobHistoryRecords>> GetJobHistoryWithHttpInfoAsync (string jobId , string orgId , string itemId , string token = null, CancellationToken cancellationToken = default )
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->GetJobHistory");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->GetJobHistory");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->GetJobHistory");

            // create path and map variables
            String localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/history";

            // query params
            List<KeyValuePair<String, String>> localVarQueryParams2 = new List<KeyValuePair<String, String>>();
            // This copies the defaults so that per-call headers do not leak.
            Dictionary<String, String> localVarHttpHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            Dictionary<String, String> localVarFormParams = new Dictionary<String, String>();
            Dictionary<String, String> localVarHeaderParams = new Dictionary<String, String>();
            Dictionary<String, String> localVarPathParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            // path (form?) parameters
            if (jobId != null) localVarPathParams.Add("jobId", Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            // Guaranteed non-null by the guards above.
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter

            // query parameters
            if (token != null) localVarQueryParams2.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token));

            // content types defined from allowed requests
            string[] headerContentTypes = new string[] {};
            // The list is empty because the GET sends no body.
            string localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(headerContentTypes);

            string[] headerAccept = new string[] { "application/json"};
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(headerAccept);
            // Add throws on a duplicate "Accept" key copied from the defaults.
            if (localVarHttpHeaderAccept != null)
                localVarHttpHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // authentication (oAuth2) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // The indexer overwrites any default Authorization value. Nothing is added for an
                // empty AccessToken.
                localVarHttpHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try{
              // Cancellation affects this awaited call only and surfaces as an exception in the
              // catch below.
              localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                 EsriHttpMethod.GET,
                 localVarQueryParams2,
                 localVarPostBody,
                 localVarHttpHeaderParams,
                 localVarFormParams,
                 localVarHeaderParams,
                 localVarPathParams,
                 localVarHttpContentType,
                 cancellationToken);
            }
            catch (Exception ex){
                // Failures, including cancellation, go through the factory when one is set.
                if (ExceptionFactory != null)
                {
                    // localVarResponse is still null if the awaited call faulted.
                    Exception exception = ExceptionFactory("GetJobHistory", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // A null factory result keeps the original exception.
                    if (ex != null) throw;
                }
                else
                {
                    // With no factory, the exception propagates as raised.
                    throw;
                }
            }

            // Only reached after a completed call, so the response is non-null.
            HttpStatusCode localVarStatusCode = localVarResponse.StatusCode;

            // Status-code errors on a completed call are left to the factory, which receives a
            // null exception.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("GetJobHistory", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Headers are comma-joined per name, and the body is deserialized regardless of
            // status.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<JobHistoryRecords>(
                (int)localVarStatusCode, 
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), 
                (JobHistoryRecords) Configuration.ApiClient.Deserialize(localVarResponse, typeof(JobHistoryRecords)));
        }
        /// <summary>
        /// Gets the location details for the job with the given Id
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId">jobId</param>
        /// <param name="orgId">The organization ID where the Workflow Manager instance resides</param>
        /// <param name="itemId">The Workflow Manager instance item ID</param>
        /// <param name="token">The caller&#39;s ArcGIS identity token (optional)</param>
        /// <returns>EsriWorkflowModelsRestLocation</returns>
        public EsriWorkflowModelsRestLocation GetJobLocation(string jobId, string orgId, string itemId, string token = null)
        {
             // Status and headers are discarded here, and GetJobLocationWithHttpInfo exposes them.
             ApiResponse<EsriWorkflowModelsRestLocation> localVarResponse = GetJobLocationWithHttpInfo(jobId, orgId, itemId, token);
             return localVarResponse.Data;
        }
    }
}
