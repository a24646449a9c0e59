/*
 * Tree view model for a ServiceCompositeSubLayer in the table of contents. It keeps the
 * layer-container behavior of its base and changes only two settings after the base constructor
 * runs: which context menu it reports, and that renaming is turned off.
 */
using System.Windows;
using ArcGIS.Desktop.Internal.Core.Portal;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.DataSources;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.DesignView;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
    internal class TOCServiceCompositeSubLayerViewModel : TOCLayerContainerViewModel
    {
        public TOCServiceCompositeSubLayerViewModel(ServiceCompositeSubLayer layer, TOCControlViewModel control, ITreeViewRootNode root = null, TreeViewItemViewModel parent = null)
          : base(layer, control, root, parent)
        {
          _contextMenuID = "esri_mapping_serviceCompositeSubLayerContextMenu";
          // Set after the base constructor has run, so it overrides whatever default the base
          // assigned for renaming.
          _canRename = false;
        }
    }
}
