using System;
using System.Collections.Generic;
using System.Linq;
using Swagger = ArcGIS.Desktop.Workflow.Client.Swagger;
using System.Threading;
using System.Threading.Tasks;

using ArcGIS.Desktop.Workflow.Client.Swagger.Client;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    internal partial class RoutesApi : IRoutesApi
    {

        /// <summary>
        /// Deletes an existing metamodel used for the location lookup and condition evaluation in the data assignments. The metamodels define whether &lt;br/&gt;the data assignment is based on location or on condition evaluation for features &lt;br/&gt;in a particular workforce project. For location lookup metamodels, use &lt;b&gt;locatorUri&lt;/b&gt; as the lookup type. &lt;br/&gt;For condition evaluation metamodels, use &lt;b&gt;condition&lt;/b&gt; as the lookup type.
        /// </summary>
        /// <exception cref="Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="lookupType"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>Task of Success</returns>
        public async System.Threading.Tasks.Task<ApiResponse<Success>> DeleteLookupWithHttpInfoAsync(string lookupType, string orgId, string itemId, string token = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'lookupType' is set
            if (lookupType == null)
                throw new ApiException(400, "Missing required parameter 'lookupType' when calling RoutesApi->DeleteLookup");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->DeleteLookup");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->DeleteLookup");

            // Each key added to the path parameters below matches a placeholder in this template,
            // so renaming either side means renaming both.
            var localVarPath = "/{orgId}/{itemId}/lookups/{lookupType}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // The defaults are copied into a new dictionary, so the Accept and Authorization
            // entries added here stay with this call and never change Configuration.DefaultHeader.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;
            // No content types are listed because a DELETE here carries no body; the post body
            // stays null.
            String[] localVarHttpContentTypes = new String[] { 
            };
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                    "application/json"
                };
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            // Accept is added with Dictionary.Add, which throws ArgumentException if DefaultHeader
            // already holds an "Accept" key. Authorization, below, uses the indexer and overwrites
            // instead.
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // The null checks above have already thrown for missing values, so this guard always
            // passes here. An empty string is not rejected and goes into the path as is.
            if (lookupType != null) localVarPathParams.Add("lookupType", Configuration.ApiClient.ParameterToString(lookupType)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The optional token goes in the query string. It is independent of the bearer header,
            // so a call can carry both.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (GISIdentity) required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // The cancellation token reaches only the HTTP call. Deserializing the response
                // afterwards cannot be cancelled.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.DELETE, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                // If the call throws, localVarResponse is still null, so the factory gets a null
                // response together with the caught exception.
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("DeleteLookup", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // When the factory supplies no replacement, the original exception is rethrown
                    // with its stack trace intact.
                    if (ex != null) throw;
                }
                else
                {
                    throw;
                }
            }
            // This line is reached only when the call returned without throwing.
            System.Net.HttpStatusCode localVarStatusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // This second pass gives the factory no exception, so it decides from the response
                // alone, for example from a non-success status, whether the call failed. If it
                // returns null, the response is returned whatever its status.
                Exception exception = ExceptionFactory("DeleteLookup", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Header values with several entries are joined with commas. For example, a header
            // with values "a" and "b" becomes "a,b".
            return new ApiResponse<Success>((int)localVarStatusCode,
               (localVarResponse.Headers as IEnumerable<KeyValuePair<string, IEnumerable<string>>>).ToDictionary((x => x.Key), (x => string.Join(",", x.Value))),
                (Success)Configuration.ApiClient.Deserialize(localVarResponse, typeof(Success)));

        }


        /// <summary>
        /// Removes an existing admin-defined role.
        /// </summary>
        /// <exception cref="Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="roleName"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>Found</returns>
        public Found DeleteRole(string roleName, string orgId, string itemId, string token = null)
        {
            // This wrapper keeps only the deserialized body. The status code and headers are
            // dropped, so callers that need them must use DeleteRoleWithHttpInfo.
            ApiResponse<Found> localVarResponse = DeleteRoleWithHttpInfo(roleName, orgId, itemId, token);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Removes an existing admin-defined role.
        /// </summary>
        /// <exception cref="Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="roleName"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>ApiResponse of Found</returns>
        public ApiResponse<Found> DeleteRoleWithHttpInfo(string roleName, string orgId, string itemId, string token = null)
        {
            // verify the required parameter 'roleName' is set
            if (roleName == null)
                throw new ApiException(400, "Missing required parameter 'roleName' when calling RoutesApi->DeleteRole");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->DeleteRole");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->DeleteRole");

            // The role name is the last path segment. The org and item ids come first, although
            // roleName is the first argument.
            var localVarPath = "/{orgId}/{itemId}/community/roles/{roleName}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // This is a per-call copy, so the headers added below do not change the shared
            // defaults.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;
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

            // An empty roleName passes the null check and is sent as an empty path segment.
            if (roleName != null) localVarPathParams.Add("roleName", Configuration.ApiClient.ParameterToString(roleName)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (GISIdentity) required
            if (!string.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // This is the blocking variant with no cancellation token. The calling thread
                // waits for the server.
                localVarResponse = Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.DELETE, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // The response is still null here because the call threw before assigning it.
                    Exception exception = ExceptionFactory("DeleteRole", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // If the factory returns null, the original exception is rethrown unchanged.
                    if (ex != null) throw;
                }
                else
                {
                    throw;
                }
            }
            System.Net.HttpStatusCode localVarStatusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // The factory is called again with no exception so it can turn an error status
                // into an exception. A null result means the response is returned as is.
                Exception exception = ExceptionFactory("DeleteRole", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Multi-valued headers are joined with commas into one string per header name.
            return new ApiResponse<Found>((int)localVarStatusCode,
               (localVarResponse.Headers as IEnumerable<KeyValuePair<string, IEnumerable<string>>>).ToDictionary((x => x.Key), (x => string.Join(",", x.Value))),
                (Found)Configuration.ApiClient.Deserialize(localVarResponse, typeof(Found)));

        }

        /// <summary>
        /// Removes an existing admin-defined role.
        /// </summary>
        /// <exception cref="Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="roleName"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>Task of Found</returns>
        public async System.Threading.Tasks.Task<Found> DeleteRoleAsync(string roleName, string orgId, string itemId, string token = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only Data is returned. Use DeleteRoleWithHttpInfoAsync to see the status and
            // headers.
            ApiResponse<Found> localVarResponse = await DeleteRoleWithHttpInfoAsync(roleName, orgId, itemId, token, cancellationToken);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Removes an existing admin-defined role.
        /// </summary>
        /// <exception cref="Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="roleName"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>Task of ApiResponse (Found)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<Found>> DeleteRoleWithHttpInfoAsync(string roleName, string orgId, string itemId, string token = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'roleName' is set
            if (roleName == null)
                throw new ApiException(400, "Missing required parameter 'roleName' when calling RoutesApi->DeleteRole");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->DeleteRole");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->DeleteRole");

            var localVarPath = "/{orgId}/{itemId}/community/roles/{roleName}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // This is a per-call copy of the default headers, so shared state is left unchanged.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;
            String[] localVarHttpContentTypes = new String[] { 
            };
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                    "application/json"
                };
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            // This throws ArgumentException if the default headers already hold "Accept".
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (roleName != null) localVarPathParams.Add("roleName", Configuration.ApiClient.ParameterToString(roleName)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (GISIdentity) required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // The cancellation token is passed only to the HTTP call.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.DELETE, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // The response is null here because the awaited call threw.
                    Exception exception = ExceptionFactory("DeleteRole", localVarResponse, ex);
                    if (exception != null) throw exception;
                    if (ex != null) throw;
                }
                else
                {
                    throw;
                }
            }
            System.Net.HttpStatusCode localVarStatusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // With a null exception, the factory judges the completed response by its status.
                Exception exception = ExceptionFactory("DeleteRole", localVarResponse, null);
                if (exception != null) throw exception;
            }

            return new ApiResponse<Found>((int)localVarStatusCode,
               (localVarResponse.Headers as IEnumerable<KeyValuePair<string, IEnumerable<string>>>).ToDictionary((x => x.Key), (x => string.Join(",", x.Value))),
                (Found)Configuration.ApiClient.Deserialize(localVarResponse, typeof(Found)));

        }

        /// <summary>
        /// Deletes a saved search.
        /// </summary>
        /// <exception cref="Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="searchId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>Success</returns>
        public Success DeleteSavedSearch(string searchId, string orgId, string itemId, string token = null)
        {
            // This wrapper discards status and headers and returns only the body.
            ApiResponse<Success> localVarResponse = DeleteSavedSearchWithHttpInfo(searchId, orgId, itemId, token);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Deletes a saved search.
        /// </summary>
        /// <exception cref="Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="searchId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>ApiResponse of Success</returns>
        public ApiResponse<Success> DeleteSavedSearchWithHttpInfo(string searchId, string orgId, string itemId, string token = null)
        {
            // verify the required parameter 'searchId' is set
            if (searchId == null)
                throw new ApiException(400, "Missing required parameter 'searchId' when calling RoutesApi->DeleteSavedSearch");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->DeleteSavedSearch");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->DeleteSavedSearch");

            // searchId fills the last segment, under the org and item ids.
            var localVarPath = "/{orgId}/{itemId}/searches/{searchId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // This is a per-call copy of the default headers.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;
            String[] localVarHttpContentTypes = new String[] { 
            };
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                    "application/json"
                };
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            // This throws ArgumentException if DefaultHeader already contains "Accept".
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (searchId != null) localVarPathParams.Add("searchId", Configuration.ApiClient.ParameterToString(searchId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (GISIdentity) required
            if (!string.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // This is a blocking call with no cancellation.
                localVarResponse = Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.DELETE, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // The factory gets a null response because the call threw before returning.
                    Exception exception = ExceptionFactory("DeleteSavedSearch", localVarResponse, ex);
                    if (exception != null) throw exception;
                    if (ex != null) throw;
                }
                else
                {
                    throw;
                }
            }
            System.Net.HttpStatusCode localVarStatusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // A null result from the factory means the response is returned whatever its
                // status code.
                Exception exception = ExceptionFactory("DeleteSavedSearch", localVarResponse, null);
                if (exception != null) throw exception;
            }

            return new ApiResponse<Success>((int)localVarStatusCode,
               (localVarResponse.Headers as IEnumerable<KeyValuePair<string, IEnumerable<string>>>).ToDictionary((x => x.Key), (x => string.Join(",", x.Value))),
                (Success)Configuration.ApiClient.Deserialize(localVarResponse, typeof(Success)));

        }

        /// <summary>
        /// Deletes a saved search.
        /// </summary>
        /// <exception cref="Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="searchId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>Task of Success</returns>
        public async System.Threading.Tasks.Task<Success> DeleteSavedSearchAsync(string searchId, string orgId, string itemId, string token = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only the body is returned. The status and headers are lost.
            ApiResponse<Success> localVarResponse = await DeleteSavedSearchWithHttpInfoAsync(searchId, orgId, itemId, token, cancellationToken);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Deletes a saved search.
        /// </summary>
        /// <exception cref="Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="searchId"></param>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>Task of ApiResponse (Success)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<Success>> DeleteSavedSearchWithHttpInfoAsync(string searchId, string orgId, string itemId, string token = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'searchId' is set
            if (searchId == null)
                throw new ApiException(400, "Missing required parameter 'searchId' when calling RoutesApi->DeleteSavedSearch");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->DeleteSavedSearch");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->DeleteSavedSearch");

            var localVarPath = "/{orgId}/{itemId}/searches/{searchId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // This is a per-call copy of the default headers.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;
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

            if (searchId != null) localVarPathParams.Add("searchId", Configuration.ApiClient.ParameterToString(searchId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (GISIdentity) required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // Only the HTTP call observes the cancellation token.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.DELETE, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // The response is null here because the awaited call threw.
                    Exception exception = ExceptionFactory("DeleteSavedSearch", localVarResponse, ex);
                    if (exception != null) throw exception;
                    if (ex != null) throw;
                }
                else
                {
                    throw;
                }
            }
            System.Net.HttpStatusCode localVarStatusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // The factory checks the finished response. If it returns null, the response is
                // passed through.
                Exception exception = ExceptionFactory("DeleteSavedSearch", localVarResponse, null);
                if (exception != null) throw exception;
            }

            return new ApiResponse<Success>((int)localVarStatusCode,
               (localVarResponse.Headers as IEnumerable<KeyValuePair<string, IEnumerable<string>>>).ToDictionary((x => x.Key), (x => string.Join(",", x.Value))),
                (Success)Configuration.ApiClient.Deserialize(localVarResponse, typeof(Success)));

        }

        /// <summary>
        /// Deletes a custom setting in the workforce project. All settings must be deleted to delete the workforce project.
        /// </summary>
        /// <exception cref="Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="settingName"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>Success</returns>
        public Success DeleteSetting(string orgId, string itemId, string settingName, string token = null)
        {
            // The argument order differs from the other delete calls: orgId and itemId come before
            // settingName.
            ApiResponse<Success> localVarResponse = DeleteSettingWithHttpInfo(orgId, itemId, settingName, token);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Deletes a custom setting in the workforce project. All settings must be deleted to delete the workforce project.
        /// </summary>
        /// <exception cref="Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="settingName"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>ApiResponse of Success</returns>
        public ApiResponse<Success> DeleteSettingWithHttpInfo(string orgId, string itemId, string settingName, string token = null)
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->DeleteSetting");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->DeleteSetting");
            // verify the required parameter 'settingName' is set
            if (settingName == null)
                throw new ApiException(400, "Missing required parameter 'settingName' when calling RoutesApi->DeleteSetting");

            // settingName is the last segment. Its argument, however, comes third in the
            // signature.
            var localVarPath = "/{orgId}/{itemId}/settings/{settingName}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // This is a per-call copy of the default headers.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;
            String[] localVarHttpContentTypes = new String[] { 
            };
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                    "application/json"
                };
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            // This throws ArgumentException if DefaultHeader already contains "Accept".
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (settingName != null) localVarPathParams.Add("settingName", Configuration.ApiClient.ParameterToString(settingName)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // authentication (GISIdentity) required
            if (!string.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // This is a blocking call with no cancellation token.
                localVarResponse = Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.DELETE, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // The response is null here because the call threw.
                    Exception exception = ExceptionFactory("DeleteSetting", localVarResponse, ex);
                    if (exception != null) throw exception;
                    if (ex != null) throw;
                }
                else
                {
                    throw;
                }
            }
            System.Net.HttpStatusCode localVarStatusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                // The factory inspects the completed response. If it returns null, the response is
                // returned as is.
                Exception exception = ExceptionFactory("DeleteSetting", localVarResponse, null);
                if (exception != null) throw exception;
            }

            return new ApiResponse<Success>((int)localVarStatusCode,
               (localVarResponse.Headers as IEnumerable<KeyValuePair<string, IEnumerable<string>>>).ToDictionary((x => x.Key), (x => string.Join(",", x.Value))),
                (Success)Configuration.ApiClient.Deserialize(localVarResponse, typeof(Success)));

        }

        /// <summary>
        /// Deletes a custom setting in the workforce project. All settings must be deleted to delete the workforce project.
        /// </summary>
        /// <exception cref="Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId"></param>
        /// <param name="itemId"></param>
        /// <param name="settingName"></param>
        /// <param name="token"> (optional)</param>
        /// <returns>Task of Success</returns>
        public async System.Threading.Tasks.Task<Success> DeleteSettingAsync(string orgId, string itemId, string settingName, string token = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only Data is returned. Status and headers are available only from
            // DeleteSettingWithHttpInfoAsync.
            ApiResponse<Success> localVarResponse = await DeleteSettingWithHttpInfoAsync(orgId, itemId, settingName, token, cancellationToken);
            return localVarResponse.Data;

        }
    }
}
