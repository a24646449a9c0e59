using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    internal partial class RoutesApi : IRoutesApi
    {
        /// <summary>
        /// Executes the WebHook trigger by the given webhook job url and creates new jobs from the specified job template. This is a public call url that validates the jwt token and returns new jobs results based on the request json. 
        /// </summary>
        /// <exception cref="Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">token parameter for the webhook url</param>
        /// <param name="automationId">token parameter for the webhook url</param>
        /// <param name="orgId">token parameter for the webhook url</param>
        /// <param name="itemId">token parameter for the webhook url</param>
        /// <param name="body">Instance body of the request json (optional)</param>
        /// <returns>ApiResponse of EsriWorkflowModelsRestCreateJobsResponse</returns>
        public Client.ApiResponse< ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestCreateJobsResponse > ExecuteWebHookWithHttpInfo(string jobTemplateId, string automationId, string orgId, string itemId, object body = null)
        {
            // verify the required parameter 'jobTemplateId' is set
            if (jobTemplateId == null)
                throw new Client.ApiException(400, "Missing required parameter 'jobTemplateId' when calling RoutesApi->ExecuteWebHook");
            // verify the required parameter 'automationId' is set
            if (automationId == null)
                throw new Client.ApiException(400, "Missing required parameter 'automationId' when calling RoutesApi->ExecuteWebHook");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->ExecuteWebHook");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->ExecuteWebHook");

            // Every placeholder name in this template must match a key added to localVarPathParams
            // below. Renaming either side alone leaves an unfilled segment in the URL.
            var localVarPath = "/{orgId}/{itemId}/jobTemplates/{jobTemplateId}/automatedCreation/{automationId}/executeWebhook";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // A new dictionary is built from the shared defaults so the per-call Accept and
            // Authorization entries never change Configuration.DefaultHeader. Because Accept is
            // added with Add, a default header already named "Accept" makes that call throw
            // ArgumentException.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            var localVarHttpContentTypes = new string[] {
                "application/json"
            };
            var localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);


            var localVarHttpHeaderAccepts = new string[] {
                "application/json"
            };
            var localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // path parameters
            if (jobTemplateId != null) localVarPathParams.Add("jobTemplateId", Configuration.ApiClient.ParameterToString(jobTemplateId)); // path parameter
            // The null checks above have already thrown for every required id, so these guards are
            // always true here. Each id is always substituted into the path.
            if (automationId != null) localVarPathParams.Add("automationId", Configuration.ApiClient.ParameterToString(automationId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // A byte array is passed through as raw bytes, and any other object is serialized to
            // JSON. A null body falls into the else branch, so localVarPostBody stays null.
            if (body != null && body.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(body); // http body (model) parameter
            }
            else
            {
                localVarPostBody = body; // byte array
            }

            // authentication (OAuth2) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // The indexer is used rather than Add, so this token replaces any Authorization
                // entry copied from the default headers. When AccessToken is null or empty, no
                // bearer header is added here, and only a default Authorization header, if any, is
                // sent.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                localVarResponse = (EsriHttpResponseMessage) Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // The catch runs only when CallApi itself threw, so the assignment never
                    // finished and localVarResponse is still null here. The factory therefore gets
                    // the caught exception but no response to inspect.
                    Exception exception = ExceptionFactory("ExecuteWebHook", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // Inside a catch, ex is never null, so when the factory returns null this line
                    // always rethrows the original exception with its stack trace intact.
                    if(ex != null) throw;
                }
                else
                {
                    // With no factory installed, transport failures propagate unchanged. This path
                    // does no status-code checking of its own.
                    throw;
                }
            }

            // Execution reaches this line only when CallApi returned without throwing, so HTTP
            // error statuses arrive here as ordinary responses rather than exceptions.
            var localVarStatusCode = localVarResponse.StatusCode;
            
            // This is the only place an HTTP error status can become an exception. If
            // ExceptionFactory is null, any response, including a 4xx or 5xx, goes on to
            // deserialization as though it succeeded.
            if (ExceptionFactory != null)
            {
                // The third argument is null because no exception has occurred. The factory
                // decides from the response alone, and returning null lets the response through.
                Exception exception = ExceptionFactory("ExecuteWebHook", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // The status enum is cast to its numeric code; for example, HttpStatusCode.OK becomes
            // 200. Headers with several values are joined with commas, so values "a" and "b"
            // become "a,b".
            return new Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestCreateJobsResponse>((Int32)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestCreateJobsResponse)Configuration.ApiClient.Deserialize(localVarResponse, typeof(ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestCreateJobsResponse)));
            
        }

        /// <summary>
        /// Executes the WebHook trigger by the given webhook job url and creates new jobs from the specified job template. This is a public call url that validates the jwt token and returns new jobs results based on the request json. 
        /// </summary>
        /// <exception cref="Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">token parameter for the webhook url</param>
        /// <param name="automationId">token parameter for the webhook url</param>
        /// <param name="orgId">token parameter for the webhook url</param>
        /// <param name="itemId">token parameter for the webhook url</param>
        /// <param name="body">Instance body of the request json (optional)</param>
        /// <param name="cancellationToken">Token that enables callers to cancel the request.</param>
        /// <returns>Task of EsriWorkflowModelsRestCreateJobsResponse</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestCreateJobsResponse> ExecuteWebHookAsync(string jobTemplateId, string automationId, string orgId, string itemId, object body = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only Data is returned. The status code and headers are dropped, so callers that need
            // them must use ExecuteWebHookWithHttpInfoAsync.
            var localVarResponse = await ExecuteWebHookWithHttpInfoAsync(jobTemplateId, automationId, orgId, itemId, body, cancellationToken);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Executes the WebHook trigger by the given webhook job url and creates new jobs from the specified job template. This is a public call url that validates the jwt token and returns new jobs results based on the request json. 
        /// </summary>
        /// <exception cref="Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId">token parameter for the webhook url</param>
        /// <param name="automationId">token parameter for the webhook url</param>
        /// <param name="orgId">token parameter for the webhook url</param>
        /// <param name="itemId">token parameter for the webhook url</param>
        /// <param name="body">Instance body of the request json (optional)</param>
        /// <param name="cancellationToken">Token that enables callers to cancel the request.</param>
        /// <returns>Task of ApiResponse (EsriWorkflowModelsRestCreateJobsResponse)</returns>
        public async System.Threading.Tasks.Task<Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestCreateJobsResponse>> ExecuteWebHookWithHttpInfoAsync(string jobTemplateId, string automationId, string orgId, string itemId, object body = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'jobTemplateId' is set
            if (jobTemplateId == null)
                throw new Client.ApiException(400, "Missing required parameter 'jobTemplateId' when calling RoutesApi->ExecuteWebHook");
            // verify the required parameter 'automationId' is set
            if (automationId == null)
                throw new Client.ApiException(400, "Missing required parameter 'automationId' when calling RoutesApi->ExecuteWebHook");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->ExecuteWebHook");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->ExecuteWebHook");

            // This template must stay identical to the synchronous ExecuteWebHookWithHttpInfo. The
            // two overloads build the request independently.
            var localVarPath = "/{orgId}/{itemId}/jobTemplates/{jobTemplateId}/automatedCreation/{automationId}/executeWebhook";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // Per-call headers are copied so the shared defaults stay unchanged. Add on Accept
            // throws if the defaults already hold that key.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            var localVarHttpContentTypes = new string[] {
                "application/json"
            };
            var localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);


            var localVarHttpHeaderAccepts = new string[] {
                "application/json"
            };
            var localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // path parameters
            if (jobTemplateId != null) localVarPathParams.Add("jobTemplateId", Configuration.ApiClient.ParameterToString(jobTemplateId)); // path parameter
            if (automationId != null) localVarPathParams.Add("automationId", Configuration.ApiClient.ParameterToString(automationId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // Byte arrays are sent as they are, other objects are serialized, and a null body
            // stays null.
            if (body != null && body.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(body); // http body (model) parameter
            }
            else
            {
                localVarPostBody = body; // byte array
            }

            // authentication (OAuth2) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // This overwrites any default Authorization entry, and it is skipped when
                // AccessToken is null or empty.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // The cancellation token is passed only to the HTTP call. Cancellation after the
                // response arrives does not stop the factory check or deserialization.
                localVarResponse = (EsriHttpResponseMessage) await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // The catch runs only when CallApiAsync threw or was cancelled, so
                    // localVarResponse is still null when it reaches the factory.
                    Exception exception = ExceptionFactory("ExecuteWebHook", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // ex is never null inside a catch, so a null result from the factory always
                    // rethrows the original exception, including a cancellation exception.
                    if(ex != null) throw;
                }
                else
                {
                    throw;
                }
            }

            var localVarStatusCode = localVarResponse.StatusCode;
            
            // Without an ExceptionFactory, error statuses are not turned into exceptions and go
            // straight to deserialization.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("ExecuteWebHook", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // The status enum is cast to its integer code, and multi-valued headers are joined
            // with commas, matching the synchronous overload.
            return new Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestCreateJobsResponse>((Int32)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestCreateJobsResponse)Configuration.ApiClient.Deserialize(localVarResponse, typeof(ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestCreateJobsResponse)));
            
        }
    /// <summary>
    /// Exports the given Job Template Item. If the requestedDownload is true the system will generate a zip file and use 301 HTTP response. Other option is to use exportAsync to start a job in the background and check async for to retrieve the URL, or use exportAsync and then listenForCompletion to see if the item is done exporting. &lt;br/&gt;&lt;br/&gt;The user must have permission to export the item from the app. 
    /// </summary>
    /// <exception cref="Client.ApiException">Thrown when fails to make API call</exception>
    /// <param name="orgId">Organization ID</param>
    /// <param name="itemId">Hosted Team Workflow Item Id</param>
    /// <param name="token">Admin with user bearer token (optional)</param>
    /// <param name="esriWorkflowModelsRestExportSettings">The export settings (optional)</param>
    /// <returns>System.IO.Stream</returns>
    public System.IO.Stream ExportWorkflowConfiguration (string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestExportSettings esriWorkflowModelsRestExportSettings = null)
    {
         // Returns only the Stream. The status code and headers are discarded.
         var localVarResponse = ExportWorkflowConfigurationWithHttpInfo(orgId, itemId, token, esriWorkflowModelsRestExportSettings);
         return localVarResponse.Data;
    }

    /// <summary>
    /// Exports the given Job Template Item. If the requestedDownload is true the system will generate a zip file and use 301 HTTP response. Other option is to use exportAsync to start a job in the background and check async for to retrieve the URL, or use exportAsync and then listenForCompletion to see if the item is done exporting. &lt;br/&gt;&lt;br/&gt;The user must have permission to export the item from the app. 
    /// </summary>
    /// <exception cref="Client.ApiException">Thrown when fails to make API call</exception>
    /// <param name="orgId">Organization ID</param>
    /// <param name="itemId">Hosted Team Workflow Item Id</param>
    /// <param name="token">Admin with user bearer token (optional)</param>
    /// <param name="esriWorkflowModelsRestExportSettings">The export settings (optional)</param>
    /// <returns>ApiResponse of System.IO.Stream</returns>
    public Client.ApiResponse< System.IO.Stream > ExportWorkflowConfigurationWithHttpInfo (string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestExportSettings esriWorkflowModelsRestExportSettings = null)
    {
        // verify the required parameter 'orgId' is set
        if (orgId == null)
            throw new Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->ExportWorkflowConfiguration");
        // verify the required parameter 'itemId' is set
        if (itemId == null)
            throw new Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->ExportWorkflowConfiguration");

        // This is the direct-download route. The background-job route differs only by the
        // "exportAsync" suffix, and the two return different types.
        var localVarPath = "/{orgId}/admin/{itemId}/export";
        var localVarPathParams = new Dictionary<String, String>();
        var localVarQueryParams = new List<KeyValuePair<String, String>>();
        var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
        var localVarFormParams = new Dictionary<String, String>();
        var localVarFileParams = new Dictionary<String, String>();
        Object localVarPostBody = null;

        var localVarHttpContentTypes = new string[] {
            "application/json"
        };
        var localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);


        // Binary content is listed first and JSON second. Whatever comes back, the body is still
        // handed to Deserialize as a Stream.
        var localVarHttpHeaderAccepts = new string[] {
            "application/octet-stream",
            "application/json"
        };
        var localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
        if (localVarHttpHeaderAccept != null)
            localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

        // path parameters
        if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
        if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
        // The token travels in the query string, separate from the bearer header below. When both
        // are set, both are sent.
        if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
        // The parameter is typed as export settings, so it can never be a byte[]. The else branch
        // is reached only when it is null, which leaves localVarPostBody null.
        if (esriWorkflowModelsRestExportSettings != null && esriWorkflowModelsRestExportSettings.GetType() != typeof(byte[]))
        {
            localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestExportSettings); // http body (model) parameter
        }
        else
        {
            localVarPostBody = esriWorkflowModelsRestExportSettings; // byte array
        }

        // authentication (OAuth2) required
        // oauth required
        if (!String.IsNullOrEmpty(Configuration.AccessToken))
        {
            // This replaces any default Authorization header, and it is skipped when AccessToken
            // is null or empty.
            localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
        }

        EsriHttpResponseMessage localVarResponse = null;
        try
        {
            localVarResponse = (EsriHttpResponseMessage) Configuration.ApiClient.CallApi(localVarPath,
                EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                localVarPathParams, localVarHttpContentType);
        }
        catch (Exception ex)
        {
            // localVarResponse is still null here because CallApi threw before the assignment.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("ExportWorkflowConfiguration", localVarResponse, ex);
                if (exception != null) throw exception;
                // Always rethrows when the factory returns null, since a caught ex is never null.
                if(ex != null) throw;
            }
            else
            {
                throw;
            }
        }

        var localVarStatusCode = localVarResponse.StatusCode;
        
        // This is the only status check. With no factory, an error response is returned as a
        // Stream of its body.
        if (ExceptionFactory != null)
        {
            Exception exception = ExceptionFactory("ExportWorkflowConfiguration", localVarResponse, null);
            if (exception != null) throw exception;
        }

        // The status cast and comma-joined headers follow the same rule as the other calls. The
        // Stream is produced by Deserialize, not by reading the body here.
        return new Client.ApiResponse<System.IO.Stream>((Int32)localVarStatusCode,
            localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
            (System.IO.Stream)Configuration.ApiClient.Deserialize(localVarResponse, typeof(System.IO.Stream)));
        
    }

    /// <summary>
    /// Exports the given Job Template Item. If the requestedDownload is true the system will generate a zip file and use 301 HTTP response. Other option is to use exportAsync to start a job in the background and check async for to retrieve the URL, or use exportAsync and then listenForCompletion to see if the item is done exporting. &lt;br/&gt;&lt;br/&gt;The user must have permission to export the item from the app. 
    /// </summary>
    /// <exception cref="Client.ApiException">Thrown when fails to make API call</exception>
    /// <param name="orgId">Organization ID</param>
    /// <param name="itemId">Hosted Team Workflow Item Id</param>
    /// <param name="token">Admin with user bearer token (optional)</param>
    /// <param name="esriWorkflowModelsRestExportSettings">The export settings (optional)</param>
    /// <param name="cancellationToken">Token that enables callers to cancel the request.</param>
    /// <returns>Task of System.IO.Stream</returns>
    public async System.Threading.Tasks.Task<System.IO.Stream> ExportWorkflowConfigurationAsync (string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestExportSettings esriWorkflowModelsRestExportSettings = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
    {
         // Only the Stream is returned, and the status and headers are dropped.
         var localVarResponse = await ExportWorkflowConfigurationWithHttpInfoAsync(orgId, itemId, token, esriWorkflowModelsRestExportSettings, cancellationToken);
         return localVarResponse.Data;

    }

    /// <summary>
    /// Exports the given Job Template Item. If the requestedDownload is true the system will generate a zip file and use 301 HTTP response. Other option is to use exportAsync to start a job in the background and check async for to retrieve the URL, or use exportAsync and then listenForCompletion to see if the item is done exporting. &lt;br/&gt;&lt;br/&gt;The user must have permission to export the item from the app. 
    /// </summary>
    /// <exception cref="Client.ApiException">Thrown when fails to make API call</exception>
    /// <param name="orgId">Organization ID</param>
    /// <param name="itemId">Hosted Team Workflow Item Id</param>
    /// <param name="token">Admin with user bearer token (optional)</param>
    /// <param name="esriWorkflowModelsRestExportSettings">The export settings (optional)</param>
    /// <param name="cancellationToken">Token that enables callers to cancel the request.</param>
    /// <returns>Task of ApiResponse (System.IO.Stream)</returns>
    public async System.Threading.Tasks.Task<Client.ApiResponse<System.IO.Stream>> ExportWorkflowConfigurationWithHttpInfoAsync (string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestExportSettings esriWorkflowModelsRestExportSettings = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
    {
        // verify the required parameter 'orgId' is set
        if (orgId == null)
            throw new Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->ExportWorkflowConfiguration");
        // verify the required parameter 'itemId' is set
        if (itemId == null)
            throw new Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->ExportWorkflowConfiguration");

        // This must match the synchronous ExportWorkflowConfigurationWithHttpInfo template. Both
        // build the same request separately.
        var localVarPath = "/{orgId}/admin/{itemId}/export";
        var localVarPathParams = new Dictionary<String, String>();
        var localVarQueryParams = new List<KeyValuePair<String, String>>();
        // Headers are copied so the defaults are not mutated. A default "Accept" key makes the Add
        // below throw.
        var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
        var localVarFormParams = new Dictionary<String, String>();
        var localVarFileParams = new Dictionary<String, String>();
        Object localVarPostBody = null;

        var localVarHttpContentTypes = new string[] {
            "application/json"
        };
        var localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);


        var localVarHttpHeaderAccepts = new string[] {
            "application/octet-stream",
            "application/json"
        };
        var localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
        if (localVarHttpHeaderAccept != null)
            localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

        // path parameters
        if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
        if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
        // The optional token is sent as a query value, independent of the bearer header.
        if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
        // Typed settings are never a byte[], so the else branch only ever carries null.
        if (esriWorkflowModelsRestExportSettings != null && esriWorkflowModelsRestExportSettings.GetType() != typeof(byte[]))
        {
            localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestExportSettings); // http body (model) parameter
        }
        else
        {
            localVarPostBody = esriWorkflowModelsRestExportSettings; // byte array
        }

        // authentication (OAuth2) required
        // oauth required
        if (!String.IsNullOrEmpty(Configuration.AccessToken))
        {
            localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
        }

        EsriHttpResponseMessage localVarResponse = null;
        try
        {
            // Cancellation applies to the HTTP call only.
            localVarResponse = (EsriHttpResponseMessage) await Configuration.ApiClient.CallApiAsync(localVarPath,
                EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                localVarPathParams, localVarHttpContentType, cancellationToken);
        }
        catch (Exception ex)
        {
            // The response is still null in this catch, because the awaited call did not complete.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("ExportWorkflowConfiguration", localVarResponse, ex);
                if (exception != null) throw exception;
                // Always rethrows when the factory returns null.
                if(ex != null) throw;
            }
            else
            {
                throw;
            }
        }

        var localVarStatusCode = localVarResponse.StatusCode;
        
        // With no factory, error statuses reach deserialization unchecked.
        if (ExceptionFactory != null)
        {
            Exception exception = ExceptionFactory("ExportWorkflowConfiguration", localVarResponse, null);
            if (exception != null) throw exception;
        }

        // The body is deserialized as a Stream, whatever its content type.
        return new Client.ApiResponse<System.IO.Stream>((Int32)localVarStatusCode,
            localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
            (System.IO.Stream)Configuration.ApiClient.Deserialize(localVarResponse, typeof(System.IO.Stream)));
        
    }
    /// <summary>
    /// Starts an exports asynchronous job for a given Job Template Item. &lt;br/&gt;&lt;br/&gt;The user must have permission to export the item from the app. 
    /// </summary>
    /// <exception cref="Client.ApiException">Thrown when fails to make API call</exception>
    /// <param name="orgId">Organization ID</param>
    /// <param name="itemId">Hosted Team Workflow Item Id</param>
    /// <param name="token">Admin with user bearer token (optional)</param>
    /// <param name="esriWorkflowModelsRestExportSettings">The export settings (optional)</param>
    /// <returns>ExportAsyncResponse</returns>
    public ArcGIS.Desktop.Workflow.Client.Swagger.Model.ExportAsyncResponse ExportWorkflowConfigurationAsync (string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestExportSettings esriWorkflowModelsRestExportSettings = null)
    {
         // Despite the name, this runs synchronously. "Async" refers to the exportAsync endpoint
         // that starts a background job, and the Task-returning form is
         // ExportWorkflowConfigurationAsyncAsync.
         var localVarResponse = ExportWorkflowConfigurationAsyncWithHttpInfo(orgId, itemId, token, esriWorkflowModelsRestExportSettings);
         return localVarResponse.Data;
    }

    /// <summary>
    /// Starts an exports asynchronous job for a given Job Template Item. &lt;br/&gt;&lt;br/&gt;The user must have permission to export the item from the app. 
    /// </summary>
    /// <exception cref="Client.ApiException">Thrown when fails to make API call</exception>
    /// <param name="orgId">Organization ID</param>
    /// <param name="itemId">Hosted Team Workflow Item Id</param>
    /// <param name="token">Admin with user bearer token (optional)</param>
    /// <param name="esriWorkflowModelsRestExportSettings">The export settings (optional)</param>
    /// <returns>ApiResponse of ExportAsyncResponse</returns>
    public Client.ApiResponse< ArcGIS.Desktop.Workflow.Client.Swagger.Model.ExportAsyncResponse > ExportWorkflowConfigurationAsyncWithHttpInfo (string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestExportSettings esriWorkflowModelsRestExportSettings = null)
    {
        // verify the required parameter 'orgId' is set
        if (orgId == null)
            throw new Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->ExportWorkflowConfigurationAsync");
        // verify the required parameter 'itemId' is set
        if (itemId == null)
            throw new Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->ExportWorkflowConfigurationAsync");

        // The server-side background-job route. It returns an ExportAsyncResponse describing the
        // job rather than the exported file.
        var localVarPath = "/{orgId}/admin/{itemId}/exportAsync";
        var localVarPathParams = new Dictionary<String, String>();
        var localVarQueryParams = new List<KeyValuePair<String, String>>();
        var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
        var localVarFormParams = new Dictionary<String, String>();
        var localVarFileParams = new Dictionary<String, String>();
        Object localVarPostBody = null;

        var localVarHttpContentTypes = new string[] {
            "application/json"
        };
        var localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);


        // Only JSON is accepted, unlike the direct export, because the result is a job description
        // rather than binary content.
        var localVarHttpHeaderAccepts = new string[] {
            "application/json"
        };
        var localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
        if (localVarHttpHeaderAccept != null)
            localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

        // path parameters
        if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
        if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
        // The token is sent in the query string in addition to any bearer header.
        if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
        // The settings type can never be a byte[], so the else branch receives only null.
        if (esriWorkflowModelsRestExportSettings != null && esriWorkflowModelsRestExportSettings.GetType() != typeof(byte[]))
        {
            localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestExportSettings); // http body (model) parameter
        }
        else
        {
            localVarPostBody = esriWorkflowModelsRestExportSettings; // byte array
        }

        // authentication (OAuth2) required
        // oauth required
        if (!String.IsNullOrEmpty(Configuration.AccessToken))
        {
            // Overwrites a default Authorization header, and is skipped when AccessToken is null
            // or empty.
            localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
        }

        EsriHttpResponseMessage localVarResponse = null;
        try
        {
            localVarResponse = (EsriHttpResponseMessage) Configuration.ApiClient.CallApi(localVarPath,
                EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                localVarPathParams, localVarHttpContentType);
        }
        catch (Exception ex)
        {
            // localVarResponse is null in this catch because CallApi threw.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("ExportWorkflowConfigurationAsync", localVarResponse, ex);
                if (exception != null) throw exception;
                // Always rethrows when the factory returns null.
                if(ex != null) throw;
            }
            else
            {
                throw;
            }
        }

        // Reached only when CallApi returned. Error statuses are still plain responses at this
        // point.
        var localVarStatusCode = localVarResponse.StatusCode;
        
        // The only status check. Without a factory, an error body is deserialized as
        // ExportAsyncResponse.
        if (ExceptionFactory != null)
        {
            Exception exception = ExceptionFactory("ExportWorkflowConfigurationAsync", localVarResponse, null);
            if (exception != null) throw exception;
        }

        // The status enum becomes its number, for example 202, and multi-valued headers are
        // comma-joined.
        return new Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.ExportAsyncResponse>((Int32)localVarStatusCode,
            localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
            (ArcGIS.Desktop.Workflow.Client.Swagger.Model.ExportAsyncResponse)Configuration.ApiClient.Deserialize(localVarResponse, typeof(ArcGIS.Desktop.Workflow.Client.Swagger.Model.ExportAsyncResponse)));
        
    }

    /// <summary>
    /// Starts an exports asynchronous job for a given Job Template Item. &lt;br/&gt;&lt;br/&gt;The user must have permission to export the item from the app. 
    /// </summary>
    /// <exception cref="Client.ApiException">Thrown when fails to make API call</exception>
    /// <param name="orgId">Organization ID</param>
    /// <param name="itemId">Hosted Team Workflow Item Id</param>
    /// <param name="token">Admin with user bearer token (optional)</param>
    /// <param name="esriWorkflowModelsRestExportSettings">The export settings (optional)</param>
    /// <param name="cancellationToken">Token that enables callers to cancel the request.</param>
    /// <returns>Task of ExportAsyncResponse</returns>
    public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Model.ExportAsyncResponse> ExportWorkflowConfigurationAsyncAsync (string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestExportSettings esriWorkflowModelsRestExportSettings = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
    {
         // Only Data is returned. The job details are all the caller receives, without the status
         // or headers.
         var localVarResponse = await ExportWorkflowConfigurationAsyncWithHttpInfoAsync(orgId, itemId, token, esriWorkflowModelsRestExportSettings, cancellationToken);
         return localVarResponse.Data;
    }
    }
}
