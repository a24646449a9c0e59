using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Layouts
{
  public partial class Layout
  {
    /// <summary>The export pane's export of the layout in the repository given (a background clone or the project).</summary>
    internal void ExportInternal(int repositoryID, ExportFormat exportFormat, IExportEventsCallback exportEvents) =>
      LayoutViewInternal.ExportInternal(repositoryID, URI, exportFormat, exportEvents);

    /// <summary>
    /// The export pane's export of a map series' pages: as the layout's export, with the series' file option (one file or
    /// one a page) and the ids of the pages picked.
    /// </summary>
    internal void ExportInternal(int repositoryID, ExportFormat exportFormat, MapSeriesExportOptions options, long[] pageIds, IExportEventsCallback exportEvents)
    {
      LayoutUtil.EnsureNonGUIThread();
      LayoutUtil.SyncColorManagement(exportFormat);
      if (!exportFormat.ValidateOutputFilePath())
        throw new System.Exception("Invalid File Path");
      var advFormat = Utilities.PopulateExportParameters(exportFormat);
      var props = LayoutsModule.MappingInternal.ActiveMapView?.Controls.GetExploratoryAnalysisProps() ?? new esriBGLExploratoryAnalysisProps();
      try
      {
        LayoutsModule.LayoutService.Export(repositoryID, URI, advFormat.Item2, advFormat.Item1, options.ExportFileOptions, ref props,
          pageIds ?? new long[0], exportEvents);
      }
      catch (System.Exception e)
      {
        throw new System.InvalidOperationException(@"Export service failure: " + e.Message);
      }
    }
  }
}
