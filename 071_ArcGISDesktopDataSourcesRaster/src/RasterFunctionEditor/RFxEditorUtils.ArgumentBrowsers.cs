using System.Collections.Generic;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
  internal static partial class RFxEditorUtils
  {
    /// <summary>
    /// Opens the project's browse dialog on feature classes or on tables; the browse command's
    /// parameter, when a path, is where it starts. The chosen items, null when cancelled.
    /// </summary>
    public static IEnumerable<Item> ShowTableBrowser(object initialLocation, bool featureClasses, bool multiSelect)
    {
      return ShowContentBrowser(featureClasses ? "esri_browseDialogFilters_featureClasses_all" : "esri_browseDialogFilters_tables_all",
        LocalResources.RasterResources.Browse, multiSelect, initialLocation as string);
    }

    /// <summary>
    /// Opens the project's browse dialog on LAS datasets, or on LAS files and folders; the chosen
    /// items, null when cancelled.
    /// </summary>
    public static IEnumerable<Item> ShowLasBrowser(object initialLocation, bool multiSelect, bool lasDataset)
    {
      var filter = lasDataset
        ? BrowseProjectFilter.GetFilter("esri_browseDialogFilters_las")
        : DataSourcesRasterUtils.CreateCompositeFilter(new[] { "esri_browseDialogFilters_las_file", "esri_browseDialogFilters_folders" });
      return ShowContentBrowser(filter, LocalResources.RasterResources.Browse, multiSelect, initialLocation as string);
    }

    /// <summary>Opens the project's browse dialog on terrains; the chosen items, null when cancelled.</summary>
    public static IEnumerable<Item> ShowTerrainBrowser(object initialLocation, bool multiSelect)
    {
      return ShowContentBrowser("esri_browseDialogFilters_geodatabaseItems_terrain", LocalResources.RasterResources.Browse,
        multiSelect, initialLocation as string);
    }

    /// <summary>
    /// True when the host edits the arguments of a raster function template, whose dataset
    /// arguments take rasters only (a tool's arguments also take feature layers).
    /// </summary>
    public static bool GetIsRasterFunctionArgumentEditor(this IRFxArgumentsEditor host)
    {
      return host?.IsTemplateEditMode == true;
    }
  }
}
