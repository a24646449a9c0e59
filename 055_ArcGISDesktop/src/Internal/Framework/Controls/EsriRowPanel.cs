/*
 * Row panel that sets each ButtonGroup added as a visual child to the small variant when GroupSize
 * is Small. Otherwise added groups keep their own size.
 */
using System.Windows;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
  internal class EsriRowPanel : RowPanel
  {
    protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
    {
      base.OnVisualChildrenChanged(visualAdded, visualRemoved);
      ButtonGroup bg = visualAdded as ButtonGroup;
      if ((bg != null) && (GroupSize == VariantSize.Small))
        bg.VariantSize = VariantSize.Small;
    }

    /// <summary>
    /// Set this before children are added, because it is only checked as each child arrives.
    /// </summary>
    internal VariantSize GroupSize { get; set; }
  }
}
