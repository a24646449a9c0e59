using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  internal static partial class DataSourcesRasterUtils
  {
    /// <summary>
    /// Lets the user open files through the filter (one only when singleSelect); the chosen paths, null
    /// when the dialog is cancelled. True when a path was chosen.
    /// </summary>
    public static bool BrowseFile(string title, BrowseProjectFilter filter, bool singleSelect, out IEnumerable<string> filePaths)
    {
      var browser = new BrowseEnvironment(filter) { Title = title, IsSaveMode = false, IsMultipleSelect = !singleSelect };
      filePaths = BrowseDialog.ShowDialog(browser) == true ? browser.SelectedItems?.Select(item => item.Path).ToList() : null;
      return filePaths?.Any() == true;
    }
  }
}
