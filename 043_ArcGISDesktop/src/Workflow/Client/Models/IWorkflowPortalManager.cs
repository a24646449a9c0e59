using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    /// <summary>
    /// What the client asks of the portals: their workflow items and server urls, users, groups and feature layers.
    /// </summary>
    internal interface IWorkflowPortalManager
    {
        List<string> GetPortals();
        Task<IReadOnlyList<PortalWorkflowItem>> GetWorkflowItems(string portalPath);
        Task<Uri> GetFeatureServiceUrl();
        Task<List<Tuple<string, string>>> GetUsersInGroup(string portalPath, string groupId);
        Task<PortalUserInfo> GetPortalUserInfo(string portalPath);
        Task<WorkflowItemData> GetWorkflowItemData(string portalUrl, string itemId);
        Task<JToken> GetPortalItemInfo(string portalUrl, string itemId);
        Task<Tuple<List<JobProperty>, FeatureLayerPropertyQueryFlag>> GetFeatureLayerProperties(string fsUniqueIdValue, FeatureServiceProperties fsp);
        Task<string> GetWorkflowServerUrl(string portalPath);
    }
}
