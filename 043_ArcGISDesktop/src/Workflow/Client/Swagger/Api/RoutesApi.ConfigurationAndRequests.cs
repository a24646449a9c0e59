/*
 * Sets up the routes client's request settings and declares workflow routes, each of which hands
 * an HTTP method, a path template and its placeholder values to SendRequestAsync. The path
 * placeholders are filled from the dictionary keys, so a key must match its braces name exactly,
 * as "orgId" does for "{orgId}". The blocking routes call GetAwaiter().GetResult(), which holds
 * the calling thread until the request finishes. Only the saved-searches route adds a query
 * string, escaping searchType, so "a b" becomes "?searchType=a%20b".
 */
using ArcGIS.Desktop.Workflow.Client.Swagger.Client;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Api
{
    /// <summary>The routes client's settings, as the jobs client holds them.</summary>
    internal partial class RoutesApi
    {
        /// <summary>
        /// Sets only the base path and the exception factory. The other settings keep the defaults
        /// of a new Configuration.
        /// </summary>
        public RoutesApi(string basePath)
        {
            // The base path given here is the only per-instance address setting, so every route
            // resolves against it.
            Configuration = new Configuration { BasePath = basePath };
            // The static default factory from the Client namespace's Configuration class is used,
            // and assigning ExceptionFactory later replaces it.
            ExceptionFactory = Client.Configuration.DefaultExceptionFactory;
        }

        /// <summary>
        /// Replacing this object changes every request made afterwards, since each route reads it
        /// at call time.
        /// </summary>
        public Configuration Configuration { get; set; }

        public ExceptionFactory ExceptionFactory { get; set; }

        /// <summary>
        /// Reads the address from ApiClient.RestClient rather than from the BasePath property.
        /// </summary>
        public string GetBasePath() => Configuration.ApiClient.RestClient.BaseAddress.ToString();
    }
}

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Api
{
    using System.Threading;
    using System.Threading.Tasks;
    using ArcGIS.Desktop.Core;
    using ArcGIS.Desktop.Workflow.Client.Swagger.Model;

    /// <summary>The routes whose plain calls the other pieces make but whose requests they lack.</summary>
    internal partial class RoutesApi
    {
        /// <summary>The saved searches of the workflow item, which the jobs manager lists.</summary>
        public SavedSearches GetSavedSearches(string orgId, string itemId, string token = null, string searchType = null)
            => this.SendRequestAsync<SavedSearches>("GetSavedSearches", "/{orgId}/{itemId}/searches" + (searchType == null ? "" : "?searchType=" + System.Uri.EscapeDataString(searchType)), EsriHttpMethod.GET,
                new() { ["orgId"] = orgId, ["itemId"] = itemId }, token, null).GetAwaiter().GetResult().Data;

        /// <summary>The users of the workflow item, which the configuration manager lists.</summary>
        public UserDescriptions GetUsers(string orgId, string itemId, string token = null)
            => this.SendRequestAsync<UserDescriptions>("GetUsers", "/{orgId}/{itemId}/community/users", EsriHttpMethod.GET,
                new() { ["orgId"] = orgId, ["itemId"] = itemId }, token, null).GetAwaiter().GetResult().Data;

        /// <summary>
        /// Returns the whole response with its status, headers and body, blocking until the request
        /// ends.
        /// </summary>
        public ApiResponse<EsriWorkflowModelsRestItemDetails> GetWorkflowItemWithHttpInfo(string orgId, string itemId, string token = null)
            => this.SendRequestAsync<EsriWorkflowModelsRestItemDetails>("GetWorkflowItem", "/{orgId}/admin/{itemId}", EsriHttpMethod.GET,
                new() { ["orgId"] = orgId, ["itemId"] = itemId }, token, null).GetAwaiter().GetResult();

        /// <summary>
        /// Sends a PUT whose body is the optional automation request, so a null argument passes
        /// null as the body.
        /// </summary>
        public ApiResponse<UpdateAutomationsResult> UpdateJobTemplateAutomationsWithHttpInfo(string jobTemplateId, string orgId, string itemId, string token = null, EsriWorkflowModelsRestAutomationRequestBody esriWorkflowModelsRestAutomationRequestBody = null)
            => this.SendRequestAsync<UpdateAutomationsResult>("UpdateJobTemplateAutomations", "/{orgId}/{itemId}/jobTemplates/{jobTemplateId}/automatedCreation", EsriHttpMethod.PUT,
                new() { ["jobTemplateId"] = jobTemplateId, ["orgId"] = orgId, ["itemId"] = itemId }, token, esriWorkflowModelsRestAutomationRequestBody).GetAwaiter().GetResult();

        /// <summary>
        /// Returns the task without blocking and passes cancellationToken on, so a caller can
        /// cancel the export request.
        /// </summary>
        public Task<ApiResponse<ExportAsyncResponse>> ExportWorkflowConfigurationAsyncWithHttpInfoAsync(string orgId, string itemId, string token = null, EsriWorkflowModelsRestExportSettings esriWorkflowModelsRestExportSettings = null, CancellationToken cancellationToken = default)
            => this.SendRequestAsync<ExportAsyncResponse>("ExportWorkflowConfigurationAsync", "/{orgId}/admin/{itemId}/exportAsync", EsriHttpMethod.POST,
                new() { ["orgId"] = orgId, ["itemId"] = itemId }, token, esriWorkflowModelsRestExportSettings, cancellationToken);

        /// <summary>
        /// lookupType "priority" with orgId "o1" and itemId "i1" gives "/o1/i1/lookups/priority".
        /// </summary>
        public ApiResponse<Lookups> GetLookupsWithHttpInfo(string lookupType, string orgId, string itemId, string token = null)
            => this.SendRequestAsync<Lookups>("GetLookups", "/{orgId}/{itemId}/lookups/{lookupType}", EsriHttpMethod.GET,
                new() { ["lookupType"] = lookupType, ["orgId"] = orgId, ["itemId"] = itemId }, token, null).GetAwaiter().GetResult();

        /// <summary>
        /// Sends a POST to a path ending in templateType, with the optional template as its body.
        /// </summary>
        public ApiResponse<CreateTemplateResponse> CreateTemplateWithHttpInfo(string templateType, string orgId, string itemId, string token = null, EsriWorkflowModelsRestTemplate esriWorkflowModelsRestTemplate = null)
            => this.SendRequestAsync<CreateTemplateResponse>("CreateTemplate", "/{orgId}/{itemId}/templates/{templateType}", EsriHttpMethod.POST,
                new() { ["templateType"] = templateType, ["orgId"] = orgId, ["itemId"] = itemId }, token, esriWorkflowModelsRestTemplate).GetAwaiter().GetResult();
    }
}
