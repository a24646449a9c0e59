using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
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
    internal partial class RoutesApi : IRoutesApi, ArcGIS.Desktop.Workflow.Client.Swagger.Client.IApiAccessor
    {
        /// <summary>
        /// Update the diagram elements available on this diagram. This might include applying any required updates to automations. Automations require manual updates when the definition version is not the latest.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="diagramId"></param>
        /// <param name="orgId">The short numeric ID of the ArcGIS organization. An error is returned if the organization ID provided in the request differs from the one in the user&#xA;info associated with token provided in the request. (optional)</param>
        /// <param name="itemId"></param>
        /// <param name="token">The secured cookie or returned access_token from completing the OAuth process. If a token is not provided, the service assumes that the organization is completely public. (optional)</param>
        /// <param name="updateDiagramBody"></param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Task of Success</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success>> UpdateDiagramWithHttpInfoAsync(string diagramId, string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.UpdateDiagramBody updateDiagramBody = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'diagramId' is set
            if (diagramId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'diagramId' when calling RoutesApi->UpdateDiagram");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->UpdateDiagram");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->UpdateDiagram");

            // The placeholders are filled from localVarPathParams, so the path needs orgId, itemId
            // and diagramId all present.
            var localVarPath = "/{orgId}/{itemId}/diagrams/{diagramId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>{};
            // The default headers are copied into a new dictionary, so headers added for this
            // request never leak into the shared configuration. Adding Accept later throws if the
            // defaults already hold an "Accept" key.
            var localVarHeaderParams = new Dictionary<String, String>(this.Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
            "application/json"
        };
            // Only JSON is offered, so the request body is always described as JSON.
            String localVarHttpContentType = this.Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
            "application/json"
        };
            // Accept is added only when a value is selected; with null, no Accept header is sent.
            String localVarHttpHeaderAccept = this.Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // The required ids were checked above, so these null guards always pass. The names
            // must match the placeholders in localVarPath exactly, or those placeholders stay
            // unfilled.
            if (diagramId != null) localVarPathParams.Add("diagramId", this.Configuration.ApiClient.ParameterToString(diagramId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", this.Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", this.Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token is sent only when given; the service then treats the organization as
            // public. It goes in the query string in addition to any bearer header set below.
            if (token != null) localVarQueryParams.AddRange(this.Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // A byte array is passed through unchanged as the raw body, and any other non-null
            // model is serialized first. A null model also takes the else branch, so the request
            // is sent with a null body.
            if (updateDiagramBody != null && updateDiagramBody.GetType() != typeof(byte[]))
            {
                localVarPostBody = this.Configuration.ApiClient.Serialize(updateDiagramBody); // http body (model) parameter
            }
            else
            {
                localVarPostBody = updateDiagramBody; // byte array
            }

            // authentication (ApiKeyHeader) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // The indexer is used rather than Add, so a configured token replaces any
                // Authorization value copied from the default headers instead of throwing on a
                // duplicate key. With a null or empty token, whatever the default headers hold is
                // sent.
                localVarHeaderParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // The diagram update is sent as a POST; the cancellation token is passed through
                // so the caller can abort the request.
                localVarResponse = await this.Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);

            }
            catch (Exception ex)
            {
                // If the factory maps the failure to an exception, that one is thrown; otherwise
                // the original exception is rethrown with its stack intact. Without a factory the
                // original exception always propagates.
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("UpdateDiagram", localVarResponse, ex);
                    if (exception != null) throw exception;
                    if (ex != null) {
                        throw;
                    }
                }
                else { throw; }
            }
            // Reached only when the call returned, so localVarResponse is set here. The factory is
            // consulted again with a null exception so it can turn an error status code into an
            // exception; without a factory, any status code is returned to the caller as is.
            HttpStatusCode localVarStatusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("UpdateDiagram", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Multi-valued response headers are joined with commas into one string per name, so a
            // header sent twice as "a" and "b" becomes "a,b". The body is deserialized as Success
            // even when the status is not a success code and no factory is set.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success>(
                (int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success)this.Configuration.ApiClient.Deserialize(localVarResponse, typeof(ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success)));
        }

        /// <summary>
        /// Update a workflow group
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="groupId"></param>
        /// <param name="orgId">The short numeric ID of the ArcGIS organization. An error is returned if the organization ID provided in the request differs from the one in the user&#xA;info associated with token provided in the request. (optional)</param>
        /// <param name="itemId"></param>
        /// <param name="token">The secured cookie or returned access_token from completing the OAuth process. If a token is not provided, the service assumes that the organization is completely public. (optional)</param>
        /// <param name="esriWorkflowModelsRestGroupRoleMembershipChanges"></param>
        /// <returns>Success</returns>
        public Success UpdateGroup(string groupId, string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestGroupRoleMembershipChanges esriWorkflowModelsRestGroupRoleMembershipChanges = null)
        {
            // Blocking form; the status code and headers are discarded and only the deserialized
            // body is returned. Exceptions from the full call pass through unchanged.
            ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success> localVarResponse = UpdateGroupWithHttpInfo(groupId, orgId, itemId, token, esriWorkflowModelsRestGroupRoleMembershipChanges);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Update a workflow group
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="groupId"></param>
        /// <param name="orgId">The short numeric ID of the ArcGIS organization. An error is returned if the organization ID provided in the request differs from the one in the user&#xA;info associated with token provided in the request. (optional)</param>
        /// <param name="itemId"></param>
        /// <param name="token">The secured cookie or returned access_token from completing the OAuth process. If a token is not provided, the service assumes that the organization is completely public. (optional)</param>
        /// <param name="esriWorkflowModelsRestGroupRoleMembershipChanges"></param>
        /// <returns>ApiResponse of Success</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success> UpdateGroupWithHttpInfo(string groupId, string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestGroupRoleMembershipChanges esriWorkflowModelsRestGroupRoleMembershipChanges = null)
        {
            // verify the required parameter 'groupId' is set
            if (groupId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'groupId' when calling RoutesApi->UpdateGroup");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->UpdateGroup");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->UpdateGroup");

            // Group updates go to the community groups route under the same organization and item.
            var localVarPath = "/{orgId}/{itemId}/community/groups/{groupId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>{};
            // A per-request copy of the default headers, for the same reason as in the other
            // methods: changes here must not alter the shared configuration.
            var localVarHeaderParams = new Dictionary<String, String>(this.Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
            "application/json"
        };
            String localVarHttpContentType = this.Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
            "application/json"
        };
            String localVarHttpHeaderAccept = this.Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (groupId != null) localVarPathParams.Add("groupId", this.Configuration.ApiClient.ParameterToString(groupId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", this.Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", this.Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(this.Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // Role membership changes are serialized as JSON; a null value sends no body.
            if (esriWorkflowModelsRestGroupRoleMembershipChanges != null && esriWorkflowModelsRestGroupRoleMembershipChanges.GetType() != typeof(byte[]))
            {
                localVarPostBody = this.Configuration.ApiClient.Serialize(esriWorkflowModelsRestGroupRoleMembershipChanges); // http body (model) parameter
            }
            else
            {
                localVarPostBody = esriWorkflowModelsRestGroupRoleMembershipChanges; // byte array
            }

            // authentication (ApiKeyHeader) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // A configured access token overrides any Authorization default header.
                localVarHeaderParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // Blocking call with no cancellation; group updates use POST.
                localVarResponse = this.Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);

            }
            catch (Exception ex)
            {
                // The factory may replace the failure with its own exception; otherwise the
                // original is rethrown.
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("UpdateGroup", localVarResponse, ex);
                    if (exception != null) throw exception;
                    if (ex != null) { throw; }
                }
                else { throw; }
            }
            // The factory gets a second chance to reject the completed response by its status
            // code.
            HttpStatusCode localVarStatusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("UpdateGroup", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // Header values with several entries are comma-joined before being returned.
            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success>(
                (int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success)this.Configuration.ApiClient.Deserialize(localVarResponse, typeof(ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success)));
        }

        /// <summary>
        /// Update a workflow group
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="groupId"></param>
        /// <param name="orgId">The short numeric ID of the ArcGIS organization. An error is returned if the organization ID provided in the request differs from the one in the user&#xA;info associated with token provided in the request. (optional)</param>
        /// <param name="itemId"></param>
        /// <param name="token">The secured cookie or returned access_token from completing the OAuth process. If a token is not provided, the service assumes that the organization is completely public. (optional)</param>
        /// <param name="esriWorkflowModelsRestGroupRoleMembershipChanges"></param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Task of Success</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success> UpdateGroupAsync(string groupId, string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestGroupRoleMembershipChanges esriWorkflowModelsRestGroupRoleMembershipChanges = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Async wrapper that returns only the body; cancellation is forwarded to the full
            // call.
            ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success> localVarResponse = await UpdateGroupWithHttpInfoAsync(groupId, orgId, itemId, token, esriWorkflowModelsRestGroupRoleMembershipChanges, cancellationToken);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Update a workflow group
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="groupId"></param>
        /// <param name="orgId">The short numeric ID of the ArcGIS organization. An error is returned if the organization ID provided in the request differs from the one in the user&#xA;info associated with token provided in the request. (optional)</param>
        /// <param name="itemId"></param>
        /// <param name="token">The secured cookie or returned access_token from completing the OAuth process. If a token is not provided, the service assumes that the organization is completely public. (optional)</param>
        /// <param name="esriWorkflowModelsRestGroupRoleMembershipChanges"></param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Task of ApiResponse (Success)</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success>> UpdateGroupWithHttpInfoAsync(string groupId, string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestGroupRoleMembershipChanges esriWorkflowModelsRestGroupRoleMembershipChanges = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'groupId' is set
            if (groupId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'groupId' when calling RoutesApi->UpdateGroup");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->UpdateGroup");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->UpdateGroup");

            // Same route as the blocking group update, so both forms hit the same endpoint.
            var localVarPath = "/{orgId}/{itemId}/community/groups/{groupId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>{};
            var localVarHeaderParams = new Dictionary<String, String>(this.Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
            "application/json"
        };
            String localVarHttpContentType = this.Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
            "application/json"
        };
            String localVarHttpHeaderAccept = this.Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (groupId != null) localVarPathParams.Add("groupId", this.Configuration.ApiClient.ParameterToString(groupId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", this.Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", this.Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(this.Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // The body is serialized or passed raw on the same rule as the blocking form.
            if (esriWorkflowModelsRestGroupRoleMembershipChanges != null && esriWorkflowModelsRestGroupRoleMembershipChanges.GetType() != typeof(byte[]))
            {
                localVarPostBody = this.Configuration.ApiClient.Serialize(esriWorkflowModelsRestGroupRoleMembershipChanges); // http body (model) parameter
            }
            else
            {
                localVarPostBody = esriWorkflowModelsRestGroupRoleMembershipChanges; // byte array
            }

            // authentication (ApiKeyHeader) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                localVarHeaderParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // Awaited POST that honours the cancellation token.
                localVarResponse = await this.Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);

            }
            catch (Exception ex)
            {
                // Failure handling matches the blocking form: a factory exception wins, else the
                // original is rethrown.
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("UpdateGroup", localVarResponse, ex);
                    if (exception != null) throw exception;
                    if (ex != null) {
                        throw;
                    }
                }
                else { throw; }
            }
            // The response is checked by the factory even when the call itself did not throw.
            HttpStatusCode localVarStatusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("UpdateGroup", localVarResponse, null);
                if (exception != null) throw exception;
            }

            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success>(
                (int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success)this.Configuration.ApiClient.Deserialize(localVarResponse, typeof(ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success)));
        }

        /// <summary>
        /// Update a workflow job template
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId"></param>
        /// <param name="orgId">The short numeric ID of the ArcGIS organization. An error is returned if the organization ID provided in the request differs from the one in the user&#xA;info associated with token provided in the request. (optional)</param>
        /// <param name="itemId"></param>
        /// <param name="token">The secured cookie or returned access_token from completing the OAuth process. If a token is not provided, the service assumes that the organization is completely public. (optional)</param>
        /// <param name="esriWorkflowModelsRestJobTemplate"></param>
        /// <returns>Success</returns>
        public Success UpdateJobTemplate(string jobTemplateId, string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobTemplate esriWorkflowModelsRestJobTemplate = null)
        {
            // Blocking form for job templates; only the body is returned.
            ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success> localVarResponse = UpdateJobTemplateWithHttpInfo(jobTemplateId, orgId, itemId, token, esriWorkflowModelsRestJobTemplate);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Update a workflow job template
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId"></param>
        /// <param name="orgId">The short numeric ID of the ArcGIS organization. An error is returned if the organization ID provided in the request differs from the one in the user&#xA;info associated with token provided in the request. (optional)</param>
        /// <param name="itemId"></param>
        /// <param name="token">The secured cookie or returned access_token from completing the OAuth process. If a token is not provided, the service assumes that the organization is completely public. (optional)</param>
        /// <param name="esriWorkflowModelsRestJobTemplate"></param>
        /// <returns>ApiResponse of Success</returns>
        public ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success> UpdateJobTemplateWithHttpInfo(string jobTemplateId, string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobTemplate esriWorkflowModelsRestJobTemplate = null)
        {
            // verify the required parameter 'jobTemplateId' is set
            if (jobTemplateId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'jobTemplateId' when calling RoutesApi->UpdateJobTemplate");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->UpdateJobTemplate");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->UpdateJobTemplate");

            // Job template route; the jobTemplateId placeholder must match the key added below.
            var localVarPath = "/{orgId}/{itemId}/jobTemplates/{jobTemplateId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>{};
            var localVarHeaderParams = new Dictionary<String, String>(this.Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
            "application/json"
        };
            String localVarHttpContentType = this.Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
            "application/json"
        };
            String localVarHttpHeaderAccept = this.Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (jobTemplateId != null) localVarPathParams.Add("jobTemplateId", this.Configuration.ApiClient.ParameterToString(jobTemplateId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", this.Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", this.Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(this.Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // The job template model is serialized as JSON unless it is already a byte array.
            if (esriWorkflowModelsRestJobTemplate != null && esriWorkflowModelsRestJobTemplate.GetType() != typeof(byte[]))
            {
                localVarPostBody = this.Configuration.ApiClient.Serialize(esriWorkflowModelsRestJobTemplate); // http body (model) parameter
            }
            else
            {
                localVarPostBody = esriWorkflowModelsRestJobTemplate; // byte array
            }

            // authentication (ApiKeyHeader) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                localVarHeaderParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // Job template updates use PUT, unlike the POST used for groups and diagrams.
                localVarResponse = this.Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.PUT, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);

            }
            catch (Exception ex)
            {
                // Same exception handling as the other endpoints.
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("UpdateJobTemplate", localVarResponse, ex);
                    if (exception != null) throw exception;
                    if (ex != null) { throw; }
                }
                else { throw; }
            }
            // Non-success status codes reach the caller only as data unless the factory turns them
            // into an exception.
            HttpStatusCode localVarStatusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("UpdateJobTemplate", localVarResponse, null);
                if (exception != null) throw exception;
            }

            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success>(
                (int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success)this.Configuration.ApiClient.Deserialize(localVarResponse, typeof(ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success)));
        }

        /// <summary>
        /// Update a workflow job template
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId"></param>
        /// <param name="orgId">The short numeric ID of the ArcGIS organization. An error is returned if the organization ID provided in the request differs from the one in the user&#xA;info associated with token provided in the request. (optional)</param>
        /// <param name="itemId"></param>
        /// <param name="token">The secured cookie or returned access_token from completing the OAuth process. If a token is not provided, the service assumes that the organization is completely public. (optional)</param>
        /// <param name="esriWorkflowModelsRestJobTemplate"></param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Task of Success</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success> UpdateJobTemplateAsync(string jobTemplateId, string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobTemplate esriWorkflowModelsRestJobTemplate = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Async wrapper returning only the body; cancellation is forwarded.
            ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success> localVarResponse = await UpdateJobTemplateWithHttpInfoAsync(jobTemplateId, orgId, itemId, token, esriWorkflowModelsRestJobTemplate, cancellationToken);
            return localVarResponse.Data;
        }

        /// <summary>
        /// Update a workflow job template
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId"></param>
        /// <param name="orgId">The short numeric ID of the ArcGIS organization. An error is returned if the organization ID provided in the request differs from the one in the user&#xA;info associated with token provided in the request. (optional)</param>
        /// <param name="itemId"></param>
        /// <param name="token">The secured cookie or returned access_token from completing the OAuth process. If a token is not provided, the service assumes that the organization is completely public. (optional)</param>
        /// <param name="esriWorkflowModelsRestJobTemplate"></param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Task of ApiResponse (Success)</returns>
        public async System.Threading.Tasks.Task<ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success>> UpdateJobTemplateWithHttpInfoAsync(string jobTemplateId, string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestJobTemplate esriWorkflowModelsRestJobTemplate = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'jobTemplateId' is set
            if (jobTemplateId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'jobTemplateId' when calling RoutesApi->UpdateJobTemplate");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->UpdateJobTemplate");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->UpdateJobTemplate");

            var localVarPath = "/{orgId}/{itemId}/jobTemplates/{jobTemplateId}";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>{};
            var localVarHeaderParams = new Dictionary<String, String>(this.Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
            "application/json"
        };
            String localVarHttpContentType = this.Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
            "application/json"
        };
            String localVarHttpHeaderAccept = this.Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (jobTemplateId != null) localVarPathParams.Add("jobTemplateId", this.Configuration.ApiClient.ParameterToString(jobTemplateId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", this.Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", this.Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            if (token != null) localVarQueryParams.AddRange(this.Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            // Null, byte array or model follow the same body rule as the blocking form.
            if (esriWorkflowModelsRestJobTemplate != null && esriWorkflowModelsRestJobTemplate.GetType() != typeof(byte[]))
            {
                localVarPostBody = this.Configuration.ApiClient.Serialize(esriWorkflowModelsRestJobTemplate); // http body (model) parameter
            }
            else
            {
                localVarPostBody = esriWorkflowModelsRestJobTemplate; // byte array
            }

            // authentication (ApiKeyHeader) required
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                localVarHeaderParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // Awaited PUT with cancellation, matching the blocking job template method.
                localVarResponse = await this.Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.PUT, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);

            }
            catch (Exception ex)
            {
                // A factory exception takes precedence over rethrowing the original.
                if (ExceptionFactory != null)
                {
                    Exception exception = ExceptionFactory("UpdateJobTemplate", localVarResponse, ex);
                    if (exception != null) throw exception;
                    if (ex != null) {
                        throw;
                    }
                }
                else { throw; }
            }
            // The status is read only after a successful call, so the response is not null here.
            HttpStatusCode localVarStatusCode = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                Exception exception = ExceptionFactory("UpdateJobTemplate", localVarResponse, null);
                if (exception != null) throw exception;
            }

            return new ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success>(
                (int)localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success)this.Configuration.ApiClient.Deserialize(localVarResponse, typeof(ArcGIS.Desktop.Workflow.Client.Swagger.Model.Success)));
        }

        /// <summary>
        /// Update job template and automations
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobTemplateId"></param>
        /// <param name="orgId">The short numeric ID of the ArcGIS organization. An error is returned if the organization ID provided in the request differs from the one in the user&#xA;info associated with token provided in the request. (optional)</param>
        /// <param name="itemId"></param>
        /// <param name="token">The secured cookie or returned access_token from completing the OAuth process. If a token is not provided, the service assumes that the organization is completely public. (optional)</param>
        /// <param name="esriWorkflowModelsRestAutomationRequestBody"></param>
        /// <returns>UpdateAutomationsResult</returns>
        public UpdateAutomationsResult UpdateJobTemplateAutomations(string jobTemplateId, string orgId, string itemId, string token = null, ArcGIS.Desktop.Workflow.Client.Swagger.Model.EsriWorkflowModelsRestAutomationRequestBody esriWorkflowModelsRestAutomationRequestBody = null)
        {
            // Returns UpdateAutomationsResult rather than Success; only the body is passed back.
            ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiResponse<ArcGIS.Desktop.Workflow.Client.Swagger.Model.UpdateAutomationsResult> localVarResponse = UpdateJobTemplateAutomationsWithHttpInfo(jobTemplateId, orgId, itemId, token, esriWorkflowModelsRestAutomationRequestBody);
            return localVarResponse.Data;
        }
    }
}
