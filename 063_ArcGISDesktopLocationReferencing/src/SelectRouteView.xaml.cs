using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// The window of SelectRouteViewModel (the dialog manager finds it by the view model's name): the routes to pick from
  /// and OK, which closes it with the view model's result.
  /// </summary>
  internal partial class SelectRouteView : MetroWindow
  {
    public SelectRouteView()
    {
      InitializeComponent();
    }

    private void OkButton_Click(object sender, RoutedEventArgs e)
    {
      if (DataContext is not SelectRouteViewModel viewModel || !viewModel.OnOkPressedCmd.CanExecute(null))
        return;
      viewModel.OnOkPressedCmd.Execute(null);
      DialogResult = viewModel.DialogResult;
    }
  }
}
