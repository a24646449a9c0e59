using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Metadata
{
    /// <summary>
    /// The metadata part's module (esri_metadata_module in its configuration): it holds the last
    /// metadata read for the selected item, which the commands clear when they change it.
    /// </summary>
    internal sealed partial class MetadataModule : Module
    {
        /// <summary>The last metadata read; its xml is emptied when the item's metadata is changed.</summary>
        internal static MetadataInfo _lastMD;

        /// <summary>The module, loaded by the framework the first time it is asked for.</summary>
        internal static MetadataModule GetModule()
        {
            return FrameworkApplication.FindModule("esri_metadata_module") as MetadataModule;
        }

        /// <summary>
        /// Opens the item's metadata in the metadata editor pane; the task ends when that pane is closed.
        /// </summary>
        internal Task EditMetadataOnSelectedItem(Item item)
        {
            if (item == null)
                return Task.CompletedTask;
            var pane = FrameworkApplication.Panes.Create(MetadataEditPaneViewModel.PaneID, item) as MetadataEditPaneViewModel;
            return pane?.Closed ?? Task.CompletedTask;
        }
    }
}
