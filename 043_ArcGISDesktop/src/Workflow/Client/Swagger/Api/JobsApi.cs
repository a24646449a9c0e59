using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ArcGIS.Desktop.Workflow.Client.Swagger.Client;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Api
{
    /// <summary>
    /// Represents a collection of functions to interact with the API endpoints
    /// </summary>
    internal partial class JobsApi : IJobsApi, IApiAccessor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="JobsApi"/> class
        /// using a base path
        /// </summary>
        /// <param name="basePath">The base path</param>
        /// <returns></returns>
        public JobsApi(String basePath)
        {
            // This creates a private Configuration for this instance, so header or token changes
            // here do not reach other JobsApi instances.
            this.Configuration = new Configuration {BasePath = basePath};
            ExceptionFactory = Swagger.Client.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="JobsApi"/> class
        /// using the default Configuration object
        /// </summary>
        /// <returns></returns>
        public JobsApi()
        {
            // This shares the process-wide default Configuration, so headers and the access token
            // set on it apply to every instance built this way.
            this.Configuration = Swagger.Client.Configuration.Default;
            ExceptionFactory = Swagger.Client.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="JobsApi"/> class
        /// </summary>
        /// <returns></returns>
        public JobsApi(Configuration configuration = null)
        {
            // A null argument falls back to the shared default instance, the same as the
            // parameterless constructor.
            if (configuration == null) // use the default one in Configuration
                this.Configuration = Swagger.Client.Configuration.Default;
            else
                this.Configuration = configuration;

            ExceptionFactory = Swagger.Client.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Gets the base path of the API client.
        /// </summary>
        /// <value>The base path</value>
        public String GetBasePath()
        {
            // The value is read from the ApiClient's RestClient, so it follows whatever ApiClient
            // the Configuration currently holds.
            return this.Configuration.ApiClient.RestClient.BaseAddress.ToString();
        }

        /// <summary>
        /// Sets the base path of the API client.
        /// </summary>
        /// <value>The base path</value>
        [System.Obsolete("SetBasePath is deprecated, please do 'Configuration.ApiClient = new ApiClient(\"http://new-path\")' instead.")]
        public void SetBasePath(String basePath)
        {
            // do nothing
        }

        /// <summary>
        /// Gets or sets the configuration object
        /// </summary>
        /// <value>An instance of the Configuration</value>
        public Configuration Configuration {get; set;}

        /// <summary>
        /// Provides a factory method hook for the creation of exceptions.
        /// </summary>
        public Swagger.Client.ExceptionFactory ExceptionFactory { 
          get {
              // Combining delegates with += makes the invocation list longer than one, and then
              // every read of this property throws. Each API call reads it, so a multicast factory
              // makes every call fail before or after the request.
              if (_exceptionFactory != null && _exceptionFactory.GetInvocationList().Length > 1)
              {
                  throw new InvalidOperationException("Multicast delegate for ExceptionFactory is unsupported.");
              }
              return _exceptionFactory; 
          }
          set { _exceptionFactory = value; }
        }
        /// <summary>
        /// This default returns null for every call, so it never turns a response into an
        /// exception. The constructors replace it with DefaultExceptionFactory anyway.
        /// </summary>
        private Swagger.Client.ExceptionFactory _exceptionFactory = (name, response, ex) => null; 

        /// <summary>
        /// Gets the default header.
        /// </summary>
        /// <returns>Dictionary of HTTP header</returns>
        [System.Obsolete("DefaultHeader is deprecated, please use Configuration.DefaultHeader instead.")]
        public IDictionary<String, String> DefaultHeader()
        {
            // The wrapper blocks writes through this reference only. It still shows later changes
            // made through Configuration.AddDefaultHeader.
            return new ReadOnlyDictionary<string, string>(this.Configuration.DefaultHeader);
        }

        /// <summary>
        /// Add default header.
        /// </summary>
        /// <param name="key">Header field name.</param>
        /// <param name="value">Header field value.</param>
        /// <returns></returns>
        [System.Obsolete("AddDefaultHeader is deprecated, please use Configuration.AddDefaultHeader instead.")]
        public void AddDefaultHeader(string key, string value)
        {
            // The header is stored on the Configuration, so it reaches every API object that
            // shares this Configuration, not only this one.
            this.Configuration.AddDefaultHeader(key, value);
        }
            
        /// <summary>
        /// Add attachments to a job. 20 maximum attachments are allowed. Current attachments count is managed internally.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId">The ID of the organization that owns the item</param>
        /// <param name="itemId">The item ID</param>
        /// <param name="attachment"></param>
        /// <param name="token">A job token.  Only required when adding an attachment from a URL. (optional)</param>
        /// <param name="alias">Attachment alias (optional)</param>
        /// <param name="folder">Folder alias. If the folder does not exist attachment will be created in root folder. (optional)</param>
        /// <param name="stepId">Step Id (optional)</param>
        /// <returns>JobAttachmentResult</returns>
        public JobAttachmentResult AddAttachments(string jobId, string orgId, string itemId, System.IO.Stream attachment, string token = null, string alias = null, string folder = null, string stepId = null)
        {
             // Only the deserialized body is returned. The status code and headers are dropped, so
             // callers who need them should use the WithHttpInfo variant.
             ApiResponse<JobAttachmentResult> localVarResponse = AddAttachmentsWithHttpInfo(jobId, orgId, itemId, attachment, token, alias, folder, stepId);
             return localVarResponse.Data;
        }

        /// <summary>
        /// Add attachments to a job. 20 maximum attachments are allowed. Current attachments count is managed internally.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId">The ID of the organization that owns the item</param>
        /// <param name="itemId">The item ID</param>
        /// <param name="attachment"></param>
        /// <param name="token">A job token.  Only required when adding an attachment from a URL. (optional)</param>
        /// <param name="alias">Attachment alias (optional)</param>
        /// <param name="folder">Folder alias. If the folder does not exist attachment will be created in root folder. (optional)</param>
        /// <param name="stepId">Step Id (optional)</param>
        /// <returns>ApiResponse of JobAttachmentResult</returns>
        public ApiResponse<JobAttachmentResult> AddAttachmentsWithHttpInfo(string jobId, string orgId, string itemId, System.IO.Stream attachment, string token = null, string alias = null, string folder = null, string stepId = null)
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->AddAttachments");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->AddAttachments");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->AddAttachments");
            // verify the required parameter 'attachment' is set
            if (attachment == null)
                throw new ApiException(400, "Missing required parameter 'attachment' when calling JobsApi->AddAttachments");

            // The placeholders are filled from localVarPathParams, so each key added below must
            // match a placeholder name exactly.
            var localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/attachments";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            // The default headers are copied so that the Accept and Authorization entries added
            // below do not change the shared Configuration.
            var localVarHeaderParams = new Dictionary<String, String>(this.Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
                "multipart/form-data"
            };
            // The multipart content type is passed into CallApi with the file and form
            // dictionaries, which together make up the request body.
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                "application/json"
            };
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (jobId != null) localVarPathParams.Add("jobId", Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // For this multipart call the job token is sent as a form field. The linked-attachment
            // and comment calls send it as a query parameter instead.
            if (token != null) localVarFormParams.Add("token", Configuration.ApiClient.ParameterToString(token)); // form parameter
            if (attachment != null) {
                // The stream is handed to the ApiClient as the file part named "attachment". The
                // stream's position and lifetime stay with the caller.
                localVarFileParams.Add("attachment", Configuration.ApiClient.ParameterToFile("attachment", attachment)); // file parameter
            }
            if (alias != null) localVarFormParams.Add("alias", Configuration.ApiClient.ParameterToString(alias)); // form parameter
            if (folder != null) localVarFormParams.Add("folder", Configuration.ApiClient.ParameterToString(folder)); // form parameter
            if (stepId != null) localVarFormParams.Add("stepId", Configuration.ApiClient.ParameterToString(stepId)); // form parameter

            
            

            // add the access token to the request header
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                // The indexer overwrites any Authorization entry taken from the default headers. A
                // null or empty AccessToken leaves the default headers as they are.
                localVarHeaderParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                localVarResponse = (EsriHttpResponseMessage) Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams,
                localVarFormParams,
                localVarFileParams, localVarPathParams,
                localVarHttpContentType);
            }
            catch (Exception exception)
            {
                // The request threw before any assignment, so localVarResponse is still null here.
                // The factory must accept a null response.
                if (ExceptionFactory != null)
                {
                    // The operation name tells the factory which call failed. Keep it equal to the
                    // method name so existing handlers still match.
                    var exceptionWithError = ExceptionFactory("AddAttachments", localVarResponse, exception);
                    if (exceptionWithError != null)
                        throw exceptionWithError;

                    // The factory returned null, so the original exception is rethrown with its
                    // stack trace kept.
                    if (exception != null) { throw; }
                }
                else { throw; }
            }


            // A completed request can still carry an error status. The factory call below, with a
            // null exception, decides whether that status throws. If it returns null, an
            // ApiResponse is built even for a failing status.
            HttpStatusCode respStatus = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                var exception = ExceptionFactory("AddAttachments", localVarResponse, null);
                if (exception != null) throw exception;
            }

            return new ApiResponse<JobAttachmentResult>(
                (int) respStatus,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => String.Join(",",x.Value)),
                (JobAttachmentResult) Configuration.ApiClient.Deserialize(localVarResponse, typeof(JobAttachmentResult)));
            
        }

        /// <summary>
        /// Add attachments to a job. 20 maximum attachments are allowed. Current attachments count is managed internally.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId">The ID of the organization that owns the item</param>
        /// <param name="itemId">The item ID</param>
        /// <param name="attachment"></param>
        /// <param name="token">A job token.  Only required when adding an attachment from a URL. (optional)</param>
        /// <param name="alias">Attachment alias (optional)</param>
        /// <param name="folder">Folder alias. If the folder does not exist attachment will be created in root folder. (optional)</param>
        /// <param name="stepId">Step Id (optional)</param>
        /// <returns>Task of JobAttachmentResult</returns>
        public async System.Threading.Tasks.Task<JobAttachmentResult> AddAttachmentsAsync(string jobId, string orgId, string itemId, System.IO.Stream attachment, string token = null, string alias = null, string folder = null, string stepId = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken) )
        {
             // The cancellation token reaches only the HTTP call. The parameter checks and header
             // setup before it run without cancellation.
             ApiResponse<JobAttachmentResult> localVarResponse = await AddAttachmentsWithHttpInfoAsync(jobId, orgId, itemId, attachment, token, alias, folder, stepId, cancellationToken);
             return localVarResponse.Data;

        }

        /// <summary>
        /// Add attachments to a job. 20 maximum attachments are allowed. Current attachments count is managed internally.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId">The ID of the organization that owns the item</param>
        /// <param name="itemId">The item ID</param>
        /// <param name="attachment"></param>
        /// <param name="token">A job token.  Only required when adding an attachment from a URL. (optional)</param>
        /// <param name="alias">Attachment alias (optional)</param>
        /// <param name="folder">Folder alias. If the folder does not exist attachment will be created in root folder. (optional)</param>
        /// <param name="stepId">Step Id (optional)</param>
        /// <returns>Task of ApiResponse (JobAttachmentResult)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<JobAttachmentResult>> AddAttachmentsWithHttpInfoAsync(string jobId, string orgId, string itemId, System.IO.Stream attachment, string token = null, string alias = null, string folder = null, string stepId = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->AddAttachments");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->AddAttachments");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->AddAttachments");
            // verify the required parameter 'attachment' is set
            if (attachment == null)
                throw new ApiException(400, "Missing required parameter 'attachment' when calling JobsApi->AddAttachments");

            var localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/attachments";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            var localVarHeaderParams = new Dictionary<String, String>(this.Configuration.DefaultHeader);
            var localVarFormParams = new Dictionary<String, String>();
            var localVarFileParams = new Dictionary<String, String>();
            Object localVarPostBody = null;

            // to determine the Content-Type header
            String[] localVarHttpContentTypes = new String[] {
                "multipart/form-data"
            };
            String localVarHttpContentType = Configuration.ApiClient.SelectHeaderContentType(localVarHttpContentTypes);

            // to determine the Accept header
            String[] localVarHttpHeaderAccepts = new String[] {
                "application/json"
            };
            String localVarHttpHeaderAccept = Configuration.ApiClient.SelectHeaderAccept(localVarHttpHeaderAccepts);
            if (localVarHttpHeaderAccept != null)
                localVarHeaderParams.Add("Accept", localVarHttpHeaderAccept);

            if (jobId != null) localVarPathParams.Add("jobId", Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // As in the synchronous version, the token travels as a multipart form field.
            if (token != null) localVarFormParams.Add("token", Configuration.ApiClient.ParameterToString(token)); // form parameter
            if (attachment != null) {
                localVarFileParams.Add("attachment", Configuration.ApiClient.ParameterToFile("attachment", attachment)); // file parameter
            }
            if (alias != null) localVarFormParams.Add("alias", Configuration.ApiClient.ParameterToString(alias)); // form parameter
            if (folder != null) localVarFormParams.Add("folder", Configuration.ApiClient.ParameterToString(folder)); // form parameter
            if (stepId != null) localVarFormParams.Add("stepId", Configuration.ApiClient.ParameterToString(stepId)); // form parameter
            
            

            // add the access token to the request header
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                localVarHeaderParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // The cancellation token is passed through, so cancelling surfaces in the catch
                // below and goes through the same factory handling.
                localVarResponse = (EsriHttpResponseMessage) await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams,
                localVarFormParams,
                localVarFileParams, localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception exception)
            {
                if (ExceptionFactory != null)
                {
                    // localVarResponse is still null when the awaited call throws.
                    var exceptionWithError = ExceptionFactory("AddAttachments", localVarResponse, exception);
                    if (exceptionWithError != null)
                        throw exceptionWithError;

                    if (exception != null) { throw; }
                }
                else { throw; }
            }

            // A non-success status reaches this point without an exception. Only the factory call
            // below can turn it into one.
            HttpStatusCode respStatus = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                var exception = ExceptionFactory("AddAttachments", localVarResponse, null);
                if (exception != null) throw exception;
            }

            return new ApiResponse<JobAttachmentResult>(
                (int) respStatus,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => String.Join(",",x.Value)),
                (JobAttachmentResult) Configuration.ApiClient.Deserialize(localVarResponse, typeof(JobAttachmentResult)));

        }

        /// <summary>
        /// Upload attachment files that were previously uploaded to a folder using the &#39;kind&#39; specified in each of the &#39;attachments&#39; objects. If a folder is not specified in a given &#39;attachments&#39; object then it will look for the file in the root directory.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId">The ID of the organization that owns the item</param>
        /// <param name="itemId">The item ID</param>
        /// <param name="token">A job token. Required only when adding an attachment from a URL. (optional)</param>
        /// <param name="esriWorkflowModelsRestJobAttachmentLinkedBody">List of attachment items that were uploaded with the &#39;job-attachments/add&#39; endpoint. &#39;kind&#39; should directly correlate with the &#39;kind&#39; used in the add endpoint. (optional)</param>
        /// <returns>JobAttachmentLinkedResults</returns>
        public JobAttachmentLinkedResults AddAttachmentsLinked(string jobId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobAttachmentLinkedBody esriWorkflowModelsRestJobAttachmentLinkedBody = null)
        {
             ApiResponse<JobAttachmentLinkedResults> localVarResponse = AddAttachmentsLinkedWithHttpInfo(jobId, orgId, itemId, token, esriWorkflowModelsRestJobAttachmentLinkedBody);
             return localVarResponse.Data;
        }

        /// <summary>
        /// Upload attachment files that were previously uploaded to a folder using the &#39;kind&#39; specified in each of the &#39;attachments&#39; objects. If a folder is not specified in a given &#39;attachments&#39; object then it will look for the file in the root directory.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId">The ID of the organization that owns the item</param>
        /// <param name="itemId">The item ID</param>
        /// <param name="token">A job token. Required only when adding an attachment from a URL. (optional)</param>
        /// <param name="esriWorkflowModelsRestJobAttachmentLinkedBody">List of attachment items that were uploaded with the &#39;job-attachments/add&#39; endpoint. &#39;kind&#39; should directly correlate with the &#39;kind&#39; used in the add endpoint. (optional)</param>
        /// <returns>ApiResponse of JobAttachmentLinkedResults</returns>
        public ApiResponse<JobAttachmentLinkedResults> AddAttachmentsLinkedWithHttpInfo(string jobId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobAttachmentLinkedBody esriWorkflowModelsRestJobAttachmentLinkedBody = null)
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->AddAttachmentsLinked");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->AddAttachmentsLinked");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->AddAttachmentsLinked");

            // The path differs from the plain attachments call only in the final
            // "attachmentslinked" segment, and the body here is JSON instead of multipart.
            var localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/attachmentslinked";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            var localVarHeaderParams = new Dictionary<String, String>(this.Configuration.DefaultHeader);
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

            if (jobId != null) localVarPathParams.Add("jobId", Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The empty collection format adds the token as a single "token" query pair.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            if (esriWorkflowModelsRestJobAttachmentLinkedBody != null && esriWorkflowModelsRestJobAttachmentLinkedBody.GetType() != typeof(byte[]))
            {
                // The model is serialized to JSON here, and CallApi posts that string with the
                // application/json content type.
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestJobAttachmentLinkedBody); // http body (model) parameter
            }
            else
            {
                // When no body is given, localVarPostBody stays null and the POST carries no body.
                localVarPostBody = esriWorkflowModelsRestJobAttachmentLinkedBody; // byte array
            }

            // add the access token to the request header
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                localVarHeaderParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // The synchronous call blocks the calling thread until the service answers, so
                // avoid calling it from the UI thread.
                localVarResponse = (EsriHttpResponseMessage) Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams,
                localVarFormParams,
                localVarFileParams, localVarPathParams,
                localVarHttpContentType);
            }
            catch (Exception exception)
            {
                if (ExceptionFactory != null)
                {
                    // The same handling as in AddAttachments applies: the factory sees a null
                    // response when the call itself threw.
                    var exceptionWithError = ExceptionFactory("AddAttachmentsLinked", localVarResponse, exception);
                    if (exceptionWithError != null)
                        throw exceptionWithError;

                    if (exception != null) { throw; }
                }
                else { throw; }
            }


            // Error statuses are passed to the factory, not checked here.
            HttpStatusCode respStatus = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                var exception = ExceptionFactory("AddAttachmentsLinked", localVarResponse, null);
                if (exception != null) throw exception;
            }

            return new ApiResponse<JobAttachmentLinkedResults>(
                (int) respStatus,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => String.Join(",",x.Value)),
                (JobAttachmentLinkedResults) Configuration.ApiClient.Deserialize(localVarResponse, typeof(JobAttachmentLinkedResults)));
            
        }

        /// <summary>
        /// Upload attachment files that were previously uploaded to a folder using the &#39;kind&#39; specified in each of the &#39;attachments&#39; objects. If a folder is not specified in a given &#39;attachments&#39; object then it will look for the file in the root directory.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId">The ID of the organization that owns the item</param>
        /// <param name="itemId">The item ID</param>
        /// <param name="token">A job token. Required only when adding an attachment from a URL. (optional)</param>
        /// <param name="esriWorkflowModelsRestJobAttachmentLinkedBody">List of attachment items that were uploaded with the &#39;job-attachments/add&#39; endpoint. &#39;kind&#39; should directly correlate with the &#39;kind&#39; used in the add endpoint. (optional)</param>
        /// <returns>Task of JobAttachmentLinkedResults</returns>
        public async System.Threading.Tasks.Task<JobAttachmentLinkedResults> AddAttachmentsLinkedAsync(string jobId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobAttachmentLinkedBody esriWorkflowModelsRestJobAttachmentLinkedBody = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken) )
        {
             ApiResponse<JobAttachmentLinkedResults> localVarResponse = await AddAttachmentsLinkedWithHttpInfoAsync(jobId, orgId, itemId, token, esriWorkflowModelsRestJobAttachmentLinkedBody, cancellationToken);
             return localVarResponse.Data;

        }

        /// <summary>
        /// Upload attachment files that were previously uploaded to a folder using the &#39;kind&#39; specified in each of the &#39;attachments&#39; objects. If a folder is not specified in a given &#39;attachments&#39; object then it will look for the file in the root directory.
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId">The ID of the organization that owns the item</param>
        /// <param name="itemId">The item ID</param>
        /// <param name="token">A job token. Required only when adding an attachment from a URL. (optional)</param>
        /// <param name="esriWorkflowModelsRestJobAttachmentLinkedBody">List of attachment items that were uploaded with the &#39;job-attachments/add&#39; endpoint. &#39;kind&#39; should directly correlate with the &#39;kind&#39; used in the add endpoint. (optional)</param>
        /// <returns>Task of ApiResponse (JobAttachmentLinkedResults)</returns>
        public async System.Threading.Tasks.Task<ApiResponse<JobAttachmentLinkedResults>> AddAttachmentsLinkedWithHttpInfoAsync(string jobId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestJobAttachmentLinkedBody esriWorkflowModelsRestJobAttachmentLinkedBody = null, System.Threading.CancellationToken cancellationToken = default(CancellationToken))
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->AddAttachmentsLinked");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->AddAttachmentsLinked");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->AddAttachmentsLinked");

            // This must stay identical to the synchronous path so that both variants hit the same
            // endpoint.
            var localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/attachmentslinked";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            var localVarHeaderParams = new Dictionary<String, String>(this.Configuration.DefaultHeader);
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

            if (jobId != null) localVarPathParams.Add("jobId", Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token is sent in the query string, which differs from the form field used by
            // AddAttachments.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            if (esriWorkflowModelsRestJobAttachmentLinkedBody != null && esriWorkflowModelsRestJobAttachmentLinkedBody.GetType() != typeof(byte[]))
            {
                // The body is serialized the same way as in the synchronous variant.
                localVarPostBody = Configuration.ApiClient.Serialize(esriWorkflowModelsRestJobAttachmentLinkedBody); // http body (model) parameter
            }
            else
            {
                localVarPostBody = esriWorkflowModelsRestJobAttachmentLinkedBody; // byte array
            }

            // add the access token to the request header
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                localVarHeaderParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // The cancellation token is passed through to the request.
                localVarResponse = (EsriHttpResponseMessage) await Configuration.ApiClient.CallApiAsync(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams,
                localVarFormParams,
                localVarFileParams, localVarPathParams, localVarHttpContentType, cancellationToken);
            }
            catch (Exception exception)
            {
                if (ExceptionFactory != null)
                {
                    var exceptionWithError = ExceptionFactory("AddAttachmentsLinked", localVarResponse, exception);
                    if (exceptionWithError != null)
                        throw exceptionWithError;

                    if (exception != null) { throw; }
                }
                else { throw; }
            }

            // A failing status still arrives here and is converted only if the factory returns an
            // exception.
            HttpStatusCode respStatus = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                var exception = ExceptionFactory("AddAttachmentsLinked", localVarResponse, null);
                if (exception != null) throw exception;
            }

            return new ApiResponse<JobAttachmentLinkedResults>(
                (int) respStatus,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => String.Join(",",x.Value)),
                (JobAttachmentLinkedResults) Configuration.ApiClient.Deserialize(localVarResponse, typeof(JobAttachmentLinkedResults)));

        }

        /// <summary>
        /// Add a comment to a job
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId">The ID of the organization that owns the item</param>
        /// <param name="itemId">The item ID</param>
        /// <param name="token">A job token. Required only when adding an attachment from a URL. (optional)</param>
        /// <param name="jobComment">Object with comment and step id (optional)</param>
        /// <returns>AddJobCommentResponse</returns>
        public AddJobCommentResponse AddJobComment(string jobId, string orgId, string itemId, string token = null, JobComment jobComment = null)
        {
             ApiResponse<AddJobCommentResponse> localVarResponse = AddJobCommentWithHttpInfo(jobId, orgId, itemId, token, jobComment);
             return localVarResponse.Data;
        }

        /// <summary>
        /// Add a comment to a job
        /// </summary>
        /// <exception cref="ArcGIS.Desktop.Workflow.Client.Swagger.Client.ApiException">Thrown when fails to make API call</exception>
        /// <param name="jobId"></param>
        /// <param name="orgId">The ID of the organization that owns the item</param>
        /// <param name="itemId">The item ID</param>
        /// <param name="token">A job token. Required only when adding an attachment from a URL. (optional)</param>
        /// <param name="jobComment">Object with comment and step id (optional)</param>
        /// <returns>ApiResponse of AddJobCommentResponse</returns>
        public ApiResponse<AddJobCommentResponse> AddJobCommentWithHttpInfo(string jobId, string orgId, string itemId, string token = null, JobComment jobComment = null)
        {
            // verify the required parameter 'jobId' is set
            if (jobId == null)
                throw new ApiException(400, "Missing required parameter 'jobId' when calling JobsApi->AddJobComment");
            // verify the required parameter 'orgId' is set
            if (orgId == null)
                throw new ApiException(400, "Missing required parameter 'orgId' when calling JobsApi->AddJobComment");
            // verify the required parameter 'itemId' is set
            if (itemId == null)
                throw new ApiException(400, "Missing required parameter 'itemId' when calling JobsApi->AddJobComment");

            // Comments post JSON to the comments collection of the job that the three path
            // parameters name.
            var localVarPath = "/{orgId}/{itemId}/jobs/{jobId}/comments";
            var localVarPathParams = new Dictionary<String, String>();
            var localVarQueryParams = new List<KeyValuePair<String, String>>();
            var localVarHeaderParams = new Dictionary<String, String>(this.Configuration.DefaultHeader);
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

            if (jobId != null) localVarPathParams.Add("jobId", Configuration.ApiClient.ParameterToString(jobId)); // path parameter
            if (orgId != null) localVarPathParams.Add("orgId", Configuration.ApiClient.ParameterToString(orgId)); // path parameter
            if (itemId != null) localVarPathParams.Add("itemId", Configuration.ApiClient.ParameterToString(itemId)); // path parameter
            // The token goes in the query string, the same as for linked attachments.
            if (token != null) localVarQueryParams.AddRange(Configuration.ApiClient.ParameterToKeyValuePairs("", "token", token)); // query parameter
            if (jobComment != null && jobComment.GetType() != typeof(byte[]))
            {
                // The JobComment model is serialized to JSON for the request body.
                localVarPostBody = Configuration.ApiClient.Serialize(jobComment); // http body (model) parameter
            }
            else
            {
                // A null comment leaves the POST without a body.
                localVarPostBody = jobComment; // byte array
            }

            // add the access token to the request header
            if (!String.IsNullOrEmpty(this.Configuration.AccessToken))
            {
                localVarHeaderParams["Authorization"] = "Bearer " + this.Configuration.AccessToken;
            }

            // make the HTTP request
            EsriHttpResponseMessage localVarResponse = null;
            try
            {
                // This call is synchronous and blocks until the response arrives.
                localVarResponse = (EsriHttpResponseMessage) Configuration.ApiClient.CallApi(localVarPath,
                    EsriHttpMethod.POST, localVarQueryParams, localVarPostBody, localVarHeaderParams,
                localVarFormParams,
                localVarFileParams, localVarPathParams,
                localVarHttpContentType);
            }
            catch (Exception exception)
            {
                if (ExceptionFactory != null)
                {
                    // When the call throws, the factory receives a null response and the thrown
                    // exception.
                    var exceptionWithError = ExceptionFactory("AddJobComment", localVarResponse, exception);
                    if (exceptionWithError != null)
                        throw exceptionWithError;

                    if (exception != null) { throw; }
                }
                else { throw; }
            }


            // The status code is read only after a completed call, and the factory decides whether
            // it is treated as an error.
            HttpStatusCode respStatus = localVarResponse.StatusCode;
            if (ExceptionFactory != null)
            {
                var exception = ExceptionFactory("AddJobComment", localVarResponse, null);
                if (exception != null) throw exception;
            }

            // The response body is deserialized as AddJobCommentResponse whatever the status,
            // unless the factory threw first.
            return new ApiResponse<AddJobCommentResponse>(
                (int) respStatus,
                localVarResponse.Headers.ToDictionary(x => x.Key, x => String.Join(",",x.Value)),
                (AddJobCommentResponse) Configuration.ApiClient.Deserialize(localVarResponse, typeof(AddJobCommentResponse)));                        
        }

    }
}
