using System.Collections.Specialized;

namespace ArcGIS.Desktop.Workflow.Client.Models
{
    /// <summary>
    /// The user's roaming settings of the client: the links the user allowed the client to open.
    /// </summary>
    internal interface IRoamingSettingsManager
    {
        StringCollection AllowedLinkCollection { get; set; }
        void SaveAllowedLinks(string url);
        bool IsInAllowedLinkCollection(string url);
        string GetOriginOrDefault(string url);
    }
}
