using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    internal partial class RoutesApi : IRoutesApi, Client.IApiAccessor
    {
        /// <summary>
        /// Reset/delete an Item setting value  Reset back to its default value the setting with name &#x60;settingName&#x60;.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">The Organization ID</param>
        /// <param name="itemId">The Item ID</param>
        /// <param name="settingName">The setting name</param>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (Success)</returns>
        public async System.Threading.Tasks.Task<Client.ApiResponse<Model.Success>> DeleteSettingWithHttpInfoAsync(string orgId, string itemId, string settingName, string token = null, System.Threading.CancellationToken cancellationToken = default)
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->DeleteSetting");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->DeleteSetting");
            // verify the required parameter 'settingName' is set
            if (settingName == null)
                throw new Client.ApiException(400, "Missing required parameter 'settingName' when calling RoutesApi->DeleteSetting");

            // Each {name} placeholder is filled from the path parameter with the same key added
            // below, so a renamed key leaves its placeholder unfilled.
            var localVarPath = "/{orgId}/{itemId}/settings/{settingName}";
            var localVarPathParams = new Dictionary<string, string>();
            var localVarQueryParams = new List<System.Collections.Generic.KeyValuePair<string, string>>();
            // The default headers are copied so that the Accept and Authorization entries added
            // per call never change the shared defaults. Because Accept is added with
            // Dictionary.Add, a default header already named "Accept" with the same casing makes
            // that Add throw.
            var localVarHeaderParams = new Dictionary<string, string>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<string, string>();
            var localVarFileParams = new Dictionary<string, string>();
            object localVarPostBody = null;

            // to determine the Content-Type header
            string[] localVarHttpContentTypes = new string[] { };
            // The content-type list is empty because this DELETE sends no body.
            string localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            string[] localVarHttpHeaderAccepts = new string[] {
                "application/json"
            };
            // The server is asked for JSON because the response is deserialized into Model.Success
            // below. When the selection returns null, no Accept header is sent.
            string localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // Values are converted with ParameterToString before they are placed into the path
            // template.
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (settingName != null) localVarPathParams.Add("settingName", Configuration.ApiClient.ParameterToString(settingName)); // path parameter
            // The optional token goes in the query string as "token". It is independent of the
            // bearer header below, so a request can carry both, one, or neither.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (OAuth) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // The indexer replaces any Authorization value taken from the default headers. A
                // null or empty access token leaves the default headers as they are.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            ArcGIS.Desktop.Core.EsriHttpResponseMessage localVarResponse = null;
            try
            { 
                // The cancellation token is passed to the HTTP call only. Cancelling after the
                // response has arrived does not stop deserialization.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    Core.EsriHttpMethod.DELETE, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                // localVarResponse is still null here because the call threw before the
                // assignment, so the factory receives a null response together with the exception.
                if (ExceptionFactory != null)
                {
                    var exception = ExceptionFactory("DeleteSetting", localVarResponse, ex);
                    if (exception != null) throw exception;
                }

                // Rethrowing with a bare throw keeps the original stack trace whenever there is no
                // factory or the factory returns null.
                throw;
            }

            System.Net.HttpStatusCode localStatusCode= localVarResponse.StatusCode;

            // The factory runs on every completed response, successful or not, and it alone
            // decides whether the status is an error. If there is no factory, or it returns null,
            // the body is deserialized whatever the status code.
            if (ExceptionFactory != null)
            {
                var exception = ExceptionFactory("DeleteSetting", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Multi-valued headers are joined with commas; for example, Vary values
            // ["Accept","Origin"] become "Accept,Origin". The status is stored as an int, for
            // example 200.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<Model.Success>(
                (int)localVarResponse.StatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (Model.Success)Configuration.ApiClient.Deserialize(localVarResponse, typeof(Model.Success)));
        }
		
        /// <summary>
        /// Delete an Item template instance using its name.  Deletes the Item template instance with name &#x60;templateId&#x60; from the Item with id &#x60;itemId&#x60;
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="templateId">The Template ID</param>
        /// <param name="templateType">The Template Type</param>
        /// <param name="orgId">The Organization ID</param>
        /// <param name="itemId">The Item ID</param>
        /// <param name="token"> (optional)</param>
        /// <returns>Success</returns>
        public Model.Success DeleteTemplate (string templateId, string templateType, string orgId, string itemId, string token = null)
        {
             // The blocking wrapper returns only the body and drops the status code and headers.
             // Errors raised by the WithHttpInfo call propagate unchanged.
             ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<Model.Success> localVarResponse = DeleteTemplateWithHttpInfo(templateId, templateType, orgId, itemId, token);
             return localVarResponse.Data;
        }

        /// <summary>
        /// Delete an Item template instance using its name.  Deletes the Item template instance with name &#x60;templateId&#x60; from the Item with id &#x60;itemId&#x60;
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="templateId">The Template ID</param>
        /// <param name="templateType">The Template Type</param>
        /// <param name="orgId">The Organization ID</param>
        /// <param name="itemId">The Item ID</param>
        /// <param name="token"> (optional)</param>
        /// <returns>ApiResponse of Success</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<Model.Success> DeleteTemplateWithHttpInfo (string templateId, string templateType, string orgId, string itemId, string token = null)
        {
            // verify the required parameter 'templateId' is set
            if (templateId == null)
                throw new Client.ApiException(400, "Missing required parameter 'templateId' when calling RoutesApi->DeleteTemplate");
            // verify the required parameter 'templateType' is set
            if (templateType == null)
                throw new Client.ApiException(400, "Missing required parameter 'templateType' when calling RoutesApi->DeleteTemplate");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->DeleteTemplate");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->DeleteTemplate");

            // The template type and template id are separate path segments. Both are required, and
            // the null checks above reject a missing one before any request is built.
            var localVarPath = "/{orgId}/{itemId}/templates/{templateType}/{templateId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<System.Collections.Generic.KeyValuePair<String, String>>();
            // The defaults are copied per call, as in the asynchronous variant, so headers added
            // here do not leak into later requests.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
            };
            // No content type is offered because this DELETE carries no body.
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                "application/json"
            };
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (templateId != null) localVarPathParams.Add("templateId", Configuration.ApiClient.ParameterToString(templateId)); // path parameter
            if (templateType != null) localVarPathParams.Add("templateType", Configuration.ApiClient.ParameterToString(templateType)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token is sent as a query parameter, separate from the bearer Authorization
            // header.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

			// authentication (OAuth) required
			// oauth required
			if (!String.IsNullOrEmpty(Configuration.AccessToken))
			{
				// This overwrites any default Authorization header. An empty access token adds
				// nothing.
				localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
			}

            // make the HTTP request
            ArcGIS.Desktop.Core.EsriHttpResponseMessage localVarResponse = null;
            try
            { 
                // This synchronous call blocks the calling thread until the response arrives and
                // takes no cancellation token.
                localVarResponse = Configuration.ApiClient.CallApi(localVarPath,
                    Core.EsriHttpMethod.DELETE, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                // The response is null at this point because CallApi threw, so the factory sees
                // only the exception.
                if (ExceptionFactory != null)
                {
                    var exception = ExceptionFactory("DeleteTemplate", localVarResponse, ex);
                    if (exception != null) throw exception;
                }

                // The original exception propagates when no factory is set or the factory declines
                // to wrap it.
                throw;
            }

            System.Net.HttpStatusCode localStatusCode= localVarResponse.StatusCode;

            // The factory is consulted for every completed response, including successes. Without
            // it, error statuses fall through to deserialization.
            if (ExceptionFactory != null)
            {
                var exception = ExceptionFactory("DeleteTemplate", localVarResponse, null);
                if (exception != null) throw exception;
            }
			
            // Header values are comma-joined per key, and the status is stored as its numeric
            // value.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<Model.Success>(
                (int)localVarResponse.StatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (Model.Success)Configuration.ApiClient.Deserialize(localVarResponse, typeof(Model.Success)));
        }

        /// <summary>
        /// Delete an Item template instance using its name.  Deletes the Item template instance with name &#x60;templateId&#x60; from the Item with id &#x60;itemId&#x60;
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="templateId">The Template ID</param>
        /// <param name="templateType">The Template Type</param>
        /// <param name="orgId">The Organization ID</param>
        /// <param name="itemId">The Item ID</param>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of Success</returns>
        public async System.Threading.Tasks.Task<Model.Success> DeleteTemplateAsync (string templateId, string templateType, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default)
        {
             // The cancellation token is forwarded so that cancelling the caller's token can abort
             // the HTTP call.
             ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<Model.Success> localVarResponse = await DeleteTemplateWithHttpInfoAsync(templateId, templateType, orgId, itemId, token, cancellationToken);
             return localVarResponse.Data;

        }

        /// <summary>
        /// Delete an Item template instance using its name.  Deletes the Item template instance with name &#x60;templateId&#x60; from the Item with id &#x60;itemId&#x60;
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="templateId">The Template ID</param>
        /// <param name="templateType">The Template Type</param>
        /// <param name="orgId">The Organization ID</param>
        /// <param name="itemId">The Item ID</param>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (Success)</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<Model.Success>> DeleteTemplateWithHttpInfoAsync (string templateId, string templateType, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default)
        {
            // verify the required parameter 'templateId' is set
            if (templateId == null)
                throw new Client.ApiException(400, "Missing required parameter 'templateId' when calling RoutesApi->DeleteTemplate");
            // verify the required parameter 'templateType' is set
            if (templateType == null)
                throw new Client.ApiException(400, "Missing required parameter 'templateType' when calling RoutesApi->DeleteTemplate");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->DeleteTemplate");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->DeleteTemplate");

            // Placeholders must match the path parameter keys added below exactly.
            var localVarPath = "/{orgId}/{itemId}/templates/{templateType}/{templateId}";
            var localVarPathParams = new Dictionary<string, string>();
            var localVarQueryParams = new List<System.Collections.Generic.KeyValuePair<string, string>>();
            // The defaults are copied so that per-call headers never alter the shared
            // configuration.
            var localVarHeaderParams = new Dictionary<string, string>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<string, string>();
            var localVarFileParams = new Dictionary<string, string>();
            object localVarPostBody = null;

            // to determine the Content-Type header
            string[] localVarHttpContentTypes = new string[] { };
            // The empty content-type list matches the absent request body.
            string localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            string[] localVarHttpHeaderAccepts = new string[] {
                "application/json"
            };
            string localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (templateId != null) localVarPathParams.Add("templateId", Configuration.ApiClient.ParameterToString(templateId)); // path parameter
            if (templateType != null) localVarPathParams.Add("templateType", Configuration.ApiClient.ParameterToString(templateType)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token is sent as the query parameter "token", independent of the bearer header.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

			// authentication (OAuth) required
			// oauth required
			if (!String.IsNullOrEmpty(Configuration.AccessToken))
			{
				// This replaces any default Authorization value. A null or empty access token adds
				// no header.
				localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
			}

            // make the HTTP request
            ArcGIS.Desktop.Core.EsriHttpResponseMessage localVarResponse = null;
            try
            { 
                // The cancellation token is handed to the HTTP call, so cancellation surfaces
                // through the catch below.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    Core.EsriHttpMethod.DELETE, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                // Because the awaited call threw, the response is null here and the factory
                // receives only the exception.
                if (ExceptionFactory != null)
                {
                    var exception = ExceptionFactory("DeleteTemplate", localVarResponse, ex);
                    if (exception != null) throw exception;
                }

                // A bare throw preserves the stack trace, including that of a cancellation
                // exception.
                throw;
            }

            System.Net.HttpStatusCode localStatusCode= localVarResponse.StatusCode;

            // Every completed response passes through the factory. Returning null accepts it,
            // whatever the status.
            if (ExceptionFactory != null)
            {
                var exception = ExceptionFactory("DeleteTemplate", localVarResponse, null);
                if (exception != null) throw exception;
            }
			
            // Headers are flattened to one comma-joined string per key, for example ["a","b"]
            // becomes "a,b".
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<Model.Success>(
                (int)localVarResponse.StatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (Model.Success)Configuration.ApiClient.Deserialize(localVarResponse, typeof(Model.Success)));
        }


        /// <summary>
        /// Deletes the working copy of the Workflow Manager Item.  Deletes the working copy of the Workflow Manager Item with id &#x60;itemId&#x60;.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">The Organization ID</param>
        /// <param name="itemId">The Item ID</param>
        /// <param name="token"> (optional)</param>
        /// <returns>Success</returns>
        public Model.Success DeleteWorkflowItem (string orgId, string itemId, string token = null)
        {
             // This returns only the deserialized body. Status and headers are available through
             // DeleteWorkflowItemWithHttpInfo.
             ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<Model.Success> localVarResponse = DeleteWorkflowItemWithHttpInfo(orgId, itemId, token);
             return localVarResponse.Data;
        }

        /// <summary>
        /// Deletes the working copy of the Workflow Manager Item.  Deletes the working copy of the Workflow Manager Item with id &#x60;itemId&#x60;.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">The Organization ID</param>
        /// <param name="itemId">The Item ID</param>
        /// <param name="token"> (optional)</param>
        /// <returns>ApiResponse of Success</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<Model.Success> DeleteWorkflowItemWithHttpInfo (string orgId, string itemId, string token = null)
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->DeleteWorkflowItem");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->DeleteWorkflowItem");

            // This route sits under the admin segment, unlike the item routes above that take
            // /{orgId}/{itemId}.
            var localVarPath = "/{orgId}/admin/{itemId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<System.Collections.Generic.KeyValuePair<String, String>>();
            // The shared default headers are copied so that this call's additions stay local.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
            };
            // No body is sent with this DELETE, so no content type is offered.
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
            // The query token is optional and is sent alongside any bearer header.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

			// authentication (OAuth) required
			// oauth required
			if (!String.IsNullOrEmpty(Configuration.AccessToken))
			{
				// This overwrites an Authorization entry copied from the default headers.
				localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
			}

            // make the HTTP request
            ArcGIS.Desktop.Core.EsriHttpResponseMessage localVarResponse = null;
            try
            { 
                // The thread blocks for the whole round trip, and the request cannot be cancelled.
                localVarResponse = Configuration.ApiClient.CallApi(localVarPath,
                    Core.EsriHttpMethod.DELETE, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                // The factory receives a null response because CallApi threw before assignment.
                if (ExceptionFactory != null)
                {
                    var exception = ExceptionFactory("DeleteWorkflowItem", localVarResponse, ex);
                    if (exception != null) throw exception;
                }

                // The original exception is kept when no replacement is produced.
                throw;
            }

            System.Net.HttpStatusCode localStatusCode= localVarResponse.StatusCode;

            // Non-success statuses are only turned into exceptions if the factory does so.
            if (ExceptionFactory != null)
            {
                var exception = ExceptionFactory("DeleteWorkflowItem", localVarResponse, null);
                if (exception != null) throw exception;
            }
			
            // The status code is cast to int, and multi-valued headers are comma-joined.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<Model.Success>(
                (int)localVarResponse.StatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (Model.Success)Configuration.ApiClient.Deserialize(localVarResponse, typeof(Model.Success)));
        }

        /// <summary>
        /// Deletes the working copy of the Workflow Manager Item.  Deletes the working copy of the Workflow Manager Item with id &#x60;itemId&#x60;.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">The Organization ID</param>
        /// <param name="itemId">The Item ID</param>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of Success</returns>
        public async System.Threading.Tasks.Task<Model.Success> DeleteWorkflowItemAsync (string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default)
        {
             // Awaiting here propagates both ApiException and cancellation to the caller.
             ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<Model.Success> localVarResponse = await DeleteWorkflowItemWithHttpInfoAsync(orgId, itemId, token, cancellationToken);
             return localVarResponse.Data;

        }

        /// <summary>
        /// Deletes the working copy of the Workflow Manager Item.  Deletes the working copy of the Workflow Manager Item with id &#x60;itemId&#x60;.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">The Organization ID</param>
        /// <param name="itemId">The Item ID</param>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (Success)</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<Model.Success>> DeleteWorkflowItemWithHttpInfoAsync (string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default)
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->DeleteWorkflowItem");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->DeleteWorkflowItem");

            // The admin route must stay in step with the blocking variant above.
            var localVarPath = "/{orgId}/admin/{itemId}";
            var localVarPathParams = new Dictionary<string, string>();
            var localVarQueryParams = new List<System.Collections.Generic.KeyValuePair<string, string>>();
            // The defaults are copied so that per-call headers do not mutate the shared
            // dictionary.
            var localVarHeaderParams = new Dictionary<string, string>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<string, string>();
            var localVarFileParams = new Dictionary<string, string>();
            object localVarPostBody = null;

            // to determine the Content-Type header
            string[] localVarHttpContentTypes = new string[] { };
            // The empty content-type list reflects the absent request body.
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
            // The token travels as a query parameter, in addition to any bearer header.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (OAuth) required
            // oauth required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // This replaces any default Authorization value. An empty access token adds
                // nothing.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            ArcGIS.Desktop.Core.EsriHttpResponseMessage localVarResponse = null;
            try
            { 
                // The cancellation token reaches the HTTP call, so cancellation ends up in the
                // catch below.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    Core.EsriHttpMethod.DELETE, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                // The response is null here because the awaited call threw.
                if (ExceptionFactory != null)
                {
                    var exception = ExceptionFactory("DeleteWorkflowItem", localVarResponse, ex);
                    if (exception != null) throw exception;
                }

                // A bare throw preserves the original stack trace when the factory returns null.
                throw;
            }

            System.Net.HttpStatusCode localStatusCode= localVarResponse.StatusCode;

            // The factory decides whether a completed response is an error. Without it, the body
            // is deserialized regardless of status.
            if (ExceptionFactory != null)
            {
                var exception = ExceptionFactory("DeleteWorkflowItem", localVarResponse, null);
                if (exception != null) throw exception;
            }
			
            // Header values are comma-joined per key, and the status is stored as an int.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<Model.Success>(
                (int)localVarResponse.StatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (Model.Success)Configuration.ApiClient.Deserialize(localVarResponse, typeof(Model.Success)));
        }

        /// <summary>
        /// Evaluates Arcade Expressions   Evaluates any number of arcade expressions against data supplied from any data source available to the item.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">The organization id.</param>
        /// <param name="itemId">The item id.</param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsArcadeArcadeExpression"> (optional)</param>
        /// <returns>ArcadeExpressionResult</returns>
        public Model.ArcadeExpressionResult EvaluateArcade (string orgId, string itemId, string token = null, Model.EsriWorkflowModelsArcadeArcadeExpression esriWorkflowModelsArcadeArcadeExpression = null)
        {
             // The blocking wrapper returns only the evaluation result and drops status and
             // headers.
             ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<Model.ArcadeExpressionResult> localVarResponse = EvaluateArcadeWithHttpInfo(orgId, itemId, token, esriWorkflowModelsArcadeArcadeExpression);
             return localVarResponse.Data;
        }

        /// <summary>
        /// Evaluates Arcade Expressions   Evaluates any number of arcade expressions against data supplied from any data source available to the item.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">The organization id.</param>
        /// <param name="itemId">The item id.</param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsArcadeArcadeExpression"> (optional)</param>
        /// <returns>ApiResponse of ArcadeExpressionResult</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<Model.ArcadeExpressionResult> EvaluateArcadeWithHttpInfo (string orgId, string itemId, string token = null, Model.EsriWorkflowModelsArcadeArcadeExpression esriWorkflowModelsArcadeArcadeExpression = null)
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->EvaluateArcade");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->EvaluateArcade");

            // This is a POST because the expressions travel in a JSON body rather than in the URL.
            var localVarPath = "/{orgId}/{itemId}/evaluateArcade";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<System.Collections.Generic.KeyValuePair<String, String>>();
            // The defaults are copied so that per-call headers stay local to this request.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
                "application/json"
            };
            // JSON is offered as the content type because the expression model is serialized into
            // the body.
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
            // The token stays in the query string even though this request also has a body.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // A non-null model is serialized to JSON before sending. A null expression leaves the
            // body null, so the request is posted without content.
            if (esriWorkflowModelsArcadeArcadeExpression != null && esriWorkflowModelsArcadeArcadeExpression.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsArcadeArcadeExpression); // http body (model) parameter
            }
            else
            {
                localVarPostBody = esriWorkflowModelsArcadeArcadeExpression; // byte array
            }

			// authentication (OAuth) required
			// oauth required
			if (!String.IsNullOrEmpty(Configuration.AccessToken))
			{
				// This overwrites any Authorization value taken from the default headers. An empty
				// access token adds nothing.
				localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
			}

            // make the HTTP request
            ArcGIS.Desktop.Core.EsriHttpResponseMessage localVarResponse = null;
            try
            { 
                // This blocking call takes no cancellation token.
                localVarResponse = Configuration.ApiClient.CallApi(localVarPath,
                    Core.EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                // The response is null here because CallApi threw before assignment.
                if (ExceptionFactory != null)
                {
                    var exception = ExceptionFactory("EvaluateArcade", localVarResponse, ex);
                    if (exception != null) throw exception;
                }

                // The original exception is rethrown with its stack when the factory produces
                // none.
                throw;
            }

            System.Net.HttpStatusCode localStatusCode= localVarResponse.StatusCode;

            // The factory runs on every completed response. If it returns null, the result is
            // deserialized whatever the status.
            if (ExceptionFactory != null)
            {
                var exception = ExceptionFactory("EvaluateArcade", localVarResponse, null);
                if (exception != null) throw exception;
            }
			
            // The result is deserialized as ArcadeExpressionResult, and header values are
            // comma-joined per key.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<Model.ArcadeExpressionResult>(
                (int)localVarResponse.StatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (Model.ArcadeExpressionResult)Configuration.ApiClient.Deserialize(localVarResponse, typeof(Model.ArcadeExpressionResult)));
        }

        /// <summary>
        /// Evaluates Arcade Expressions   Evaluates any number of arcade expressions against data supplied from any data source available to the item.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">The organization id.</param>
        /// <param name="itemId">The item id.</param>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsArcadeArcadeExpression"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ArcadeExpressionResult</returns>
        public async System.Threading.Tasks.Task<Model.ArcadeExpressionResult> EvaluateArcadeAsync (string orgId, string itemId, string token = null, Model.EsriWorkflowModelsArcadeArcadeExpression esriWorkflowModelsArcadeArcadeExpression = null, System.Threading.CancellationToken cancellationToken = default)
        {
             // The cancellation token is forwarded to the asynchronous variant so the HTTP call
             // can be aborted.
             ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<Model.ArcadeExpressionResult> localVarResponse = await EvaluateArcadeWithHttpInfoAsync(orgId, itemId, token, esriWorkflowModelsArcadeArcadeExpression, cancellationToken);
             return localVarResponse.Data;

        }
	
    }
}
