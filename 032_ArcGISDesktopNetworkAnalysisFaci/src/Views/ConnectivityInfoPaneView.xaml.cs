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
  }
}
