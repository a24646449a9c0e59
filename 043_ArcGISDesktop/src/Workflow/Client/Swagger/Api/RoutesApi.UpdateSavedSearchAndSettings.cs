using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Workflow.Client.Swagger.Client;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using System.Net.Http;
using System.Threading.Tasks;
using System.Threading;
using System.Net;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    internal partial class RoutesApi : IRoutesApi, IApiAccessor
    {
        /// <summary>
        /// Update Role Access configuration 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="roleName">The qualified name of the Role (&lt;env&gt;.&lt;system&gt;.&lt;user_type&gt;.&lt;role_type&gt;.&lt;custom_role_id&gt;)</param>
        /// <param name="orgId">The Portal Organization Id</param>
        /// <param name="itemId">The Routes Plugin Deployment Item Id</param>        
        /// <param name="token">user authentication token to access secure services (optional)</param>
        /// <param name="esriWorkflowModelsRestRole"> (optional)</param>
        /// <returns>ApiResponse of Success</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success>> UpdateRoleWithHttpInfoAsync(string roleName, string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestRole esriWorkflowModelsRestRole = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'roleName' is set
            if (roleName == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'roleName' when calling RoutesApi->UpdateRole");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->UpdateRole");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->UpdateRole");

            // Role access is updated with POST on this path; {orgId}, {itemId} and {roleName} are
            // filled from localVarPathParams.
            var localVarPath = "/{orgId}/{itemId}/community/roles/{roleName}";

            var localVarPathParams = new Dictionary<string, string>();
            var localVarQueryParams = new List<KeyValuePair<string, string>>();
            // The default headers are copied into a new dictionary, so Accept and Authorization
            // added below change this request only, not Configuration.DefaultHeader.
            var localVarHeaderParams = new Dictionary<string, string>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<string, string>();
            var localVarFileParams = new Dictionary<string, string>();
            object localVarPostBody = null;

            // to determine the Content-Type header
            string[] localVarHttpContentTypes = new string[] {
                        "application/json"
                    };
            // The client picks the Content-Type from this list; only JSON is offered, matching the
            // serialized model body.
            string localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            string[] localVarHttpHeaderAccepts = new string[] {
                        "application/json"
                    };
            string localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            // Dictionary.Add throws if DefaultHeader already holds an "Accept" key, so default
            // headers should not set Accept.
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // Keys must match the placeholder names in localVarPath exactly, or the placeholder is
            // left unfilled.
            if (roleName != null) localVarPathParams.Add("roleName", Configuration.ApiClient.ParameterToString(roleName)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token goes in the query string and is independent of the bearer header, so a
            // request can carry both.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // The parameter's static type is a model class, so GetType never yields byte[] here;
            // any non-null value is serialized to JSON.
            if (esriWorkflowModelsRestRole != null && esriWorkflowModelsRestRole.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestRole); // http body (model) parameter
            }
            else
            {
                // Only reached when the model is null, so the request is sent with no body.
                localVarPostBody = esriWorkflowModelsRestRole; // byte array
            }

            // bearer token authentication required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // The indexer overwrites any Authorization header from the defaults; a null or
                // empty AccessToken sends no bearer header at all.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;

            try
            {
                // The cancellation token is passed through, so cancelling ends the request and is
                // handled by the catch below.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // Here localVarResponse is still null because the call threw before
                    // assignment, so the factory only sees the exception.
                    Exception exception = ExceptionFactory("UpdateRole", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // A bare throw rethrows the caught exception with its original stack trace
                    // when the factory returns no replacement.
                    if(ex!=null) throw;
                }
                else
                    throw;
            }


            // This runs only after the call returned without throwing, so the status code comes
            // from a real response.
            int localVarStatusCode = (int)localVarResponse.StatusCode;

            // The factory is also asked about responses that did not throw, so it decides which
            // status codes count as errors; a null return means the response is accepted.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("UpdateRole", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Status code, headers and body are packed together; a header with several values
            // becomes one comma-joined string, so values "a" and "b" give "a,b".
            return new ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success>(localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x=> x.Key, x=> string.Join(",", x.Value)),
                (ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success) Configuration.ApiClient.Deserialize(localVarResponse, typeof(ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success)));
            
        }

        /// <summary>
        /// Update a saved search 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="searchId">The saved search id</param>
        /// <param name="orgId">The Portal Organization Id</param>
        /// <param name="itemId">The Routes Plugin Deployment Item Id</param>
        /// <param name="token">user authentication token to access secure services (optional)</param>
        /// <param name="esriWorkflowModelsRestSavedSearch"> (optional)</param>
        /// <returns>Success</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success UpdateSavedSearch(string searchId, string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestSavedSearch esriWorkflowModelsRestSavedSearch = null)
        {
            // Only the deserialized body is returned; status code and headers from the full
            // response are dropped.
            ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success> localVarResponse = UpdateSavedSearchWithHttpInfo(searchId, orgId, itemId, token, esriWorkflowModelsRestSavedSearch);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Update a saved search 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="searchId">The saved search id</param>
        /// <param name="orgId">The Portal Organization Id</param>
        /// <param name="itemId">The Routes Plugin Deployment Item Id</param>
        /// <param name="token">user authentication token to access secure services (optional)</param>
        /// <param name="esriWorkflowModelsRestSavedSearch"> (optional)</param>
        /// <returns>ApiResponse of Success</returns>
        public ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success> UpdateSavedSearchWithHttpInfo(string searchId, string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestSavedSearch esriWorkflowModelsRestSavedSearch = null)
        {
            // verify the required parameter 'searchId' is set
            if (searchId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'searchId' when calling RoutesApi->UpdateSavedSearch");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->UpdateSavedSearch");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->UpdateSavedSearch");

            // A saved search is updated with PUT on this path; {searchId} is filled from
            // localVarPathParams.
            var localVarPath = "/{orgId}/{itemId}/searches/{searchId}";

            var localVarPathParams = new Dictionary<string, string>();
            var localVarQueryParams = new List<KeyValuePair<string, string>>();
            // Copying the defaults keeps the added Accept and Authorization headers local to this
            // request.
            var localVarHeaderParams = new Dictionary<string, string>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<string, string>();
            var localVarFileParams = new Dictionary<string, string>();
            object localVarPostBody = null;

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
            // Add throws if DefaultHeader already contains "Accept".
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (searchId != null) localVarPathParams.Add("searchId", Configuration.ApiClient.ParameterToString(searchId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token travels as a query parameter alongside any bearer header.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // A saved-search model is never byte[], so any non-null value is serialized; null
            // leaves the body empty.
            if (esriWorkflowModelsRestSavedSearch != null && esriWorkflowModelsRestSavedSearch.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestSavedSearch); // http body (model) parameter
            }
            else
            {
                // Only reached when the saved search is null, so the PUT carries no body.
                localVarPostBody = esriWorkflowModelsRestSavedSearch; // byte array
            }

            // bearer token authentication required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // Overwrites any default Authorization; skipped when AccessToken is null or empty.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;

            try
            {
                // The synchronous call takes no cancellation token, so it cannot be cancelled once
                // started.
                localVarResponse = Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.PUT, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // localVarResponse is still null here since the call threw before assignment.
                    Exception exception = ExceptionFactory("UpdateSavedSearch", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // Rethrows the original exception with its stack when the factory returns
                    // none.
                    if(ex!=null) throw;
                }
                else
                    throw;
            }

            int localVarStatusCode = (int)localVarResponse.StatusCode;

            if (ExceptionFactory != null)
            {
                // The factory also judges completed responses; null means the status is accepted.
                Exception exception = ExceptionFactory("UpdateSavedSearch", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Multi-valued headers are comma-joined, so "a" and "b" become "a,b".
            return new ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success>(localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x=> x.Key, x=> string.Join(",", x.Value)),
                (ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success) Configuration.ApiClient.Deserialize(localVarResponse, typeof(ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success)));
            
        }

        /// <summary>
        /// Update a saved search 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="searchId">The saved search id</param>
        /// <param name="orgId">The Portal Organization Id</param>
        /// <param name="itemId">The Routes Plugin Deployment Item Id</param>
        /// <param name="token">user authentication token to access secure services (optional)</param>
        /// <param name="esriWorkflowModelsRestSavedSearch"> (optional)</param>
        /// <returns>Task of Success</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success> UpdateSavedSearchAsync(string searchId, string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestSavedSearch esriWorkflowModelsRestSavedSearch = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // The cancellation token is forwarded, so cancelling stops the request inside the
            // full-response call.
            ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success> localVarResponse = await UpdateSavedSearchWithHttpInfoAsync(searchId, orgId, itemId, token, esriWorkflowModelsRestSavedSearch, cancellationToken);
            // Only the body is returned; use UpdateSavedSearchWithHttpInfoAsync to see status and
            // headers.
            return localVarResponse.Data;

        }

        /// <summary>
        /// Update a saved search 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="searchId">The saved search id</param>
        /// <param name="orgId">The Portal Organization Id</param>
        /// <param name="itemId">The Routes Plugin Deployment Item Id</param>
        /// <param name="token">user authentication token to access secure services (optional)</param>
        /// <param name="esriWorkflowModelsRestSavedSearch"> (optional)</param>
        /// <returns>Task of ApiResponse (Success)</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success>> UpdateSavedSearchWithHttpInfoAsync(string searchId, string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestSavedSearch esriWorkflowModelsRestSavedSearch = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'searchId' is set
            if (searchId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'searchId' when calling RoutesApi->UpdateSavedSearch");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->UpdateSavedSearch");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->UpdateSavedSearch");

            var localVarPath = "/{orgId}/{itemId}/searches/{searchId}";

            var localVarPathParams = new Dictionary<string, string>();
            var localVarQueryParams = new List<KeyValuePair<string, string>>();
            // Copying the defaults keeps per-request headers out of Configuration.DefaultHeader.
            var localVarHeaderParams = new Dictionary<string, string>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<string, string>();
            var localVarFileParams = new Dictionary<string, string>();
            object localVarPostBody = null;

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
            // Add throws if DefaultHeader already has an "Accept" entry.
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (searchId != null) localVarPathParams.Add("searchId", Configuration.ApiClient.ParameterToString(searchId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // A non-null saved search is always serialized, since its type cannot be byte[].
            if (esriWorkflowModelsRestSavedSearch != null && esriWorkflowModelsRestSavedSearch.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestSavedSearch); // http body (model) parameter
            }
            else
            {
                // Reached only for a null saved search, so the PUT is sent without a body.
                localVarPostBody = esriWorkflowModelsRestSavedSearch; // byte array
            }

            // bearer token authentication required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // Replaces any default Authorization; skipped when AccessToken is null or empty.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;

            try
            {
                // Same PUT as the synchronous version, but cancellable through cancellationToken.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.PUT, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // localVarResponse is still null at this point, so the factory works from the
                    // exception alone.
                    Exception exception = ExceptionFactory("UpdateSavedSearch", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // Rethrows the original exception, keeping its stack, when the factory
                    // supplies none.
                    if(ex!=null) throw;
                }
                else
                    throw;
            }


            int localVarStatusCode = (int)localVarResponse.StatusCode;

            if (ExceptionFactory != null)
            {
                // The factory may turn a completed response into an exception based on its status;
                // null lets it through.
                Exception exception = ExceptionFactory("UpdateSavedSearch", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Multi-valued headers are joined with commas into one string per key.
            return new ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success>(localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x=> x.Key, x=> string.Join(",", x.Value)),
                (ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success) Configuration.ApiClient.Deserialize(localVarResponse, typeof(ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success)));
            
        }

        /// <summary>
        /// Update Routes Settings 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">The Portal Organization Id</param>
        /// <param name="itemId">The Routes Plugin Deployment Item Id</param>
        /// <param name="token">user authentication token to access secure services (optional)</param>
        /// <param name="esriWorkflowModelsDaDataStoreSettings"> (optional)</param>
        /// <returns>Success</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success UpdateSettings(string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsDaDataStoreSettings esriWorkflowModelsDaDataStoreSettings = null)
        {
            // Returns only the body; status code and headers are discarded.
            ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success> localVarResponse = UpdateSettingsWithHttpInfo(orgId, itemId, token, esriWorkflowModelsDaDataStoreSettings);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Update Routes Settings 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">The Portal Organization Id</param>
        /// <param name="itemId">The Routes Plugin Deployment Item Id</param>
        /// <param name="token">user authentication token to access secure services (optional)</param>
        /// <param name="esriWorkflowModelsDaDataStoreSettings"> (optional)</param>
        /// <returns>ApiResponse of Success</returns>
        public ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success> UpdateSettingsWithHttpInfo(string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsDaDataStoreSettings esriWorkflowModelsDaDataStoreSettings = null)
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->UpdateSettings");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->UpdateSettings");

            // Settings are updated with POST on this path, which has no id beyond {orgId} and
            // {itemId}.
            var localVarPath = "/{orgId}/{itemId}/settings";

            var localVarPathParams = new Dictionary<string, string>();
            var localVarQueryParams = new List<KeyValuePair<string, string>>();
            // The copied dictionary keeps Accept and Authorization from leaking into
            // DefaultHeader.
            var localVarHeaderParams = new Dictionary<string, string>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<string, string>();
            var localVarFileParams = new Dictionary<string, string>();
            object localVarPostBody = null;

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
            // Add throws if DefaultHeader already defines "Accept".
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // A non-null settings model is always serialized, as its type cannot be byte[].
            if (esriWorkflowModelsDaDataStoreSettings != null && esriWorkflowModelsDaDataStoreSettings.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsDaDataStoreSettings); // http body (model) parameter
            }
            else
            {
                // Reached only when settings is null, so the POST goes without a body.
                localVarPostBody = esriWorkflowModelsDaDataStoreSettings; // byte array
            }

            // bearer token authentication required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // Overwrites any default Authorization; no header when AccessToken is null or
                // empty.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;

            try
            {
                // The synchronous call cannot be cancelled once started.
                localVarResponse = Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // localVarResponse is still null, so only the exception reaches the factory.
                    Exception exception = ExceptionFactory("UpdateSettings", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // Rethrows the original exception with its stack when the factory returns
                    // none.
                    if(ex!=null) throw;
                }
                else
                    throw;
            }

            int localVarStatusCode = (int)localVarResponse.StatusCode;

            if (ExceptionFactory != null)
            {
                // The factory can reject a completed response by status; null accepts it.
                Exception exception = ExceptionFactory("UpdateSettings", localVarResponse, null);
                if (exception != null) throw exception;
            }

            return new ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success>(localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x=> x.Key, x=> string.Join(",", x.Value)),
                (ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success) Configuration.ApiClient.Deserialize(localVarResponse, typeof(ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success)));
            
        }

        /// <summary>
        /// Update Routes Settings 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">The Portal Organization Id</param>
        /// <param name="itemId">The Routes Plugin Deployment Item Id</param>
        /// <param name="token">user authentication token to access secure services (optional)</param>
        /// <param name="esriWorkflowModelsDaDataStoreSettings"> (optional)</param>
        /// <returns>Task of Success</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success> UpdateSettingsAsync(string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsDaDataStoreSettings esriWorkflowModelsDaDataStoreSettings = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // Forwards the cancellation token to the full-response call.
            ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success> localVarResponse = await UpdateSettingsWithHttpInfoAsync(orgId, itemId, token, esriWorkflowModelsDaDataStoreSettings, cancellationToken);
            // Only the body is returned; status and headers stay in the ApiResponse.
            return localVarResponse.Data;

        }

        /// <summary>
        /// Update Routes Settings 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">The Portal Organization Id</param>
        /// <param name="itemId">The Routes Plugin Deployment Item Id</param>
        /// <param name="token">user authentication token to access secure services (optional)</param>
        /// <param name="esriWorkflowModelsDaDataStoreSettings"> (optional)</param>
        /// <returns>Task of ApiResponse (Success)</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success>> UpdateSettingsWithHttpInfoAsync(string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsDaDataStoreSettings esriWorkflowModelsDaDataStoreSettings = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->UpdateSettings");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->UpdateSettings");

            var localVarPath = "/{orgId}/{itemId}/settings";

            var localVarPathParams = new Dictionary<string, string>();
            var localVarQueryParams = new List<KeyValuePair<string, string>>();
            // The copy keeps per-request headers out of Configuration.DefaultHeader.
            var localVarHeaderParams = new Dictionary<string, string>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<string, string>();
            var localVarFileParams = new Dictionary<string, string>();
            object localVarPostBody = null;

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
            // Add throws if the defaults already contain "Accept".
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // Any non-null settings model is serialized, since it cannot be byte[].
            if (esriWorkflowModelsDaDataStoreSettings != null && esriWorkflowModelsDaDataStoreSettings.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsDaDataStoreSettings); // http body (model) parameter
            }
            else
            {
                // Only a null settings model reaches here, giving an empty body.
                localVarPostBody = esriWorkflowModelsDaDataStoreSettings; // byte array
            }

            // bearer token authentication required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // Replaces any default Authorization; skipped for a null or empty AccessToken.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;

            try
            {
                // Cancellable through cancellationToken, unlike the synchronous settings call.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // localVarResponse is still null because the await threw before assignment.
                    Exception exception = ExceptionFactory("UpdateSettings", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // Rethrows the original exception with its stack when the factory supplies
                    // none.
                    if(ex!=null) throw;
                }
                else
                    throw;
            }


            int localVarStatusCode = (int)localVarResponse.StatusCode;

            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("UpdateSettings", localVarResponse, null);
                // A non-null factory result turns a completed response into an error.
                if (exception != null) throw exception;
            }

            // Multi-valued headers become one comma-joined string each.
            return new ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success>(localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x=> x.Key, x=> string.Join(",", x.Value)),
                (ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success) Configuration.ApiClient.Deserialize(localVarResponse, typeof(ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success)));
            
        }

        /// <summary>
        /// Update a Routes Template 
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="templateId">The Template Id</param>
        /// <param name="templateType">The Routes Template Type ('webmap', 'route', 'step', 'location' )</param>
        /// <param name="orgId">The Portal Organization Id</param>
        /// <param name="itemId">The Routes Plugin Deployment Item Id</param>
        /// <param name="token">user authentication token to access secure services (optional)</param>
        /// <param name="esriWorkflowModelsRestTemplate"> (optional)</param>
        /// <returns>Success</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success UpdateTemplate(string templateId, string templateType, string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestTemplate esriWorkflowModelsRestTemplate = null)
        {
            // templateType is passed through unchecked; only the full-response method decides what
            // is required.
            ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success> localVarResponse = UpdateTemplateWithHttpInfo(templateId, templateType, orgId, itemId, token, esriWorkflowModelsRestTemplate);
            // Only the body is returned; status code and headers are dropped.
            return localVarResponse.Data;
        }
    }
}
