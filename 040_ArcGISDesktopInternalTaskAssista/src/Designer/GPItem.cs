/*
 * Holds a tool path, a display name and a type string that are set once, either copied from a
 * GpOptions object or passed in as three separate strings.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Internal.TaskAssistant.LocalResources;

namespace ArcGIS.Desktop.Internal.TaskAssistant.Designer
{
    class GPItem
    {
        /// <summary>
        /// Copies ToolPath, Name and GPType from the options. No code in the class assigns the
        /// fields again, so the getters return these values for the object's whole lifetime.
        /// </summary>
        internal GPItem(GpEmbeddedViewModel.GpOptions options)
        {
            _toolPath = options.ToolPath;
            _displayName = options.Name;
            _gpType = options.GPType;
        }

        internal GPItem(string toolPath, string name, string gpType)
        {
            _toolPath = toolPath;
            _displayName = name;
            _gpType = gpType;
        }

        private string _toolPath;
        private string _displayName;
        private string _gpType;

        public string ToolPath => _toolPath;
        public string DisplayName => _displayName;
        public string GPType => _gpType;
    }
}
