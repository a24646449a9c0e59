/*
 * Shows a NITF standalone table in the table of contents, replacing the base expander and
 * connector rules with fixed ones.
 */
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.TOC
{
  internal class TOCNitfTableViewModel : TOCStandaloneTableViewModel
  {
    public TOCNitfTableViewModel(StandaloneTable nitfTable, TOCControlViewModel control, ITreeViewRootNode root, TreeViewItemViewModel parent)
          : base(nitfTable, control, root, parent)
    {
    }

    /// <summary>
    /// Sets fixed values regardless of state: the connector is always drawn with a full rounded
    /// bend, and the expander is hidden but still takes space.
    /// </summary>
    internal override void UpdateExpanderAndConnectingLine()
    {
      ConnectorLineVisibility = Visibility.Visible;
      ConnectingLineType = ConnectingLineTypeEnum.FullBendRound;
      ExpanderVisibility = Visibility.Hidden;
    }
  }
}
