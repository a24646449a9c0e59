using System;

namespace ArcGIS.Desktop.Workflow.Models.ConfigItems
{
    /// <summary>
    /// Data workspace information
    /// </summary>
    public sealed class DataWorkspaceInfo
    {
        /// <summary>
        /// Created only within this assembly. Individual and IsFeatureService are not visible
        /// outside it.
        /// </summary>
        internal DataWorkspaceInfo(string id, string name, string version, bool individual, bool isFeatureService)
        {
            this.ID = id;
            this.Name = name;
            this.Version = version;
            this.Individual = individual;
            this.IsFeatureService = isFeatureService;
        }

        /// <summary>
        /// ID of the data workspace - matches ID on Server
        /// </summary>
        public string ID { get; internal set; }

        /// <summary>
        /// Name of the data workspace 
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Version of the data workspace
        /// </summary>
        public string Version { get; internal set; }

        internal bool Individual { get; set; }

        internal bool IsFeatureService { get; set; }
    }
}
