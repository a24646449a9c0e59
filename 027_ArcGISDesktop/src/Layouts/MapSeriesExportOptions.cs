using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Layouts
{

  public class MapSeriesExportOptions
  {
    /// <summary>
    /// Defaults export every page as image files, with selected symbology shown and no grouping
    /// order.
    /// </summary>
    public MapSeriesExportOptions()
    {      
      CustomPages = "";
      ExportFileOptions = ArcGIS.Desktop.Internal.Mapping.ExportFileOptions.ExportMultiplePDFNames;
      ExportPages = ExportPages.All;
      ShowSelectedSymbology = true;
      DoOrderPagesByGrouping = false;
    }

    /// <summary>
    /// Export file option: individual image files or a multipage file.
    /// </summary>
    public ArcGIS.Desktop.Internal.Mapping.ExportFileOptions ExportFileOptions { get; set; }

    /// <summary>
    /// Whether selected symbology is shown in the export.
    /// </summary>
    public bool ShowSelectedSymbology { get; set; }


    /// <summary>
    /// Type of export pages option.
    /// All - Export all pages.
    /// CustomPages - Export a custom set of pages. Please specify the desired custom pages in the CustomPages property.
    /// SelectedPages - Export selected pages.
    /// </summary>
    public ExportPages ExportPages { get; set; }

    /// <summary>
    /// Custom pages to be exported. Specify ranges and single pages using commas.
    /// e.g. 4-6, 8, 4
    /// </summary>
    public string CustomPages { get; set; }

    /// <summary>
    /// Set to true to order pages by grouping field.
    /// </summary>
    public bool DoOrderPagesByGrouping { get; set; }

    /// <summary>
    /// Based on the pages to export returns a long array of the correct page Ids
    /// </summary>
    /// <param name="layout"></param>
    /// <param name="orderByGroup"></param>
    /// <returns></returns>
    internal async Task<long[]> GetPageIds(Layout layout, bool orderByGroup = false)
    {
      long[] pageIds = new long[] { };

      // A null layout yields an empty array rather than an exception.
      if (layout == null)
        return pageIds;

      // Selected pages ignore CustomPages and orderByGroup and are read directly without going
      // through the worker thread.
      if (ExportPages == ExportPages.SelectedPages)
      {
        //export selected - either from TOC or from Catalog View (most recently selected items)
        pageIds = ArcGIS.Desktop.Internal.Layouts.Utilities.LayoutUtil.ExportSelectedTOCPages();
      }
      else
      {
        var projId = ArcGIS.Desktop.Core.Project.Current.GetID();
        var layoutPath = layout?.URI;
        var ePagesToExport = this.ExportPages;
        var customPages = this.CustomPages;
        try
        {
          // Page ids are computed on the queued worker thread; the project id, URI, page mode and
          // custom pages are read into locals first so the worker uses values fixed at call time.
          pageIds = await QueuedTask.Run(() =>
          {
            return LayoutsModule.LayoutService.GetPageIdsForExport(projId, layoutPath, ePagesToExport, customPages, orderByGroup);
          });
        }
        catch { }
      }

      // If the service call throws, the exception is swallowed and the empty array from the start
      // is returned, so callers must treat an empty result as "nothing to export".
      return pageIds;
    }     

    internal string URI { get; set; }
  }
}
