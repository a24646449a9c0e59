using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;
using System.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterTypePropertyPages
{
  internal abstract partial class RasterTypePropertyPageBase
  {
    /// <summary>Lets the user pick one file; false when the dialog is cancelled.</summary>
    protected static bool BrowseFile(string title, BrowseProjectFilter filter, out string path)
    {
      return Browse(new BrowseEnvironment(filter) { Title = title }, out path);
    }

    /// <summary>
    /// Lets the user pick one folder with the named browse filter, starting at the current folder;
    /// false when the dialog is cancelled.
    /// </summary>
    protected static bool BrowseFolder(string title, string filterName, string initialLocation, out string path)
    {
      return Browse(new BrowseEnvironment(filterName) { Title = title, InitialLocation = initialLocation }, out path);
    }

    private static bool Browse(BrowseEnvironment browser, out string path)
    {
      browser.IsSaveMode = false;
      browser.IsMultipleSelect = false;
      path = BrowseDialog.ShowDialog(browser) == true ? browser.SelectedItems.FirstOrDefault()?.Path : null;
      return !string.IsNullOrEmpty(path);
    }
  }
}
