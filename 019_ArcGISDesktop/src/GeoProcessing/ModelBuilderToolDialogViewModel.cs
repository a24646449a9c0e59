using System.Linq;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.GeoProcessing
{
  /// <summary>
  /// The model tool's dialog. Here: the browse its properties tab opens for the tool path.
  /// </summary>
  internal partial class ModelBuilderToolDialogViewModel
  {
    /// <summary>
    /// Opens the browse dialog with the filter given (a browse filter id) and returns the path of the item chosen,
    /// or null when the dialog is dismissed.
    /// </summary>
    internal static string HandleAdvBrowse(string filter)
    {
      var be = new BrowseEnvironment(filter) { IsMultipleSelect = false };
      if (BrowseDialog.ShowDialog(be) != true)
        return null;
      return be.SelectedItems.FirstOrDefault()?.Path;
    }
  }
}
