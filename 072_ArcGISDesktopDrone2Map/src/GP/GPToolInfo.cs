/*
 * Holds what is needed to launch one geoprocessing tool and place it in a workflow category. Every
 * value is fixed at construction except toolbar visibility.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Drone2Map.Project;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.GP
{
    internal class GPToolInfo
    {
        public string Path { get; }
        public string DisplayName { get; }
        public IEnumerable<string> Parameters { get; }

        public GPExecuteToolFlags ExecutionFlags { get; }
        public IEnumerable<KeyValuePair<string, string>> Environments { get; }
        public ProjectWorkflowCategory Category { get; }

        /// <summary>
        /// Defaults to true, so a tool shows in the manage toolbar unless a caller clears this.
        /// </summary>
        public bool ShowInManageToolbar { get; set; } = true;

        /// <summary>
        /// Flags default to refreshing project items. A null environments argument is stored as
        /// null, not as an empty sequence.
        /// </summary>
        public GPToolInfo(string name, string path, ProjectWorkflowCategory category, IEnumerable<string> parameters, GPExecuteToolFlags flags = GPExecuteToolFlags.RefreshProjectItems, IEnumerable<KeyValuePair<string, string>> environments = null)
        {
            DisplayName = name;
            Path = path;
            Parameters = parameters;
            ExecutionFlags = flags; 
            Environments = environments;
            Category = category;
        }
    }
}
