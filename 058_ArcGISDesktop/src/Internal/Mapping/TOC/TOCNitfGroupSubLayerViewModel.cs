/*
 * Builds the table-of-contents node for a NITF group sublayer, setting its connector line and
 * automation ID once, at construction.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  internal class TOCNitfGroupSubLayerViewModel : TOCLayerContainerWithTablesViewModel
  {
    public TOCNitfGroupSubLayerViewModel(NitfGroupSubLayer layer, TOCControlViewModel control, ITreeViewRootNode root = null, TreeViewItemViewModel parent = null)
          : base(layer, control, root, parent)
    {
      // The line shows only when the sublayer's container is a map; otherwise Hidden keeps its
      // space without drawing it.
      this.ConnectorLineVisibility = (layer.Container is IInternalMap) ? Visibility.Visible : Visibility.Hidden;
      this.ConnectingLineType = ConnectingLineTypeEnum.FullBendRound;
      _automationId = TOCUtils.FormatAutomationID("NitfGroupSublayer", this.Name);
    }
  }
}
