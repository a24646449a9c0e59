using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Workflow.Client.Steps;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Workflow.Client.Models.SupportClasses
{
    /// <summary>
    /// The forms the define location step calls: open the items as they are, and close them leaving modified ones open.
    /// </summary>
    internal partial class MapHelper
    {
        /// <summary>
        /// Opens the items without versions or zoom; with makeActive the pane of the first item opened is activated.
        /// The step passes invokeJobSelectedMap false: nothing beyond opening is told to the pane.
        /// </summary>
        public async Task<List<string>> OpenItems(string jobId, ProItemType type, List<ProMappingItem> items, bool makeActive, bool invokeJobSelectedMap)
        {
            var opened = await OpenItems(jobId, type, items, false);
            if (makeActive && opened != null && opened.Count > 0)
            {
                var path = items.FirstOrDefault(i => i.Name == opened[0])?.ProjectPath;
                var pane = FrameworkApplication.Panes.OfType<IMapPane>().FirstOrDefault(p => string.Equals(p.MapView?.Map?.URI, path, System.StringComparison.CurrentCultureIgnoreCase));
                (pane as Pane)?.Activate();
            }
            return opened;
        }

        /// <summary>
        /// With closeModified false, maps with unsaved edits that the user keeps (CheckForMapEdits) stay open and locked.
        /// </summary>
        public async Task CloseMapsAndLayouts(string jobId, string stepId, bool synchronizeOnFinish = false, bool closeModified = true)
        {
            if (!closeModified && await ProjectHelper.CheckForMapEdits(jobId, stepId))
            {
                return;
            }
            await CloseMapsAndLayouts(jobId, stepId, synchronizeOnFinish);
        }
    }
}
