/*
 * Sends HTTP DELETE requests that remove a whole diagram, one version of a diagram, a job template
 * or a lookup, each addressed under an orgId and itemId in the path. Every route comes in
 * synchronous and asynchronous forms. The plain forms forward to a WithHttpInfo form and keep only
 * the deserialized Success body. Each WithHttpInfo method does the real work in a fixed order: it
 * rejects null ids with a 400 ApiException before any network traffic, then builds path, query and
 * header collections, then sends them through Configuration.ApiClient. Next it lets
 * ExceptionFactory turn either a thrown exception or a finished response into an error, and
 * finally it wraps the status code, the headers and the deserialized body. Shared state is read
 * from Configuration: the default headers, the access token and the ApiClient that performs the
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (Success)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<Success>> DeleteDiagramWithHttpInfoAsync(string diagramId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // verify the required parameter 'diagramId' is set
            if (diagramId == null)
                throw new ApiException(400, "Missing required parameter 'diagramId' when calling RoutesApi->DeleteDiagram");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->DeleteDiagram");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->DeleteDiagram");

            // Route for removing a whole diagram. Each braced name matches a key added to
            // localVarPathParams further down. For example, diagramId "d7" is stored under the key
            // diagramId, which corresponds to {diagramId}.
            var localVarPath = "/{orgId}/{itemId}/diagrams/{diagramId}";
            // Holds one entry per braced placeholder. The entries are filled only after the null
            // checks above have passed, so by then all three ids are present.
            var localVarPathParams = new Dictionary<String, String>();
            // A list rather than a dictionary, so one name can carry several values. It stays
            // empty when no token is given.
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // The copy constructor copies the entries of Configuration.DefaultHeader, so the
            // Accept and Authorization entries added for this request never leak into the shared
            // defaults.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            // The form and file collections stay empty and the body stays null, because this
            // DELETE carries all of its data in the path, the query and the headers.
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
            };
            // The content-type list is empty because no body is sent. Whatever
            // SelectHeaderContentType returns for an empty list is handed to the call unchanged.
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                    "application/json"
                };
            // JSON is the only media type offered, which matches the Success object deserialized
            // from the response at the end.
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            // A null selection means no Accept header is sent. Add, unlike the indexer used for
            // Authorization, throws if DefaultHeader already holds an Accept key.
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // set path parameter diagramId
            if (diagramId != null)
                localVarPathParams.Add("diagramId", Configuration.ApiClient.ParameterToString(diagramId)); // path parameter
            // set path parameter orgId
            if (orgId != null)
                localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            // set path parameter itemId
            if (itemId != null)
                localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The optional token goes into the query string under the name token. When token is
            // null no query entry is added and the request relies on the header token alone.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter




            // A non-empty Configuration.AccessToken becomes a Bearer Authorization header. The
            // indexer overwrites any Authorization entry copied from DefaultHeader rather than
            // throwing. Both this header and the token query value can go out on the same request.
            if(!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // make the HTTP request
            ArcGIS.Desktop.Core.EsriHttpResponseMessage localVarResponse = null;
            // localVarResponse stays null if the call throws, because the assignment never
            // completes. The catch block therefore always passes a null response to
            // ExceptionFactory.
            try {
                // Awaits the asynchronous send and passes the cancellation token through. Any
                // exception raised by the awaited call is handled by the catch below.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.DELETE, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
            } catch (Exception e) {
                // With a factory set, the factory may replace the caught exception. Without one,
                // the original exception is rethrown unchanged.
                if(ExceptionFactory != null)
                {
                    // The operation name lets one shared factory tell routes apart. The response
                    // argument is null here, so the factory can judge only the exception.
                    Exception exception = ExceptionFactory("DeleteDiagram", localVarResponse, e);
                    // A non-null result from the factory takes the place of the caught exception.
                    if(exception != null)
                    {
                        // Throwing a new object starts a new stack trace, so the original details
                        // survive only if the factory keeps e, for example as an inner exception.
                        throw exception;
                    }
                    // e is the exception that was caught, so it is not null. A factory that
                    // returns null therefore still ends in the original exception being rethrown.
                    if(e != null)
                    {
                        // A bare throw rethrows the original exception with its stack trace
                        // intact.
                        throw;
                    }
                }
                else
                {
                    // With no factory configured, transport or cancellation errors reach the
                    // caller as they were raised.
                    throw;
                }
            }
            
            // This line runs only after a completed call. The numeric status code is kept for the
            // ApiResponse built below.
            var localVarStatusCode = (int) localVarResponse.StatusCode;

            // Second factory pass over a completed response, this time with no exception. It lets
            // the factory reject a response, for example by status code, before the body is
            // deserialized.
            if (ExceptionFactory != null)
            {
                // A null exception argument marks this as the response check rather than the
                // failure check in the catch block.
                Exception exception = ExceptionFactory("DeleteDiagram", localVarResponse, null);
                // A null result means the response is accepted and the method goes on to build the
                // result.
                if (exception != null) throw exception;
            }

            // Headers are flattened to one string per name, with several values joined by commas:
            // values "a" and "b" become "a,b". The body is deserialized as Success and cast, so a
            // caller of the plain form sees only this object.
            return new ApiResponse<Success>(localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (Success) Configuration.ApiClient.Deserialize(localVarResponse, typeof(Success)));
            
        }

        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="token"> (optional)</param>
        /// <returns>Success</returns>
        public Success DeleteDiagramByVersion(string diagramId, int diagramVersion, string orgId, string itemId, string token = null)
        {
            // Keeps only Data from the full response, dropping the status code and headers.
            // ApiExceptions from the null checks and any error from the factory pass through
            // unchanged.
            return DeleteDiagramByVersionWithHttpInfo(diagramId, diagramVersion, orgId, itemId, token).Data;
        }

        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="token"> (optional)</param>
        /// <returns>ApiResponse of Success</returns>
        public ApiResponse< Success > DeleteDiagramByVersionWithHttpInfo(string diagramId, int diagramVersion, string orgId, string itemId, string token = null)
        {
            // verify the required parameter 'diagramId' is set
            if (diagramId == null)
                throw new ApiException(400, "Missing required parameter 'diagramId' when calling RoutesApi->DeleteDiagramByVersion");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->DeleteDiagramByVersion");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->DeleteDiagramByVersion");

            // Same route as the whole-diagram delete plus a trailing version segment, so only that
            // version is addressed.
            var localVarPath = "/{orgId}/{itemId}/diagrams/{diagramId}/{diagramVersion}";
            // diagramVersion is an int and is added without a null check, because a value type
            // can't be null. Any number, including 0 or a negative one, goes through
            // ParameterToString into the path.
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // A fresh copy of the default headers, so the Accept and Authorization entries below
            // don't change Configuration.DefaultHeader.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
            // No request body. The version and ids travel in the path only.
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
            };
            // An empty content-type list, as for every delete here, because nothing is posted.
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                    "application/json"
                };
            // The Accept value is picked from the single JSON option, matching the Success
            // deserialization at the end.
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            // Skipped when the selection is null. Add throws if an Accept entry was already copied
            // from the defaults.
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // set path parameter diagramId
            if (diagramId != null)
                localVarPathParams.Add("diagramId", Configuration.ApiClient.ParameterToString(diagramId)); // path parameter
            // set path parameter diagramVersion
            localVarPathParams.Add("diagramVersion", Configuration.ApiClient.ParameterToString(diagramVersion)); // path parameter
            // set path parameter orgId
            if (orgId != null)
                localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            // set path parameter itemId
            if (itemId != null)
                localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token is appended as a query pair only when it is non-null. Otherwise the query
            // list is sent empty.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter




            // The Bearer header is set only for a non-empty access token. An empty or null token
            // leaves any default Authorization entry in place.
            if(!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // make the HTTP request
            ArcGIS.Desktop.Core.EsriHttpResponseMessage localVarResponse = null;
            // localVarResponse is assigned only if CallApi returns normally, so the catch block
            // always sees it as null.
            try {
                // Blocking call with no cancellation token. The calling thread waits until the
                // request completes or throws.
                localVarResponse = Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.DELETE, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            } catch (Exception e) {
                // Failure path: the factory is consulted first, if one is set.
                if(ExceptionFactory != null)
                {
                    // The operation name is the same one used by the asynchronous variant, so the
                    // factory handles both in the same way.
                    Exception exception = ExceptionFactory("DeleteDiagramByVersion", localVarResponse, e);
                    // A non-null replacement from the factory is thrown instead of the caught
                    // exception.
                    if(exception != null)
                    {
                        throw exception;
                    }
                    // e is the caught exception and never null, so this branch rethrows whenever
                    // the factory declines.
                    if(e != null)
                    {
                        throw;
                    }
                }
                else
                {
                    // No factory: the original exception is rethrown with its stack trace.
                    throw;
                }
            }
            
            // The status code is read only on the success path, where localVarResponse was
            // assigned.
            var localVarStatusCode = (int) localVarResponse.StatusCode;

            // The factory inspects the finished response. A null return lets the method
            // deserialize and return it.
            if (ExceptionFactory != null)
            {
                // A null exception signals a completed call rather than a failure.
                Exception exception = ExceptionFactory("DeleteDiagramByVersion", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // The status code, the comma-joined headers and the Success body are wrapped together.
            // For example, a Date header with one value maps to that value alone.
            return new ApiResponse<Success>(localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (Success) Configuration.ApiClient.Deserialize(localVarResponse, typeof(Success)));
        }

        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of Success</returns>
        public async System.Threading.Tasks.Task<Success> DeleteDiagramByVersionAsync(string diagramId, int diagramVersion, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Awaits the WithHttpInfo variant with the same cancellation token, so cancellation
            // and errors behave the same as in the full form.
            ApiResponse<Success> localVarResponse = await DeleteDiagramByVersionWithHttpInfoAsync(diagramId, diagramVersion, orgId, itemId, token, cancellationToken);
            // Returns only the deserialized Success. The status code and headers are discarded.
            return localVarResponse.Data;

        }

        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (Success)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<Success>> DeleteDiagramByVersionWithHttpInfoAsync(string diagramId, int diagramVersion, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // verify the required parameter 'diagramId' is set
            if (diagramId == null)
                throw new ApiException(400, "Missing required parameter 'diagramId' when calling RoutesApi->DeleteDiagramByVersion");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->DeleteDiagramByVersion");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->DeleteDiagramByVersion");

            // Version-specific route. Its placeholders match the four path keys added below,
            // diagramVersion included.
            var localVarPath = "/{orgId}/{itemId}/diagrams/{diagramId}/{diagramVersion}";
            // Filled only after the three string ids pass their null checks. diagramVersion is
            // added regardless of its value.
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // The default headers are copied so that per-request entries stay local to this call.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
            // The DELETE carries no body, so the form, file and body collections stay empty or
            // null.
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
            };
            // An empty content-type list, because no payload is sent.
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                    "application/json"
                };
            // Only application/json is offered for the response.
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            // No Accept header is sent when the selection returns null.
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // set path parameter diagramId
            if (diagramId != null)
                localVarPathParams.Add("diagramId", Configuration.ApiClient.ParameterToString(diagramId)); // path parameter
            // set path parameter diagramVersion
            localVarPathParams.Add("diagramVersion", Configuration.ApiClient.ParameterToString(diagramVersion)); // path parameter
            // set path parameter orgId
            if (orgId != null)
                localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            // set path parameter itemId
            if (itemId != null)
                localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The query token is optional and is sent only when non-null, alongside any Bearer
            // header.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter




            // The indexer replaces any default Authorization value with the configured Bearer
            // token whenever that token is non-empty.
            if(!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // make the HTTP request
            ArcGIS.Desktop.Core.EsriHttpResponseMessage localVarResponse = null;
            // localVarResponse remains null inside the catch, because the awaited call threw
            // before the assignment.
            try {
                // The asynchronous send honours cancellationToken. Errors and cancellation flow
                // into the catch below.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.DELETE, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
            } catch (Exception e) {
                // With a factory set, it decides whether the failure is replaced or rethrown.
                if(ExceptionFactory != null)
                {
                    // The response passed here is null, because the call did not return.
                    Exception exception = ExceptionFactory("DeleteDiagramByVersion", localVarResponse, e);
                    // A non-null result replaces the caught exception.
                    if(exception != null)
                    {
                        throw exception;
                    }
                    // Always true for a caught exception, so a null factory result still leads to
                    // a rethrow.
                    if(e != null)
                    {
                        // Preserves the original stack trace.
                        throw;
                    }
                }
                else
                {
                    // No factory: the original exception propagates.
                    throw;
                }
            }
            
            // Reached only when the awaited call returned a response.
            var localVarStatusCode = (int) localVarResponse.StatusCode;

            // Response-level check: the factory can still turn a returned response into an
            // exception.
            if (ExceptionFactory != null)
            {
                // Called with a null exception to mark the completed-call case.
                Exception exception = ExceptionFactory("DeleteDiagramByVersion", localVarResponse, null);
                // Stops before deserialization if the factory rejects the response.
                if (exception != null) throw exception;
            }

            // Builds the full result: the numeric status, headers with comma-joined values, and
            // the body cast to Success.
            return new ApiResponse<Success>(localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (Success) Configuration.ApiClient.Deserialize(localVarResponse, typeof(Success)));
            
        }

        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="token"> (optional)</param>
        /// <returns>Success</returns>
        public Success DeleteJobTemplate(string jobTemplateId, string orgId, string itemId, string token = null)
        {
            // Thin wrapper that returns only the body. Null-id ApiExceptions and factory errors
            // from the full form reach the caller.
            return DeleteJobTemplateWithHttpInfo(jobTemplateId, orgId, itemId, token).Data;
        }

        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="token"> (optional)</param>
        /// <returns>ApiResponse of Success</returns>
        public ApiResponse< Success > DeleteJobTemplateWithHttpInfo(string jobTemplateId, string orgId, string itemId, string token = null)
        {
            // verify the required parameter 'jobTemplateId' is set
            if (jobTemplateId == null)
                throw new ApiException(400, "Missing required parameter 'jobTemplateId' when calling RoutesApi->DeleteJobTemplate");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->DeleteJobTemplate");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->DeleteJobTemplate");

            // Route for removing one job template under an org and item. jobTemplateId fills the
            // last segment.
            var localVarPath = "/{orgId}/{itemId}/jobTemplates/{jobTemplateId}";
            // Receives the jobTemplateId, orgId and itemId entries, one per placeholder, after the
            // null checks pass.
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // The shared default headers are copied so that per-request additions stay local.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
            // No body is sent; the template is identified by the path alone.
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
            };
            // An empty content-type list, since the DELETE carries no payload.
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                    "application/json"
                };
            // JSON is requested because the response is read as Success.
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            // Add throws on a key already present; the Accept header is omitted when the selection
            // is null.
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // set path parameter jobTemplateId
            if (jobTemplateId != null)
                localVarPathParams.Add("jobTemplateId", Configuration.ApiClient.ParameterToString(jobTemplateId)); // path parameter
            // set path parameter orgId
            if (orgId != null)
                localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            // set path parameter itemId
            if (itemId != null)
                localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The optional token is sent as a query parameter only when non-null.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter




            // A non-empty configured access token yields a Bearer header, overwriting any default
            // entry.
            if(!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // make the HTTP request
            ArcGIS.Desktop.Core.EsriHttpResponseMessage localVarResponse = null;
            // Synchronous call guard. The response is still null if CallApi throws.
            try {
                // Blocks without cancellation support until the server answers or the call throws.
                localVarResponse = Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.DELETE, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            } catch (Exception e) {
                // The factory, when present, may replace the transport exception.
                if(ExceptionFactory != null)
                {
                    // The factory receives the DeleteJobTemplate name, a null response and the
                    // caught exception.
                    Exception exception = ExceptionFactory("DeleteJobTemplate", localVarResponse, e);
                    // A non-null replacement is thrown in place of e.
                    if(exception != null)
                    {
                        throw exception;
                    }
                    // Always true in a catch, so the factory declining means the original is
                    // rethrown.
                    if(e != null)
                    {
                        // A bare throw keeps the stack trace.
                        throw;
                    }
                }
                else
                {
                    // No factory: rethrow as is.
                    throw;
                }
            }
            
            // The numeric status code, available only on this success path.
            var localVarStatusCode = (int) localVarResponse.StatusCode;

            // Post-call check that lets the factory fail a returned response.
            if (ExceptionFactory != null)
            {
                // A null exception distinguishes this from the failure case in the catch.
                Exception exception = ExceptionFactory("DeleteJobTemplate", localVarResponse, null);
                // A rejected response never reaches deserialization.
                if (exception != null) throw exception;
            }

            // Header values for one name are joined with commas, and the body is cast to Success.
            return new ApiResponse<Success>(localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (Success) Configuration.ApiClient.Deserialize(localVarResponse, typeof(Success)));
        }

        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of Success</returns>
        public async System.Threading.Tasks.Task<Success> DeleteJobTemplateAsync(string jobTemplateId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Delegates to the full asynchronous form with the same cancellation token, then keeps
            // only the body.
            ApiResponse<Success> localVarResponse = await DeleteJobTemplateWithHttpInfoAsync(jobTemplateId, orgId, itemId, token, cancellationToken);
            // Status code and headers are dropped here.
            return localVarResponse.Data;

        }

        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of ApiResponse (Success)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<Success>> DeleteJobTemplateWithHttpInfoAsync(string jobTemplateId, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // verify the required parameter 'jobTemplateId' is set
            if (jobTemplateId == null)
                throw new ApiException(400, "Missing required parameter 'jobTemplateId' when calling RoutesApi->DeleteJobTemplate");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling RoutesApi->DeleteJobTemplate");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling RoutesApi->DeleteJobTemplate");

            // The same job-template route as the synchronous variant, so both target the same
            // resource.
            var localVarPath = "/{orgId}/{itemId}/jobTemplates/{jobTemplateId}";
            // Receives the three path keys, one per placeholder, after validation.
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // A copy of the defaults, so changes here stay within this request.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
            // No body accompanies the delete.
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
            };
            // An empty content-type list because nothing is posted.
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                    "application/json"
                };
            // Only JSON is acceptable for the Success body.
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            // The Accept header is added only when a value was selected.
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // set path parameter jobTemplateId
            if (jobTemplateId != null)
                localVarPathParams.Add("jobTemplateId", Configuration.ApiClient.ParameterToString(jobTemplateId)); // path parameter
            // set path parameter orgId
            if (orgId != null)
                localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            // set path parameter itemId
            if (itemId != null)
                localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token query pair is added only when a token was given.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter




            // Bearer authorization is added only when the configured token is non-empty.
            if(!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // make the HTTP request
            ArcGIS.Desktop.Core.EsriHttpResponseMessage localVarResponse = null;
            // localVarResponse is still null if the awaited call fails.
            try {
                // cancellationToken is forwarded, so a cancelled request surfaces in the catch
                // below.
                localVarResponse = await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.DELETE, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType, cancellationToken);
            } catch (Exception e) {
                // The failure is routed through the factory when one is configured.
                if(ExceptionFactory != null)
                {
                    // The response is null here, so the factory works from the exception alone.
                    Exception exception = ExceptionFactory("DeleteJobTemplate", localVarResponse, e);
                    // A non-null result replaces the caught exception.
                    if(exception != null)
                    {
                        throw exception;
                    }
                    // e is never null here, so a declining factory leads to a rethrow.
                    if(e != null)
                    {
                        // Rethrow with the original stack.
                        throw;
                    }
                }
                else
                {
                    // No factory: the original exception propagates.
                    throw;
                }
            }
            
            // Read only after a successful await.
            var localVarStatusCode = (int) localVarResponse.StatusCode;

            // The factory's chance to reject a completed response.
            if (ExceptionFactory != null)
            {
                // The exception argument is null for the completed-call check.
                Exception exception = ExceptionFactory("DeleteJobTemplate", localVarResponse, null);
                // A returned exception stops the method before deserialization.
                if (exception != null) throw exception;
            }

            // Wraps the status, the comma-joined headers and the deserialized Success.
            return new ApiResponse<Success>(localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (Success) Configuration.ApiClient.Deserialize(localVarResponse, typeof(Success)));
            
        }

        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="token"> (optional)</param>
        /// <returns>Success</returns>
        public Success DeleteLookup(string lookupType, string orgId, string itemId, string token = null)
        {
            // Returns only the Success body of the lookup delete. Errors from the full form
            // propagate.
            return DeleteLookupWithHttpInfo(lookupType, orgId, itemId, token).Data;
        }

        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="token"> (optional)</param>
        /// <returns>ApiResponse of Success</returns>
        public ApiResponse< Success > DeleteLookupWithHttpInfo(string lookupType, string orgId, string itemId, string token = null)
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

            // The lookupType value forms the last path segment, so one call removes the lookup of
            // that type.
            var localVarPath = "/{orgId}/{itemId}/lookups/{lookupType}";
            // Gets the lookupType, orgId and itemId keys after the null checks.
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // A per-request copy of the default headers.
            var localVarHeaderParams = new Dictionary<String, String>(Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, FileParameter>();
            // No request body for the lookup delete.
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
            };
            // An empty content-type list, since nothing is sent in the body.
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                    "application/json"
                };
            // JSON is the only accepted response format.
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            // No Accept header when the selection is null. Add throws if one was already copied
            // from the defaults.
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            // set path parameter lookupType
            if (lookupType != null)
                localVarPathParams.Add("lookupType", Configuration.ApiClient.ParameterToString(lookupType)); // path parameter
            // set path parameter orgId
            if (orgId != null)
                localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            // set path parameter itemId
            if (itemId != null)
                localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The query token is included only when non-null.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter




            // A non-empty access token overrides any default Authorization header.
            if(!String.IsNullOrEmpty(Configuration.AccessToken))
                localVarHeaderParams["Authorization"] = "Bearer " + Configuration.AccessToken;

            // make the HTTP request
            ArcGIS.Desktop.Core.EsriHttpResponseMessage localVarResponse = null;
            // The response stays null in the catch because CallApi threw before returning.
            try {
                // Synchronous, with no cancellation: the thread blocks for the whole request.
                localVarResponse = Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.DELETE, localVarQueryParams, localVarPostBody, localVarHeaderParams, localVarFormParams, localVarFileParams,
                    localVarPathParams, localVarHttpContentType);
            } catch (Exception e) {
                // Lets a configured factory replace the transport error.
                if(ExceptionFactory != null)
                {
                    // The factory sees the DeleteLookup name, a null response and the caught
                    // exception.
                    Exception exception = ExceptionFactory("DeleteLookup", localVarResponse, e);
                    // A non-null factory result is thrown instead of e.
                    if(exception != null)
                    {
                        throw exception;
                    }
                    // Always true for a caught exception, so a null factory result rethrows the
                    // original.
                    if(e != null)
                    {
                        // Keeps the original stack trace.
                        throw;
                    }
                }
                else
                {
                    // No factory configured: rethrow.
                    throw;
                }
            }
            
            // Numeric status of the completed call.
            var localVarStatusCode = (int) localVarResponse.StatusCode;

            // Response check: the factory may still raise an error for this response.
            if (ExceptionFactory != null)
            {
                // Passes a null exception because the call itself succeeded.
                Exception exception = ExceptionFactory("DeleteLookup", localVarResponse, null);
                // A rejected response is thrown before any deserialization.
                if (exception != null) throw exception;
            }

            // Returns the status, the headers with comma-joined values and the Success body.
            return new ApiResponse<Success>(localVarStatusCode,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => string.Join(",", x.Value)),
                (Success) Configuration.ApiClient.Deserialize(localVarResponse, typeof(Success)));
        }

        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="token"> (optional)</param>
        /// <param name="cancellationToken">Cancellation Token to cancel the request.</param>
        /// <returns>Task of Success</returns>
        public async System.Threading.Tasks.Task<Success> DeleteLookupAsync(string lookupType, string orgId, string itemId, string token = null, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            // Awaits DeleteLookupWithHttpInfoAsync with the caller's cancellation token; its
            // exceptions propagate unchanged through the await.
            ApiResponse<Success> localVarResponse = await DeleteLookupWithHttpInfoAsync(lookupType, orgId, itemId, token, cancellationToken);
            // Only the deserialized Success is returned. The status code and headers are
            // discarded.
            return localVarResponse.Data;

        }

    }
}
