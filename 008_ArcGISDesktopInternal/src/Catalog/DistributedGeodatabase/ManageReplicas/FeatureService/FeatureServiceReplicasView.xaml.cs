/*
 * Code-behind for a replica list view in which both mouse-up preview handlers ask the view model
 * to refresh its active map status. They act only when the DataContext is a
 * FeatureServiceReplicasViewModel.
 */
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas.Geodatabase;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas.FeatureService
{
  /// <summary>
  /// Interaction logic for FeatureServiceReplicasView.xaml
  /// </summary>
  public partial class FeatureServiceReplicasView : UserControl
  {
    public FeatureServiceReplicasView()
    {
      InitializeComponent();
    }

    private void ReplicaOptions_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      // If the DataContext is null or of another type, the cast gives null and the handler does
      // nothing.
      var vm = DataContext as FeatureServiceReplicasViewModel;
      vm?.RefreshActiveMapStatus();
    }

    private void Grid_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
    {
      var vm = DataContext as FeatureServiceReplicasViewModel;
      vm?.RefreshActiveMapStatus();
    }
  }
}
