using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Browser;

namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// Shows the catalog browse dialog on a browse environment; its OK writes the choice into the environment.
  /// </summary>
  public static class BrowseDialog
  {
    /// <summary>The view model of the catalog browse that is open; null while none is.</summary>
    internal static BrowseDialogVM Current => BrowseDialogVM.Current;

    /// <summary>Shows the browse; true when the user chose, false when the browse was cancelled.</summary>
    public static bool? ShowDialog(BrowseEnvironment environment)
    {
      var view = new BrowseDialogView(environment);
      var vm = (BrowseDialogVM)view.DataContext;
      view.ShowDialog();
      return vm.VMDialogResult == true;
    }
  }
}
