/*
 * WPF user control whose layout and event hookups come from its XAML; the layout-invalidation and
 * visual-parent overrides only pass through to the base class.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  /// <summary>
  /// Interaction logic for GridCornerVisibilityControl.xaml
  /// </summary>
  public partial class GridCornerVisibilityControl : UserControl
  {
    public GridCornerVisibilityControl()
    {
      // Builds the XAML-declared elements; named parts and handlers exist only after this call.
      InitializeComponent();
    }

    protected override void ParentLayoutInvalidated(UIElement child)
    {
      base.ParentLayoutInvalidated(child);
    }

    protected override void OnVisualParentChanged(DependencyObject oldParent)
    {
      base.OnVisualParentChanged(oldParent);
    }

    private void _allCorners_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
    }
  }
}
