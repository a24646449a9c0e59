using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  public partial class DataGridBehavior
  {
    /// <summary>
    /// Attached property; true hands the grid's mouse wheel to the scroll viewer around it (the page scrolls
    /// instead of the grid), false stops that again (the 3D mouse options view sets it false while a cell's
    /// drop-down is open).
    /// </summary>
    public static readonly DependencyProperty AllowScrollProperty = DependencyProperty.RegisterAttached(
      "AllowScroll", typeof(bool), typeof(DataGridBehavior), new UIPropertyMetadata(false, OnAllowScrollChanged));

    public static bool GetAllowScroll(DataGrid dataGrid) => (bool)dataGrid.GetValue(AllowScrollProperty);

    public static void SetAllowScroll(DataGrid dataGrid, bool value) => dataGrid.SetValue(AllowScrollProperty, value);

    private static void OnAllowScrollChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
    {
      if (!(depObj is DataGrid grid) || !(e.NewValue is bool allow))
        return;
      if (allow)
        grid.PreviewMouseWheel += DataGrid_PreviewMouseWheel;
      else
        grid.PreviewMouseWheel -= DataGrid_PreviewMouseWheel;
    }

    private static void DataGrid_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
      ScrollViewer scrollViewer = UIHelper.FindVisualParent<ScrollViewer>(e.Source as UIElement);
      if (scrollViewer == null)
        return;
      scrollViewer.ScrollToVerticalOffset(scrollViewer.VerticalOffset - e.Delta);
      e.Handled = true;
    }
  }
}
