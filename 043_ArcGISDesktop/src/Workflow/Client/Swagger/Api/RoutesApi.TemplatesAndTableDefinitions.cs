using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net;
using System.Net.Mime;
using ArcGIS.Desktop.Workflow.Client.Swagger.Client;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using ArcGIS.Desktop.Core;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Api
{
    internal partial class RoutesApi : IRoutesApi, ArcGIS.Desktop.Workflow.Client.Swagger.Client.IApiAccessor
    {
        #region 
        /// <summary>
        /// Returns the descriptions of OpenRoutes tables.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">GUID of the organization that owns the Workflow Manager instance.</param>
        /// <param name="itemId">GUID of the Workflow Manager instance.</param>
        /// <param name="token">A token for communicating with Workflow Manager Service. (optional, default to null)</param>
        /// <returns>TableDefinitionsResult</returns>
        public ApiResponse<TableDefinitionsResult> GetTableDefinitionsWithHttpInfo(string orgId, string itemId, string token = null)
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetTableDefinitions");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetTableDefinitions");

            // The {orgId} and {itemId} placeholders are filled from localVarPathParams. The keys
            // added below must match these names exactly.
            var localVarPath = "/{orgId}/{itemId}/tableDefinitions";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String,String>>();
            // The shared default headers are copied into a new dictionary, so the Accept and
            // Authorization entries added below stay with this request and never leak into
            // Configuration.DefaultHeader.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
            };
            // The list is empty because a GET sends no body. Whatever SelectHeaderContentType
            // picks for an empty list is passed to CallApi unchanged.
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                "application/json"
            };
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            // Accept is added with Dictionary.Add, which throws ArgumentException if DefaultHeader
            // already holds an "Accept" key. Authorization, set through the indexer below,
            // overwrites any default instead.
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // These null checks repeat the guards above, so for path parameters they always pass.
            // Only the optional token can actually be skipped.
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token is sent as a "token" query parameter only when it is non-null. An empty
            // string is still appended. The empty first argument means no collection format is
            // applied to this single value.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // Add authentication token (api_key) if required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // This starts as null so the catch block can hand the factory a null response when the
            // call fails before returning.
            EsriHttpResponseMessage localVarResponse = null;
            try {
            // make the HTTP request
            localVarResponse = (EsriHttpResponseMessage)Configuration.ApiClient.CallApi(localVarPath,
                EsriHttpMethod.GET,localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                localVarPathParams, localVarHttpContentType);
            } catch (Exception ex) {
                if (ExceptionFactory != null)
                {
                    // The factory gets the operation name and the original exception so it can
                    // wrap or replace a transport failure. The response is still null here if
                    // CallApi threw before assigning it.
                    Exception exception = ExceptionFactory("GetTableDefinitions", localVarResponse, ex);
                    if (exception != null) throw exception;
                    // If the factory declines by returning null, the original exception is
                    // rethrown with a bare throw, which keeps its stack trace. The failure is
                    // never swallowed.
                    if (ex != null) throw;
                }
                else
                {
                    // Without a factory, every failure from the HTTP call goes to the caller
                    // unchanged.
                    throw;
                }
            }

            // Once a response exists, the factory is called a second time with a null exception so
            // it can turn the status into an error. Without a factory, a non-success status is not
            // thrown here. It comes back as an ordinary ApiResponse, and the caller must check the
            // status code.
            HttpStatusCode statusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null) {
                Exception exception = ExceptionFactory("GetTableDefinitions", localVarResponse, null);
                if (exception != null) throw exception;
            }
            // A header with several values is flattened into one comma-joined string, so values
            // "a" and "b" become "a,b". The body is deserialized from the same response the
            // factory has already accepted.
            return new ApiResponse<TableDefinitionsResult>(
                (int)statusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (TableDefinitionsResult) Configuration.ApiClient.Deserialize(localVarResponse, typeof(TableDefinitionsResult)));
        }

        /// <summary>
        /// Returns the descriptions of OpenRoutes tables.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">GUID of the organization that owns the Workflow Manager instance.</param>
        /// <param name="itemId">GUID of the Workflow Manager instance.</param>
        /// <param name="token">A token for communicating with Workflow Manager Service. (optional, default to null)</param>
        /// <returns>Task of TableDefinitionsResult</returns>
        public async System.Threading.Tasks.Task<TableDefinitionsResult> GetTableDefinitionsAsync (string orgId, string itemId, string token = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only the decoded body is returned. Status code and headers are dropped, so callers
            // that need them should use the WithHttpInfo variant.
            ApiResponse<TableDefinitionsResult> localVarResponse = await GetTableDefinitionsWithHttpInfoAsync(orgId, itemId, token, cancellationToken);
            // Data may be null if the body deserializes to nothing. No check is made here.
            return localVarResponse.Data;

        }

        /// <summary>
        /// Returns the descriptions of OpenRoutes tables.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="orgId">GUID of the organization that owns the Workflow Manager instance.</param>
        /// <param name="itemId">GUID of the Workflow Manager instance.</param>
        /// <param name="token">A token for communicating with Workflow Manager Service. (optional, default to null)</param>
        /// <returns>Task of ApiResponse (TableDefinitionsResult)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<TableDefinitionsResult>> GetTableDefinitionsWithHttpInfoAsync(string orgId, string itemId, string token = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetTableDefinitions");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetTableDefinitions");

            // This path is the same as in the synchronous variant. Both must change together, or
            // the two calls will hit different endpoints.
            var localVarPath = "/{orgId}/{itemId}/tableDefinitions";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String,String>>();
            // The defaults are copied per call. Concurrent async requests therefore never share or
            // mutate one header dictionary.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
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
            // This has the same duplicate-key rule as the synchronous variant: an "Accept" entry
            // in DefaultHeader makes Add throw before any request is sent.
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token goes in the query string, while AccessToken goes in the Authorization
            // header. The two are independent, and either, both or neither may be sent.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // Add authentication token (api_key) if required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // This stays null if CallApiAsync throws or the cancellation token fires before a
            // response arrives. The factory then sees no response.
            EsriHttpResponseMessage localVarResponse = null;
            try {
            // make the HTTP request
            localVarResponse = (EsriHttpResponseMessage) await Configuration.ApiClient.CallApiAsync(localVarPath, 
                EsriHttpMethod.GET, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                localVarPathParams, localVarHttpContentType, cancellationToken);
            } catch (Exception ex) {
                // A cancellation surfaces here as an exception and follows the same factory path
                // as any other failure.
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("GetTableDefinitions", localVarResponse, ex);
                    if (exception != null) throw exception;
                    if (ex != null) throw;
                }
                else
                {
                    throw;
                }
            }

            // Reaching this line means a response was obtained. Whether its status is an error is
            // decided only by the factory check that follows.
            HttpStatusCode statusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null) {
                Exception exception = ExceptionFactory("GetTableDefinitions", localVarResponse, null);
                if (exception != null) throw exception;
            }
            // This builds the same result as the synchronous variant: the integer status,
            // comma-joined headers and the deserialized TableDefinitionsResult.
            return new ApiResponse<TableDefinitionsResult>((int)statusCode,localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), (TableDefinitionsResult) Configuration.ApiClient.Deserialize(localVarResponse, typeof(TableDefinitionsResult)));
            
        }

        /// <summary>
        /// Returns the Workflow Manager template definition for a specified template.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="templateId">The template ID.</param>
        /// <param name="templateType">The template type.</param>
        /// <param name="orgId">GUID of the organization that owns the Workflow Manager instance.</param>
        /// <param name="itemId">GUID of the Workflow Manager instance.</param>
        /// <param name="token">A token for communicating with Workflow Manager Service. (optional, default to null)</param>
        /// <returns>EsriWorkflowModelsRestTemplate</returns>
        public EsriWorkflowModelsRestTemplate GetTemplate(string templateId, string templateType, string orgId, string itemId, string token = null)
        {
            // This thin wrapper keeps all validation and error handling in GetTemplateWithHttpInfo
            // and returns just the body.
            ApiResponse<EsriWorkflowModelsRestTemplate> localVarResponse = GetTemplateWithHttpInfo(templateId, templateType, orgId, itemId, token);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Returns the Workflow Manager template definition for a specified template.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="templateId">The template ID.</param>
        /// <param name="templateType">The template type.</param>
        /// <param name="orgId">GUID of the organization that owns the Workflow Manager instance.</param>
        /// <param name="itemId">GUID of the Workflow Manager instance.</param>
        /// <param name="token">A token for communicating with Workflow Manager Service. (optional, default to null)</param>
        /// <returns>ApiResponse of EsriWorkflowModelsRestTemplate</returns>
        public ApiResponse< EsriWorkflowModelsRestTemplate > GetTemplateWithHttpInfo(string templateId, string templateType, string orgId, string itemId, string token = null)
        {
            // verify the required parameter 'templateId' is set
            if (templateId == null)
                throw new ApiException(400, "Missing required parameter 'templateId' when calling RoutesApi->GetTemplate");
            // verify the required parameter 'templateType' is set
            if (templateType == null)
                throw new ApiException(400, "Missing required parameter 'templateType' when calling RoutesApi->GetTemplate");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetTemplate");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetTemplate");

            // The template type comes before the template ID in the path. Swapping the argument
            // order at a call site still builds a valid URL but asks for a different resource.
            var localVarPath = "/{orgId}/{itemId}/templates/{templateType}/{templateId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String,String>>();
            // This copies the defaults so the per-request headers set below stay local to this
            // call.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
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
            // If DefaultHeader already contains "Accept", this Add throws before the request is
            // made.
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // Each value is converted with ParameterToString before the placeholder is replaced.
            // The keys must match the braces in localVarPath.
            if (templateId != null) localVarPathParams.Add("templateId", Configuration.ApiClient.ParameterToString(templateId)); // path parameter
            if (templateType != null) localVarPathParams.Add("templateType", Configuration.ApiClient.ParameterToString(templateType)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The query token is optional and is appended only when non-null. This is separate
            // from the bearer header.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // Add authentication token (api_key) if required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // The response is null until CallApi returns. The catch block relies on this to tell
            // the factory that no response was obtained.
            EsriHttpResponseMessage localVarResponse = null;
            try {
            // make the HTTP request
            localVarResponse = (EsriHttpResponseMessage)Configuration.ApiClient.CallApi(localVarPath,
                EsriHttpMethod.GET,localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                localVarPathParams, localVarHttpContentType);
            } catch (Exception ex) {
                // A factory that returns an exception replaces the original one. A factory that
                // returns null lets the original exception be rethrown below.
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("GetTemplate", localVarResponse, ex);
                    if (exception != null) throw exception;
                    if (ex != null) throw;
                }
                else
                {
                    throw;
                }
            }

            // Error statuses reach this point without being thrown. Only the factory turns them
            // into exceptions.
            HttpStatusCode statusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null) {
                Exception exception = ExceptionFactory("GetTemplate", localVarResponse, null);
                if (exception != null) throw exception;
            }
            // Headers with several values are merged with commas, so the result keeps one entry
            // per header name.
            return new ApiResponse<EsriWorkflowModelsRestTemplate>(
                (int)statusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (EsriWorkflowModelsRestTemplate) Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestTemplate)));
        }

        /// <summary>
        /// Returns the Workflow Manager template definition for a specified template.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="templateId">The template ID.</param>
        /// <param name="templateType">The template type.</param>
        /// <param name="orgId">GUID of the organization that owns the Workflow Manager instance.</param>
        /// <param name="itemId">GUID of the Workflow Manager instance.</param>
        /// <param name="token">A token for communicating with Workflow Manager Service. (optional, default to null)</param>
        /// <returns>Task of EsriWorkflowModelsRestTemplate</returns>
        public async System.Threading.Tasks.Task<EsriWorkflowModelsRestTemplate> GetTemplateAsync (string templateId, string templateType, string orgId, string itemId, string token = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // This awaits the full WithHttpInfo call and returns only the body, so status and
            // headers are not visible to the caller.
            ApiResponse<EsriWorkflowModelsRestTemplate> localVarResponse = await GetTemplateWithHttpInfoAsync(templateId, templateType, orgId, itemId, token, cancellationToken);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Returns the Workflow Manager template definition for a specified template.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="templateId">The template ID.</param>
        /// <param name="templateType">The template type.</param>
        /// <param name="orgId">GUID of the organization that owns the Workflow Manager instance.</param>
        /// <param name="itemId">GUID of the Workflow Manager instance.</param>
        /// <param name="token">A token for communicating with Workflow Manager Service. (optional, default to null)</param>
        /// <returns>Task of ApiResponse (EsriWorkflowModelsRestTemplate)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<EsriWorkflowModelsRestTemplate>> GetTemplateWithHttpInfoAsync(string templateId, string templateType, string orgId, string itemId, string token = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'templateId' is set
            if (templateId == null)
                throw new ApiException(400, "Missing required parameter 'templateId' when calling RoutesApi->GetTemplate");
            // verify the required parameter 'templateType' is set
            if (templateType == null)
                throw new ApiException(400, "Missing required parameter 'templateType' when calling RoutesApi->GetTemplate");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetTemplate");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetTemplate");

            // This must stay identical to the synchronous GetTemplate path, with type then ID,
            // both under the org and item segments.
            var localVarPath = "/{orgId}/{itemId}/templates/{templateType}/{templateId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String,String>>();
            // The copy is made per call so that adding Accept and Authorization never changes the
            // configured defaults.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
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
            // Dictionary.Add throws on a duplicate key, so DefaultHeader must not already define
            // Accept.
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (templateId != null) localVarPathParams.Add("templateId", Configuration.ApiClient.ParameterToString(templateId)); // path parameter
            if (templateType != null) localVarPathParams.Add("templateType", Configuration.ApiClient.ParameterToString(templateType)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // An empty token string is still sent. Only null omits the query parameter.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // Add authentication token (api_key) if required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // This stays null when the awaited call throws or is cancelled, and it is passed as
            // such to the factory.
            EsriHttpResponseMessage localVarResponse = null;
            try {
            // make the HTTP request
            localVarResponse = (EsriHttpResponseMessage) await Configuration.ApiClient.CallApiAsync(localVarPath, 
                EsriHttpMethod.GET, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                localVarPathParams, localVarHttpContentType, cancellationToken);
            } catch (Exception ex) {
                // Transport and cancellation failures both go through the factory when one is
                // configured. Otherwise they are rethrown as they are.
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("GetTemplate", localVarResponse, ex);
                    if (exception != null) throw exception;
                    if (ex != null) throw;
                }
                else
                {
                    throw;
                }
            }

            // The status is read before the factory check. A non-success code is returned to the
            // caller unless the factory raises an error.
            HttpStatusCode statusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null) {
                Exception exception = ExceptionFactory("GetTemplate", localVarResponse, null);
                if (exception != null) throw exception;
            }
            // The result combines the integer status, the flattened headers and the body cast to
            // EsriWorkflowModelsRestTemplate.
            return new ApiResponse<EsriWorkflowModelsRestTemplate>((int)statusCode,localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), (EsriWorkflowModelsRestTemplate) Configuration.ApiClient.Deserialize(localVarResponse, typeof(EsriWorkflowModelsRestTemplate)));
            
        }

        /// <summary>
        /// Returns the descriptions of a template for OpenRoutes by template type.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="templateType">The template type.</param>
        /// <param name="orgId">GUID of the organization that owns the Workflow Manager instance.</param>
        /// <param name="itemId">GUID of the Workflow Manager instance.</param>
        /// <param name="token">A token for communicating with Workflow Manager Service. (optional, default to null)</param>
        /// <returns>TemplateDescriptions</returns>
        public TemplateDescriptions GetTemplates(string templateType, string orgId, string itemId, string token = null)
        {
            // This is the list counterpart of GetTemplate. It omits templateId and returns the
            // descriptions for one template type.
            ApiResponse<TemplateDescriptions> localVarResponse = GetTemplatesWithHttpInfo(templateType, orgId, itemId, token);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Returns the descriptions of a template for OpenRoutes by template type.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="templateType">The template type.</param>
        /// <param name="orgId">GUID of the organization that owns the Workflow Manager instance.</param>
        /// <param name="itemId">GUID of the Workflow Manager instance.</param>
        /// <param name="token">A token for communicating with Workflow Manager Service. (optional, default to null)</param>
        /// <returns>ApiResponse of TemplateDescriptions</returns>
        public ApiResponse< TemplateDescriptions > GetTemplatesWithHttpInfo(string templateType, string orgId, string itemId, string token = null)
        {
            // verify the required parameter 'templateType' is set
            if (templateType == null)
                throw new ApiException(400, "Missing required parameter 'templateType' when calling RoutesApi->GetTemplates");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetTemplates");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetTemplates");

            // This path has no {templateId} segment. Adding a templateId path parameter here would
            // leave a key with no placeholder to fill.
            var localVarPath = "/{orgId}/{itemId}/templates/{templateType}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String,String>>();
            // The defaults are copied so the shared DefaultHeader dictionary is never modified by
            // this request.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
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
            // Add throws if Accept is already among the default headers.
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (templateType != null) localVarPathParams.Add("templateType", Configuration.ApiClient.ParameterToString(templateType)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token is added as a query pair only when it is non-null.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // Add authentication token (api_key) if required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // This is null until CallApi succeeds. The catch block passes that null to the
            // factory.
            EsriHttpResponseMessage localVarResponse = null;
            try {
            // make the HTTP request
            localVarResponse = (EsriHttpResponseMessage)Configuration.ApiClient.CallApi(localVarPath,
                EsriHttpMethod.GET,localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                localVarPathParams, localVarHttpContentType);
            } catch (Exception ex) {
                // The factory may replace the exception. A null result means the original
                // exception is rethrown.
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("GetTemplates", localVarResponse, ex);
                    if (exception != null) throw exception;
                    if (ex != null) throw;
                }
                else
                {
                    throw;
                }
            }

            // No status check happens here without a factory, so a non-success response becomes a
            // normal return value.
            HttpStatusCode statusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null) {
                Exception exception = ExceptionFactory("GetTemplates", localVarResponse, null);
                if (exception != null) throw exception;
            }
            // Multi-valued headers are comma-joined, and the body is deserialized as
            // TemplateDescriptions.
            return new ApiResponse<TemplateDescriptions>(
                (int)statusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (TemplateDescriptions) Configuration.ApiClient.Deserialize(localVarResponse, typeof(TemplateDescriptions)));
        }

        /// <summary>
        /// Returns the descriptions of a template for OpenRoutes by template type.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="templateType">The template type.</param>
        /// <param name="orgId">GUID of the organization that owns the Workflow Manager instance.</param>
        /// <param name="itemId">GUID of the Workflow Manager instance.</param>
        /// <param name="token">A token for communicating with Workflow Manager Service. (optional, default to null)</param>
        /// <returns>Task of TemplateDescriptions</returns>
        public async System.Threading.Tasks.Task<TemplateDescriptions> GetTemplatesAsync (string templateType, string orgId, string itemId, string token = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only Data is returned. Use the WithHttpInfo variant to see the status or headers.
            ApiResponse<TemplateDescriptions> localVarResponse = await GetTemplatesWithHttpInfoAsync(templateType, orgId, itemId, token, cancellationToken);
            return localVarResponse.Data;

        }

        /// <summary>
        /// Returns the descriptions of a template for OpenRoutes by template type.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="templateType">The template type.</param>
        /// <param name="orgId">GUID of the organization that owns the Workflow Manager instance.</param>
        /// <param name="itemId">GUID of the Workflow Manager instance.</param>
        /// <param name="token">A token for communicating with Workflow Manager Service. (optional, default to null)</param>
        /// <returns>Task of ApiResponse (TemplateDescriptions)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<TemplateDescriptions>> GetTemplatesWithHttpInfoAsync(string templateType, string orgId, string itemId, string token = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'templateType' is set
            if (templateType == null)
                throw new ApiException(400, "Missing required parameter 'templateType' when calling RoutesApi->GetTemplates");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->GetTemplates");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->GetTemplates");

            // This must match the synchronous GetTemplates path, with the org and item segments
            // followed by the template type.
            var localVarPath = "/{orgId}/{itemId}/templates/{templateType}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String,String>>();
            // This per-call copy keeps concurrent async requests from sharing one header
            // dictionary.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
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
            // A default "Accept" header would make this Add throw.
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (templateType != null) localVarPathParams.Add("templateType", Configuration.ApiClient.ParameterToString(templateType)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // Null omits the token. Any other string, including an empty one, is sent.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter

            // Add authentication token (api_key) if required
            if (!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // This remains null if the call throws or is cancelled before a response arrives.
            EsriHttpResponseMessage localVarResponse = null;
            try {
            // make the HTTP request
            localVarResponse = (EsriHttpResponseMessage) await Configuration.ApiClient.CallApiAsync(localVarPath, 
                EsriHttpMethod.GET, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                localVarPathParams, localVarHttpContentType, cancellationToken);
            } catch (Exception ex) {
                // Failures, including cancellation, go to the factory when it is set and are
                // rethrown otherwise.
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("GetTemplates", localVarResponse, ex);
                    if (exception != null) throw exception;
                    if (ex != null) throw;
                }
                else
                {
                    throw;
                }
            }

            // Error statuses pass through unless the factory below turns them into exceptions.
            HttpStatusCode statusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null) {
                Exception exception = ExceptionFactory("GetTemplates", localVarResponse, null);
                if (exception != null) throw exception;
            }
            // The result combines the integer status, the comma-joined headers and the
            // deserialized TemplateDescriptions.
            return new ApiResponse<TemplateDescriptions>((int)statusCode,localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)), (TemplateDescriptions) Configuration.ApiClient.Deserialize(localVarResponse, typeof(TemplateDescriptions)));
            
        }

        /// <summary>
        /// Returns the upgraded version information of a diagram for OpenRoutes.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="diagramId">The unique diagram ID for a template in Workflow Manager.</param>
        /// <param name="diagramVersion">The diagram version, which for any given diagram ID will begin at version 1.</param>
        /// <param name="orgId">GUID of the organization that owns the Workflow Manager instance.</param>
        /// <param name="itemId">GUID of the Workflow Manager instance.</param>
        /// <param name="token">A token for communicating with Workflow Manager Service. (optional, default to null)</param>
        /// <returns>EsriWorkflowModelsRestDiagramUpgradedDiagramResponse</returns>
        public EsriWorkflowModelsRestDiagramUpgradedDiagramResponse GetUpgradedDiagramVersion(string diagramId, int diagramVersion, string orgId, string itemId, string token = null)
        {
            // diagramVersion is an int, so it is never null-checked. Every value, including zero
            // and negatives, is passed through to the WithHttpInfo call.
            ApiResponse<EsriWorkflowModelsRestDiagramUpgradedDiagramResponse> localVarResponse = GetUpgradedDiagramVersionWithHttpInfo(diagramId, diagramVersion, orgId, itemId, token);
            // Only the body is returned. Status and headers are discarded.
            return localVarResponse.Data;
        }
        #endregion
    }
}
