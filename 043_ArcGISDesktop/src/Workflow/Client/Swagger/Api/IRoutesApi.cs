using ArcGIS.Desktop.Workflow.Client.Swagger.Client;
using ArcGIS.Desktop.Workflow.Client.Swagger.Model;

namespace ArcGIS.Desktop.Workflow.Client.Swagger.Api
{
    /// <summary>The server routes that the program calls.</summary>
    internal interface IRoutesApi : IApiAccessor
    {
        EsriWorkflowModelsRestUser GetUser(string username, string orgId, string itemId, string token = null);
        /// <summary>The users of the workflow item (community/users).</summary>
        UserDescriptions GetUsers(string orgId, string itemId, string token = null);
        /// <summary>The saved searches of the workflow item (searches), of the given type where one is given.</summary>
        SavedSearches GetSavedSearches(string orgId, string itemId, string token = null, string searchType = null);
        Groups GetWorkflowGroups(string orgId, string itemId, string token = null);
        EsriWorkflowModelsRestItemDetails GetWorkflowItem(string orgId, string itemId, string token = null);
        EsriWorkflowModelsRestJobTemplate GetJobTemplate(string jobTemplateId, string orgId, string itemId, string token = null);
        JobTemplateDescriptions GetJobTemplates(string orgId, string itemId, string token = null);
        Lookups GetLookups(string lookupType, string orgId, string itemId, string token = null);
        EsriWorkflowModelsRestCreateJobsResponse CreateJobs(string jobTemplateId, string orgId, string itemId, string token = null, CreateJobOverrides createJobOverrides = null);
    }
}
