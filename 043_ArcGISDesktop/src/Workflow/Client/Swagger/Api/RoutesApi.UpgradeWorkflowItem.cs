/*
 * Builds and sends two workflow REST calls: a PUT that replaces a template under an org and item,
 * and a POST that upgrades a workflow item. Each is offered four ways: blocking and async methods
 * that return the full ApiResponse, plus thin wrappers that return only its Data. Every full
 * method runs in the same order. It rejects null required arguments with a 400 ApiException, fills
 * the path, query and header collections, and serializes the optional model into the body. It then
 * adds a bearer header when Configuration.AccessToken is set, calls Configuration.ApiClient, and
 * passes the outcome through ExceptionFactory before deserializing. State shared across calls is
 * the Configuration object, whose DefaultHeader, AccessToken and ApiClient are read each time, and
 * the ExceptionFactory delegate, which is the only place a finished call can be turned into an
 * exception.
 */
using ArcGIS.Desktop.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ArcGIS.Desktop.Workflow.Client.Swagger.Client;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    internal partial class RoutesApi : IRoutesApi, IApiAccessor
    {
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestTemplate"> (optional)</param>
        /// <returns>ApiResponse of Success</returns>
        public ApiResponse< Success > UpdateTemplateWithHttpInfo (string templateId, string templateType, string orgId, string itemId, string token = null, EsriWorkflowModelsRestTemplate esriWorkflowModelsRestTemplate = null)
        {
            // verify the required parameter 'templateId' is set
            if (templateId == null)
                throw new ApiException(400, "Missing required parameter 'templateId' when calling RoutesApi->UpdateTemplate");
            // verify the required parameter 'templateType' is set
            if (templateType == null)
                throw new ApiException(400, "Missing required parameter 'templateType' when calling RoutesApi->UpdateTemplate");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->UpdateTemplate");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->UpdateTemplate");
            
            // The path-parameter keys added below use the same four names as these braces, so when
            // the client fills them, orgId "o1", itemId "i2", templateType "t" and templateId "7"
            // yield "/o1/i2/templates/t/7".
            var localVarPath = "/{orgId}/{itemId}/templates/{templateType}/{templateId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // Copying DefaultHeader into a new dictionary gives this call its own headers, so
            // adding Accept or Authorization below never alters the shared defaults seen by later
            // calls.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            // Form and file collections stay empty for this JSON request but are still passed,
            // because CallApi takes them as positional arguments.
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
                "application/json"
            };
            // The chosen content type is handed to CallApi as its own argument rather than being
            // written into the header dictionary.
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                "application/json"
            };
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            // Accept is added only when the client returns a value. Because this uses Add, a
            // DefaultHeader that already holds an "Accept" key makes this line throw
            // ArgumentException, while the Authorization line below overwrites through the
            // indexer.
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // The guards at the top have already rejected nulls, so these four conditions always
            // hold here and every placeholder gets a value; only the token is truly optional.
            if (templateId != null) localVarPathParams.Add("templateId", Configuration.ApiClient.ParameterToString(templateId)); // path parameter
            if (templateType != null) localVarPathParams.Add("templateType", Configuration.ApiClient.ParameterToString(templateType)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token goes out as a "token" query parameter and is omitted entirely when null;
            // it is separate from the bearer header built from Configuration.AccessToken, so one
            // request can carry both.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            
            // With a model supplied, the body becomes the serialized JSON text. When the model is
            // null, the else branch assigns null, so the PUT is sent without a body.
            if (esriWorkflowModelsRestTemplate != null && esriWorkflowModelsRestTemplate.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestTemplate); // http body (model) parameter
            }
            else
            {
                localVarPostBody = esriWorkflowModelsRestTemplate; // byte array
            }

            // authentication (EsriOAuth2) required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // The indexer replaces any Authorization value copied from DefaultHeader; a null
                // or empty AccessToken leaves whatever DefaultHeader supplied in place.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;

            try
            {
             // CallApi receives the unfilled template together with the path-parameter dictionary,
             // the query list, the headers and the content type chosen above.
             localVarResponse =  Configuration.ApiClient.CallApi(localVarPath,
                EsriHttpMethod.PUT, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                // If CallApi throws, the assignment never completes, so localVarResponse is still
                // null when it is handed to ExceptionFactory here.
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("UpdateTemplate", localVarResponse, ex);
                    // A non-null result from the factory replaces the original error. A null
                    // result falls through to the bare throw, which rethrows the caught exception
                    // with its stack trace kept.
                    if (exception != null) throw exception;
                    throw;
                }
                else
                {
                    // Without a factory every transport error propagates unchanged to the caller.
                    throw;
                }
            }

            // This is reached only when CallApi returned normally; the status code is read here
            // but never compared against any value.
            HttpStatusCode localVarStatusCode = localVarResponse.StatusCode;

            // Success and error statuses both arrive here. The factory gets the response with a
            // null exception and may return one to reject it; with no factory set, an error
            // response is still deserialized and returned.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("UpdateTemplate", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Multi-valued headers are joined with commas, so a header sent twice as "a" and "b"
            // appears once as "a,b". The body is deserialized as Success and cast to it.
            return new ApiResponse<Success>((int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => String.Join(",", x.Value)),
                (Success)Configuration.ApiClient.Deserialize(localVarResponse, typeof(Success)));
            
        }

        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestTemplate"> (optional)</param>
        /// <returns>Task of Success</returns>
        public async System.Threading.Tasks.Task<Success> UpdateTemplateAsync (string templateId, string templateType, string orgId, string itemId, string token = null, EsriWorkflowModelsRestTemplate esriWorkflowModelsRestTemplate = null, System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
        {
             // Awaits the full async call and then drops the status code and headers, returning
             // only the deserialized Success.
             ApiResponse<Success> localVarResponse = await UpdateTemplateWithHttpInfoAsync(templateId, templateType, orgId, itemId, token, esriWorkflowModelsRestTemplate, cancellationToken);
             return localVarResponse.Data;

        }

        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestTemplate"> (optional)</param>
        /// <returns>Task of ApiResponse (Success)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<Success>> UpdateTemplateWithHttpInfoAsync (string templateId, string templateType, string orgId, string itemId, string token = null, EsriWorkflowModelsRestTemplate esriWorkflowModelsRestTemplate = null, System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
        {
            // verify the required parameter 'templateId' is set
            if (templateId == null)
                throw new ApiException(400, "Missing required parameter 'templateId' when calling RoutesApi->UpdateTemplate");
            // verify the required parameter 'templateType' is set
            if (templateType == null)
                throw new ApiException(400, "Missing required parameter 'templateType' when calling RoutesApi->UpdateTemplate");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->UpdateTemplate");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->UpdateTemplate");
            
            // Same route and placeholders as the blocking UpdateTemplateWithHttpInfo; the request
            // is assembled identically and only the send step differs.
            var localVarPath = "/{orgId}/{itemId}/templates/{templateType}/{templateId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // As in the blocking version, the copy keeps this call's Accept and Authorization
            // entries out of the shared DefaultHeader.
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
            // The same Add rule applies: a pre-existing "Accept" key in DefaultHeader makes this
            // throw before any request is sent.
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // All four values have passed the null guards, so each key is always added here.
            if (templateId != null) localVarPathParams.Add("templateId", Configuration.ApiClient.ParameterToString(templateId)); // path parameter
            if (templateType != null) localVarPathParams.Add("templateType", Configuration.ApiClient.ParameterToString(templateType)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token is attached only when non-null and is unrelated to the bearer token below.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            
            // A null model leaves the body null, so the PUT carries no content; otherwise the
            // model is serialized before the await.
            if (esriWorkflowModelsRestTemplate != null && esriWorkflowModelsRestTemplate.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestTemplate); // http body (model) parameter
            }
            else
            {
                localVarPostBody = esriWorkflowModelsRestTemplate; // byte array
            }

            // authentication (EsriOAuth2) required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // The bearer header comes from the shared Configuration at the moment of the call,
                // so a token changed between calls affects only later requests.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;

            try
            {
             // This matches the blocking call except that it awaits CallApiAsync and forwards the
             // caller's cancellation token.
             localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                EsriHttpMethod.PUT, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                // Any exception from the awaited call lands here with localVarResponse still null,
                // because the await never produced a value.
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("UpdateTemplate", localVarResponse, ex);
                    // A factory result, when not null, is thrown in place of the caught exception;
                    // otherwise the original is rethrown.
                    if (exception != null) throw exception;
                    throw;
                }
                else
                {
                    throw;
                }
            }

            // Reached only after CallApiAsync completed; the status is copied into the result but
            // not checked.
            HttpStatusCode localVarStatusCode = localVarResponse.StatusCode;

            if (ExceptionFactory != null)
            {
                // With a null exception argument, the factory alone decides whether a completed
                // response, error status or not, is rejected.
                Exception exception = ExceptionFactory("UpdateTemplate", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Header values are comma-joined and the body is cast to Success, exactly as in the
            // blocking path.
            return new ApiResponse<Success>((int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => String.Join(",", x.Value)),
                (Success)Configuration.ApiClient.Deserialize(localVarResponse, typeof(Success)));
            
        }

        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestCreateWorkflowItemParameters"> (optional)</param>
        /// <returns>EsriWorkflowModelsRestCreateItemResponse</returns>
        public EsriWorkflowModelsRestCreateItemResponse UpgradeWorkflowItem (string orgId, string itemId, string token = null, EsriWorkflowModelsRestCreateWorkflowItemParameters esriWorkflowModelsRestCreateWorkflowItemParameters = null)
        {
             // Blocking wrapper: it returns only Data, so a caller that needs the status code or
             // headers should call UpgradeWorkflowItemWithHttpInfo instead.
             ApiResponse<EsriWorkflowModelsRestCreateItemResponse> localVarResponse = UpgradeWorkflowItemWithHttpInfo(orgId, itemId, token, esriWorkflowModelsRestCreateWorkflowItemParameters);
             return localVarResponse.Data;
        }

        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestCreateWorkflowItemParameters"> (optional)</param>
        /// <returns>ApiResponse of EsriWorkflowModelsRestCreateItemResponse</returns>
        public ApiResponse< EsriWorkflowModelsRestCreateItemResponse > UpgradeWorkflowItemWithHttpInfo (string orgId, string itemId, string token = null, EsriWorkflowModelsRestCreateWorkflowItemParameters esriWorkflowModelsRestCreateWorkflowItemParameters = null)
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->UpgradeWorkflowItem");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->UpgradeWorkflowItem");
            
            // This route has two placeholders, filled from orgId and itemId; for example "o1" and
            // "i2" give "/o1/admin/i2/upgrade". Unlike UpdateTemplate, it is sent as a POST.
            var localVarPath = "/{orgId}/admin/{itemId}/upgrade";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // Each call starts from a fresh copy of DefaultHeader, so headers added below do not
            // build up across calls.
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
            // Add throws ArgumentException if DefaultHeader already contains "Accept".
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // Both values are non-null after the guards, so both placeholders are always supplied;
            // the token is the only optional piece.
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            
            // When the parameters object is supplied, it is serialized as the JSON body; when it
            // is null, the body stays null and the POST is sent empty.
            if (esriWorkflowModelsRestCreateWorkflowItemParameters != null && esriWorkflowModelsRestCreateWorkflowItemParameters.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestCreateWorkflowItemParameters); // http body (model) parameter
            }
            else
            {
                localVarPostBody = esriWorkflowModelsRestCreateWorkflowItemParameters; // byte array
            }

            // authentication (EsriOAuth2) required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                // This overwrites any Authorization entry that came from DefaultHeader and is
                // skipped when AccessToken is null or empty.
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;

            try
            {
             // The verb here is POST, and the same collections, including the empty form and file
             // dictionaries, are passed positionally.
             localVarResponse =  Configuration.ApiClient.CallApi(localVarPath,
                EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                localVarPathParams, localVarHttpContentType);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // The response passed to the factory is null here, because CallApi threw
                    // before returning one.
                    Exception exception = ExceptionFactory("UpgradeWorkflowItem", localVarResponse, ex);
                    // The factory's exception takes precedence; a null result rethrows the
                    // original error.
                    if (exception != null) throw exception;
                    throw;
                }
                else
                {
                    throw;
                }
            }

            HttpStatusCode localVarStatusCode = localVarResponse.StatusCode;

            if (ExceptionFactory != null)
            {
                // Error statuses are not rejected here unless the factory returns an exception;
                // otherwise the body is deserialized regardless of status.
                Exception exception = ExceptionFactory("UpgradeWorkflowItem", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Builds the result from the integer status, the comma-joined headers and the body
            // cast to EsriWorkflowModelsRestCreateItemResponse.
            return new ApiResponse<EsriWorkflowModelsRestCreateItemResponse>((int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => String.Join(",", x.Value)),
                (EsriWorkflowModelsRestCreateItemResponse)Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestCreateItemResponse)));
            
        }

        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestCreateWorkflowItemParameters"> (optional)</param>
        /// <returns>Task of EsriWorkflowModelsRestCreateItemResponse</returns>
        public async System.Threading.Tasks.Task<EsriWorkflowModelsRestCreateItemResponse> UpgradeWorkflowItemAsync (string orgId, string itemId, string token = null, EsriWorkflowModelsRestCreateWorkflowItemParameters esriWorkflowModelsRestCreateWorkflowItemParameters = null, System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
        {
             // Async wrapper that awaits the full call and returns only the deserialized body,
             // discarding status and headers.
             ApiResponse<EsriWorkflowModelsRestCreateItemResponse> localVarResponse = await UpgradeWorkflowItemWithHttpInfoAsync(orgId, itemId, token, esriWorkflowModelsRestCreateWorkflowItemParameters, cancellationToken);
             return localVarResponse.Data;

        }

        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="token"> (optional)</param>
        /// <param name="esriWorkflowModelsRestCreateWorkflowItemParameters"> (optional)</param>
        /// <returns>Task of ApiResponse (EsriWorkflowModelsRestCreateItemResponse)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<EsriWorkflowModelsRestCreateItemResponse>> UpgradeWorkflowItemWithHttpInfoAsync (string orgId, string itemId, string token = null, EsriWorkflowModelsRestCreateWorkflowItemParameters esriWorkflowModelsRestCreateWorkflowItemParameters = null, System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken))
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->UpgradeWorkflowItem");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->UpgradeWorkflowItem");
            
            // Same upgrade route as the blocking version; the request is assembled identically and
            // only the send step is awaited.
            var localVarPath = "/{orgId}/admin/{itemId}/upgrade";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // The per-call copy of DefaultHeader keeps this call's additions private.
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

            // Both keys are always added, since null values were rejected at the top.
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            
            // A null parameters object yields a null body; otherwise it is serialized before the
            // request is awaited.
            if (esriWorkflowModelsRestCreateWorkflowItemParameters != null && esriWorkflowModelsRestCreateWorkflowItemParameters.GetType() != typeof(byte[]))
            {
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestCreateWorkflowItemParameters); // http body (model) parameter
            }
            else
            {
                localVarPostBody = esriWorkflowModelsRestCreateWorkflowItemParameters; // byte array
            }

            // authentication (EsriOAuth2) required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
            {
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;

            try
            {
             // Awaits CallApiAsync with the POST verb and passes the cancellation token through to
             // the client.
             localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception ex)
            {
                if (ExceptionFactory != null)
                {
                    // As in the other paths, the factory sees a null response because the awaited
                    // call threw before assigning one.
                    Exception exception = ExceptionFactory("UpgradeWorkflowItem", localVarResponse, ex);
                    if (exception != null) throw exception;
                    throw;
                }
                else
                {
                    throw;
                }
            }

            HttpStatusCode localVarStatusCode = localVarResponse.StatusCode;

            // The final gate: if the factory returns an exception for this completed response, it
            // is thrown before any deserialization happens.
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("UpgradeWorkflowItem", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Headers are comma-joined and the body is cast to
            // EsriWorkflowModelsRestCreateItemResponse, matching the blocking upgrade result.
            return new ApiResponse<EsriWorkflowModelsRestCreateItemResponse>((int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => String.Join(",", x.Value)),
                (EsriWorkflowModelsRestCreateItemResponse)Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestCreateItemResponse)));
            
        }

    }
}
