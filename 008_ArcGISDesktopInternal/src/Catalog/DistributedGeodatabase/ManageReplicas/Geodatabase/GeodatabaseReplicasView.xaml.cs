/*
 * Code-behind for a replica list view that refreshes the view model's active map status on
 * mouse-up and drives inline renaming through each row's GeodatabaseReplicaViewModel. Focusing the
 * rename box selects its text. Enter or losing focus runs RenameReplicaCommand with null, and
 * Escape runs it with true. Every one of these paths needs CanExecute and IsRenaming to be true.
 * The period key is always swallowed.
 */
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;
using System.Windows.Input;
using System.Windows;
using System.Windows.Threading;
using System;

namespace ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas.Geodatabase
{
  /// <summary>
  /// Interaction logic for GeodatabaseReplicasView.xaml
  /// </summary>
  public partial class GeodatabaseReplicasView : UserControl
  {
    public GeodatabaseReplicasView()
    {
      InitializeComponent();
    }

    private void ReplicaOptions_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
      var vm = DataContext as GeodatabaseReplicasViewModel;
      vm?.RefreshActiveMapStatus();
    }

    private void Grid_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
    {
      var vm = DataContext as GeodatabaseReplicasViewModel;
      vm?.RefreshActiveMapStatus();
    }

    private void RenameTextBox_LostFocus(object sender, RoutedEventArgs e)
    {
      // The row's view model comes from the text box's own DataContext, not from the control's
      // DataContext.
      var vm = (sender as TextBox)?.DataContext as GeodatabaseReplicaViewModel;
      if (vm != null && vm.RenameReplicaCommand.CanExecute(null) && vm.IsRenaming)
        vm.RenameReplicaCommand.Execute(null);
    }

    private async void RenameTextBox_GotFocus(object sender, RoutedEventArgs e)
    {
      var textbox = sender as TextBox;
      //AutoSelect text when control gets focus
      await Application.Current.Dispatcher.BeginInvoke((Action)(() =>
      {
        textbox.SelectAll();
        textbox.Focus();
      }));
    }

    private void RenameTextBox_PreviewKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
    {
      var vm = (sender as TextBox)?.DataContext as GeodatabaseReplicaViewModel;
      // Enter is acted on at key-up, while Escape is acted on at key-down.
      if (vm != null && vm.RenameReplicaCommand.CanExecute(null) && vm.IsRenaming)
      {
        //Enter commits the rename
        if (e.Key == Key.Enter)
          vm.RenameReplicaCommand.Execute(null);
      }
    }

    private void RenameTextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
      // This check comes before the view model lookup, so a period is blocked even when no rename
      // is active.
      if(e.Key == Key.OemPeriod)//block the period key while renaming
      {
        e.Handled = true;
        return;
      }
      var vm = (sender as TextBox)?.DataContext as GeodatabaseReplicaViewModel;
      if (vm != null && vm.RenameReplicaCommand.CanExecute(null) && vm.IsRenaming)
      {
        //Escape cancels the rename
        if (e.Key == Key.Escape)
          vm.RenameReplicaCommand.Execute(true);
      }
    }
  }
}
