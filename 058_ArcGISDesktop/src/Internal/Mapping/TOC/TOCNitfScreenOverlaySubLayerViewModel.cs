/*
 * Builds the table-of-contents node for a NITF screen overlay sublayer, a plain layer node, fixing
 * its connector line and automation ID at construction.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  internal class TOCNitfScreenOverlaySubLayerViewModel: TOCLayerViewModel
  {
    public TOCNitfScreenOverlaySubLayerViewModel(NitfScreenOverlaySubLayer layer, TOCControlViewModel control, ITreeViewRootNode root = null, TreeViewItemViewModel parent = null)
          : base(layer, control, root, parent)
    {
      // Drawn only when a map holds the sublayer directly; Hidden otherwise, which still keeps the
      // space.
      this.ConnectorLineVisibility = (layer.Container is IInternalMap) ? Visibility.Visible : Visibility.Hidden;
      this.ConnectingLineType = ConnectingLineTypeEnum.FullBendRound;
      _automationId = TOCUtils.FormatAutomationID("NitfScreenOverlaySubLayer", this.Name);
    }
  }
}
