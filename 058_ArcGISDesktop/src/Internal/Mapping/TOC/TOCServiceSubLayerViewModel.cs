/*
 * Tree view model for a service sub-layer, built from either a ServiceSubLayer or a WMSSubLayer.
 * The two constructors differ only in the context menu they pick, and both turn off renaming. It
 * also narrows multi-selection: the node is compatible only when every selected item is exactly
 * this view model type and sits under this node's nearest layer view model.
 */
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.DesignView;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  internal class TOCServiceSubLayerViewModel : TOCLayerViewModel
  {
        public TOCServiceSubLayerViewModel(ServiceSubLayer layer, TOCControlViewModel control, ITreeViewRootNode root = null, TreeViewItemViewModel parent = null)
          : base(layer, control, root, parent)
        {
          _contextMenuID = "esri_mapping_serviceSubLayerContextMenu";
          _canRename = false;
        }

        /// <summary>
        /// WMS sub-layers get the OGC service context menu instead of the general service sub-layer
        /// menu.
        /// </summary>
        public TOCServiceSubLayerViewModel(WMSSubLayer layer, TOCControlViewModel control, ITreeViewRootNode root = null, TreeViewItemViewModel parent = null)
          : base(layer, control, root, parent)
        {
          _contextMenuID = "esri_mapping_ogcServiceSubLayerContextMenu";
          _canRename = false;
        }

        public override bool IsCompatibleWithSelection
        {
            get
            {
                // Nearest enclosing layer view model; if there is none this is null, and then only
                // selected items whose Parent is null pass the check below.
                TOCLayerViewModel parentLayerVM = FindParent<TOCLayerViewModel>();
                foreach (TreeViewItemViewModel viewModel in Root.ItemSelection.SelectedItems)
                {
                    // An exact type comparison, so a subclass of this view model in the selection
                    // gives false. Each item's direct Parent must be the same layer node, so
                    // sub-layers picked from two different services never combine.
                    if (viewModel.GetType() != typeof(TOCServiceSubLayerViewModel) ||
                      viewModel.Parent != parentLayerVM)
                        return false;
                }
                // An empty selection also gives true.
                return true;
            }
        }
   }
}
