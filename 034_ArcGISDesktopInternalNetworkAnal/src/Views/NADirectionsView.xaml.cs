/*
 * Hosts the directions panel and forwards its events to the NADirectionsViewModel found in
 * DataContext. It subscribes to map selection changes when constructed and passes each non-null
 * selection to the view model before refreshing the current route item. Print, print preview,
 * route stepping and visibility changes are handed to the same view model.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Views
{
  /// <summary>
  /// Interaction logic for NADirectionsView.xaml
  /// </summary>
  [SuppressMessage("ReSharper", "RedundantExtendsListEntry")]
  internal sealed partial class NADirectionsView : System.Windows.Controls.UserControl
  {
    /// <summary>
    /// Token returned by the map selection subscription made in the constructor.
    /// </summary>
    private ArcGIS.Core.Events.SubscriptionToken _onRoutesSelectEventsToken = null;

    public NADirectionsView()
    {
      this.InitializeComponent();
      _onRoutesSelectEventsToken = MapSelectionChangedEvent.Subscribe(OnSelectionChanged);
    }

    void OnSelectionChanged(MapSelectionChangedEventArgs e)
    {
      if (e.Selection == null)
      {
        return;
      }

      // Expects DataContext to be an NADirectionsViewModel when a non-null selection arrives; any
      // other context is ignored here.
      NADirectionsViewModel vm = this.DataContext as NADirectionsViewModel;
      if (vm == null)
      {
        return;
      }
      vm.CurrentSelection = e.Selection;
      vm.UpdateCurrentRouteItem(false);
    }

    private void PrintButton_Click(object sender, RoutedEventArgs e)
    {
      NADirectionsViewModel vm = this.DataContext as NADirectionsViewModel;
      // The command runs with a null parameter, and nothing happens when the data context is not
      // this view model.
      vm?.Print.Execute(null);
    }

    private void PrintPreviewButton_Click(object sender, RoutedEventArgs e)
    {
      NADirectionsViewModel vm = this.DataContext as NADirectionsViewModel;
      vm?.PrintPreview.Execute(null);
    }

    private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      var vm = this.DataContext as NADirectionsViewModel;

      // The view model's UpdateDirections flag follows visibility, true while the control is shown
      // and false while it is hidden.
      vm.UpdateDirections = this.IsVisible;
    }

    private void NextRoute_OnClick(object sender, RoutedEventArgs e)
    {
      var vm = this.DataContext as NADirectionsViewModel;

      vm.NextRoute();
    }

    private void PreviousRoute_OnClick(object sender, RoutedEventArgs e)
    {
      var vm = this.DataContext as NADirectionsViewModel;

      vm.PreviousRoute();
    }
  }
}
