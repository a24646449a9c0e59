/*
 * Declares the abstract contract each derived task assistant item implements: turning itself into
 * an XElement, asynchronous validation, renaming or removing resource and geoprocessing
 * references, resetting execute errors, listing and renaming named sets, copying from another item
 * and collecting resources.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.TaskAssistant.Designer;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO.Compression;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace ArcGIS.Desktop.Internal.TaskAssistant
{
    internal abstract class TaskAssistantBaseItem : TaskAssistantXMLObject
    {
        public abstract XElement AsXElement();

        #region Internal Members

        /// <summary>
        /// The parent and grandparent arguments let an implementation validate itself in the
        /// context of its containing objects.
        /// </summary>
        internal abstract Task Validate(List<ValidationItemViewModel> validationItems, List<string> validationSets, TaskAssistantXMLObject parent, TaskAssistantXMLObject gParent, List<ResourceItemViewModel> resources);
        /// <summary>
        /// Replaces oldKey with newKey; how layersTablesOnly narrows the change is decided by each
        /// override.
        /// </summary>
        internal abstract void ChangeResource(string oldKey, string newKey, bool layersTablesOnly);
        internal abstract Task ChangeGPResource(string oldKey, string oldToolName, string newKey, string newToolName, string newToolType);
        internal abstract Task RemoveResource(ResourceItemViewModel resource);
        internal abstract void ResetExecuteErrors();
        internal abstract void ChangeNamedSelectionSet(string oldSelSet, string newSelSet);
        internal abstract IList<string> GetNamedSelectionSets();
        internal abstract IList<string> GetNamedAttributeSets();
        internal abstract void PopulateFrom(TaskAssistantBaseItem item);
        /// <summary>
        /// Takes the resources found so far and returns a list asynchronously.
        /// </summary>
        internal abstract Task<List<ResourceItemViewModel>> GetResources(List<ResourceItemViewModel> foundResources);
        #endregion
    }
}
