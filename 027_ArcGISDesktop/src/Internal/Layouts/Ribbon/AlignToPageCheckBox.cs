/*
 * Ribbon button that flips AlignToMargins on the active layout; it is enabled only in a layout
 * view that has selected elements and no sketch in progress.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Layouts;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal class AlignToPageCheckBox : Button
  {
    protected override void OnClick()
    {
      if (LayoutsModule.ActiveLayoutView != null)
        LayoutsModule.ActiveLayoutView.Layout.AlignToMargins = !LayoutsModule.ActiveLayoutView.Layout.AlignToMargins;
    }

    protected override void OnUpdate()
    {
      Enabled = LayoutsModule.ActiveElementView is LayoutViewInternal && (LayoutsModule.ActiveLayoutView?.ElementContainerInternal?.SelectedElementNames?.Any() ?? false) && !LayoutsModule.IsSketching;
      // The checked state mirrors the layout's current AlignToMargins value, and shows unchecked
      // when no layout view is active.
      IsChecked = LayoutsModule.ActiveLayoutView != null && LayoutsModule.ActiveLayoutView.Layout.AlignToMargins;
    }
  }
}
