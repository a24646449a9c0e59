namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Views
{
  internal partial class ConnectivityInfoPaneView : System.Windows.Controls.UserControl
  {
    public ConnectivityInfoPaneView()
    {
      InitializeComponent();
    }

    private void networkTree_SelectedItemChanged(object sender, System.Windows.RoutedPropertyChangedEventArgs<object> e)
    {
      // Only NetworkElementViewModel nodes update CurrentItem. Other node types and a null
      // deselection leave it unchanged.
      if (DataContext is ArcGIS.Desktop.NetworkAnalysis.Facility.ViewModels.ConnectivityInfoPaneViewModel viewModel
          && e.NewValue is ArcGIS.Desktop.NetworkAnalysis.Facility.ViewModels.NetworkElementViewModel element)
      {
        viewModel.CurrentItem = element;
      }
    }

    // A click on a node of either tree makes it the pane's current element; the click is handled
    // there so that the nodes above it do not take it too.
    private void networkTree_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) => SelectClickedNode(sender, e);

    private void adjacentTree_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) => SelectClickedNode(sender, e);

    private void SelectClickedNode(object sender, System.Windows.Input.MouseButtonEventArgs e)
    {
      if (!(sender is System.Windows.Controls.TreeViewItem item))
        return;
      item.IsSelected = true;
      if (DataContext is ArcGIS.Desktop.NetworkAnalysis.Facility.ViewModels.ConnectivityInfoPaneViewModel viewModel
          && item.DataContext is ArcGIS.Desktop.NetworkAnalysis.Facility.ViewModels.NetworkElementViewModel element)
      {
        viewModel.CurrentItem = element;
      }
      e.Handled = true;
    }
  }
}
