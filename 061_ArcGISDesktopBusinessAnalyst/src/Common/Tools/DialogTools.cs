using System.Linq;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Tools
{
  /// <summary>
  /// The browse dialogs that the part's windows open.
  /// </summary>
  internal static class DialogTools
  {
    /// <summary>
    /// Lets the user pick a feature class; the picked path, or null when the dialog is dismissed.
    /// </summary>
    public static string BrowseDialog_SelectFeatureClass()
    {
      var browseEnvironment = new BrowseEnvironment("esri_browseDialogFilters_featureClasses_all");
      if (BrowseDialog.ShowDialog(browseEnvironment) != true)
      {
        return null;
      }
      return browseEnvironment.SelectedItems.FirstOrDefault()?.Path;
    }
  }
}
