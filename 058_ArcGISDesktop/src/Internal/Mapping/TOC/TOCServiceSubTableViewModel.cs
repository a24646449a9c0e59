/*
 * Tree view model for a table that belongs to a service. It keeps all standalone table behavior
 * from its base and only swaps in the service sub-table context menu and turns renaming off.
 */
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.DataSources;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Models.Utilities;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  internal class TOCServiceSubTableViewModel : TOCStandaloneTableViewModel
  {
        public TOCServiceSubTableViewModel(ServiceSubTable serviceSubTable, TOCControlViewModel control, ITreeViewRootNode root, TreeViewItemViewModel parent)
          : base(serviceSubTable, control, root, parent)
        {
          // Replaces the menu chosen by the base constructor, including the unregistered-table
          // menu.
          _contextMenuID = "esri_mapping_serviceSubTableContextMenu";
          _canRename = false;
        }
   }
}
