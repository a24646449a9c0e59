using System.Collections.Generic;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  internal static partial class RFxEditorUtils
  {
    /// <summary>
    /// Opens the project's browse dialog with the named filter; the chosen items, null when the
    /// dialog is cancelled.
    /// </summary>
    public static IEnumerable<Item> ShowContentBrowser(string filterName, string title, bool multiSelect = true, string initialLocation = null)
    {
      return ShowContentBrowser(new BrowseEnvironment(filterName), title, multiSelect, initialLocation);
    }

    /// <summary>Opens the project's browse dialog with the filter; the chosen items, null when cancelled.</summary>
    public static IEnumerable<Item> ShowContentBrowser(BrowseProjectFilter filter, string title, bool multiSelect = true, string initialLocation = null)
    {
      return ShowContentBrowser(new BrowseEnvironment(filter), title, multiSelect, initialLocation);
    }

    private static IEnumerable<Item> ShowContentBrowser(BrowseEnvironment browser, string title, bool multiSelect, string initialLocation)
    {
      browser.Title = title;
      browser.IsMultipleSelect = multiSelect;
      browser.InitialLocation = initialLocation;
      return BrowseDialog.ShowDialog(browser) == true ? browser.SelectedItems : null;
    }

    /// <summary>
    /// Opens the project's browse dialog on rasters (and image services when asked for); the chosen
    /// items, null when cancelled.
    /// </summary>
    public static IEnumerable<Item> ShowRasterBrowser(string initialLocation, bool multiSelect, string title, bool includeImageServices)
    {
      var filter = includeImageServices
        ? DataSourcesRasterUtils.CreateCompositeFilter(new[] { "esri_browseDialogFilters_rasters", "esri_browseDialogFilters_services_image" })
        : BrowseProjectFilter.GetFilter("esri_browseDialogFilters_rasters");
      return ShowContentBrowser(new BrowseEnvironment(filter), title, multiSelect, initialLocation);
    }

    /// <summary>Opens the project's browse dialog on polygon feature classes (clipping geometries); the chosen items, null when cancelled.</summary>
    public static IEnumerable<Item> ShowClippingGeometryBrowser(bool multiSelect)
    {
      return ShowContentBrowser("esri_browseDialogFilters_featureClasses_polygon", LocalResources.RasterResources.Browse, multiSelect);
    }

    /// <summary>
    /// Opens the system's file dialog with a filter of "description|pattern|..." pairs; the chosen
    /// file, or null when cancelled.
    /// </summary>
    public static string ShowFileBrowser(string title, string filter)
    {
      var dialog = new Microsoft.Win32.OpenFileDialog { Title = title, Filter = filter, Multiselect = false };
      return dialog.ShowDialog() == true ? dialog.FileName : null;
    }
  }
}
