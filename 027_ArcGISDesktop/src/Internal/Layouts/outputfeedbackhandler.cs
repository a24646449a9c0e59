/*
 * Gives progress feedback for a layout print or export, and exports map-series pages as PDF. The
 * constructor resolves the layout once by URI; OnExportStarted and OnExportCompleted show and hide
 * a progress dialog, and IsMapSeriesExport reports whether the map-series route applies.
 * OnMapSeriesExport works out page IDs from saved export settings or the contents pane, then runs
 * PrintPages on the queued task. PrintPages hands this handler to the layout service as its
 * callback, so UpdateProgressorStatus can report each page and stop the run; the dialog and
 * progressor fields are shared across these callbacks.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Layouts.TOC;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts
{
  /// <summary>
  /// ddp information
  /// </summary>
  public class DDPInfo
  {
    /// <summary>
    /// Defaults used when no export settings are saved: current page only, a single PDF, selection
    /// symbology shown and map series off. PageRange stays null until it is set.
    /// </summary>
    public DDPInfo()
    {
      ShowSelectionSymbologyIndexFeatures = true;
      PageRangeStr = string.Empty;
      ExportPageOptions = ExportPageOptions.ExportCurrentPageOnly;
      ExportFileOptions = ExportFileOptions.ExportAsSinglePDF;
      MapSeriesEnabled = false;
    }
    public bool MapSeriesEnabled { get; set; }
    public int NumPages { get; set; }
    public string NumCurrentPage { get; set; }
    public bool ShowSelectionSymbologyIndexFeatures { get; set; }
    public bool IsSelectedIndexFeaturesEnabled { get; set; }
    public int NumSelectedIndexFeatures { get; set; }
    public bool IsSelectedTOCPagesEnabled { get; set; }
    public int NumSelectedTOCPages { get; set; }
    public List<string> PageRange { get; set; }
    public string PageRangeStr { get; set; }
    public ExportPageOptions ExportPageOptions { get; set; }
    public ExportFileOptions ExportFileOptions { get; set; }
  }

  /// <summary>
  /// This class handles the output feedback.
  /// Progress dialog
  /// Message and Handling Warning out put from
  /// Printing or Export in ArcGIS.Desktop.Mapping.Controls
  /// </summary>
  internal class OutputFeedbackHandler : ArcGIS.Desktop.Internal.Mapping.IExportEventsCallback
  {
    #region private Membeers
    /// <summary>
    /// Created either by OnExportStarted or lazily by OnMapSeriesExport; hidden by
    /// OnExportCompleted or by the export continuation.
    /// </summary>
    private ArcGIS.Desktop.Framework.Threading.Tasks.ProgressDialog _dlg;
    private bool _bPrint_Export;
    /// <summary>
    /// Registered on the progressor's cancellation token in OnExportStarted, so cancelling from the
    /// dialog runs it.
    /// </summary>
    private Action _cancelAction;
    private string _layoutURI = string.Empty;
    private Layout _layout;
    private bool _mapSeriesTOC;
    /// <summary>
    /// Assigned only in OnMapSeriesExport. UpdateProgressorStatus reads it, so that callback relies
    /// on it having been set first.
    /// </summary>
    private ArcGIS.Desktop.Framework.Threading.Tasks.CancelableProgressor _progressor;
    #endregion private Membeers

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="cancelAction"></param>
    /// <param name="bPrint_Export">Return True for print and fasle for Export</param>
    /// <param name="layoutURI"></param>
    /// <param name="mapSeriesTOC"></param>
    public OutputFeedbackHandler(Action cancelAction, bool bPrint_Export, string layoutURI, bool mapSeriesTOC = false)
    {
      _cancelAction = cancelAction;
      _bPrint_Export = bPrint_Export;
      _layoutURI = layoutURI;
      // Looked up once here. It may be null when the URI matches no layout, and both map-series
      // methods test for that.
      _layout = ArcGIS.Desktop.Layouts.LayoutsModule.Current.GetLayout(_layoutURI);
      _mapSeriesTOC = mapSeriesTOC;
    }

    /// <summary>
    /// Gets called by ArcGIS.Desktop.Mapping before the export has started
    /// see also <seealso cref="IExportEventsCallback.OnExportStarted">
    /// Update the progress dialog to inform to user export or print
    /// has started
    /// </summary>
    void ArcGIS.Desktop.Internal.Mapping.IExportEventsCallback.OnExportStarted()
    {
      //here we create the new header
      // and set it to the progress dialog. 
      if (_bPrint_Export)
      {
        // The print title formats the PrintProgress resource with the Layout resource; the export
        // title below uses ExportProgress unchanged.
        _dlg = new ArcGIS.Desktop.Framework.Threading.Tasks.ProgressDialog(
        String.Format(Properties.Resources.PrintProgress,
        Properties.Resources.Layout),
        Properties.Resources.PrintCanceling, false);
      }
      else
      {
        _dlg = new ArcGIS.Desktop.Framework.Threading.Tasks.ProgressDialog(
              Properties.Resources.ExportProgress,
              Properties.Resources.ExportCanceling, false);
      }
      var cps = new ArcGIS.Desktop.Framework.Threading.Tasks.CancelableProgressorSource(_dlg);
      cps.Progressor.CancellationToken.Register(_cancelAction);

      _dlg.Show();
    }

    /// <summary>
    /// Gets called by ArcGIS.Desktop.Mapping after the export has ended
    /// see also <seealso cref="IExportEventsCallback.OnExportCompleted">
    /// Update the progress dialog to inform to user export or print
    /// has ended
    /// </summary>
    /// <param name="hrCompletion">You can no use this parameter</param>
    void ArcGIS.Desktop.Internal.Mapping.IExportEventsCallback.OnExportCompleted(int hrCompletion)
    {
      //Closing the progress dialog here.
      if (_dlg != null)
        _dlg.Hide();
    }

    /// <summary>
    /// Yields true only when the layout was resolved, has a map series and that series is enabled.
    /// </summary>
    bool ArcGIS.Desktop.Internal.Mapping.IExportEventsCallback.IsMapSeriesExport()
    {
      if (_layout == null || _layout.MapSeries == null)
      {
        return false;
      }

      if (_layout.MapSeries.Enabled)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// As an async void method, it returns to its caller at the first await and finishes later.
    /// Each guard that fails leaves it silently with nothing exported: an empty file name, no
    /// layout, no directory, no name or no extension. For example, C:\out\atlas.pdf splits into
    /// C:\out, atlas and .pdf.
    /// </summary>
    async void ArcGIS.Desktop.Internal.Mapping.IExportEventsCallback.OnMapSeriesExport(string absFileName, ArcGIS.Desktop.Internal.Mapping.AdvancedExportParams exportParams, ArcGIS.Desktop.Internal.Mapping.AdvancedMapSeriesParams mapSeriesParams)
    {
      if (!string.IsNullOrEmpty(absFileName))
      {
        //try to find the fileName, extension and baseDir
        var layoutView = ArcGIS.Desktop.Layouts.LayoutsModule.ActiveLayoutView;
        // An active view showing a different layout is dropped, so selected contents pages can
        // only come from a view of this layout. When _layout is null, the active view is kept
        // whatever it shows.
        if (layoutView != null && _layout != null && layoutView.Layout?.URI != _layout.URI)
          layoutView = null;
        // An active view of the layout captured in the constructor is used when present.
        var layout = layoutView == null ? _layout : layoutView.Layout;
        if (layout != null)
        {
          var baseDir = System.IO.Path.GetDirectoryName(absFileName);
          if (!string.IsNullOrEmpty(baseDir))
          {
            var fileName = System.IO.Path.GetFileNameWithoutExtension(absFileName);
            var extention = System.IO.Path.GetExtension(absFileName);
            if (!string.IsNullOrEmpty(fileName) && !string.IsNullOrEmpty(extention))
            {
              //decide the ddp output options from the settings.
              var ddpInfo = new DDPInfo();
              var pageSettings = ArcGIS.Desktop.Layouts.LayoutsModule.Current.ExportPageSettings;
              // Without saved settings under this layout's URI, the DDPInfo defaults apply.
              if (pageSettings.ContainsKey(layout.URI))
              {
                var settings = pageSettings[layout.URI];
                ddpInfo.ExportPageOptions = settings.PageOptions;
                if (ddpInfo.ExportPageOptions == ExportPageOptions.ExportSelectedIndexFeatures)
                {
                  // The symbology flag is copied only for the selected-index-features option;
                  // otherwise it keeps its default of true.
                  ddpInfo.ShowSelectionSymbologyIndexFeatures = settings.ShowSelectionSymbologyIndexFeatures;
                }
                ddpInfo.PageRangeStr = settings.PageRange;
                ddpInfo.ExportFileOptions = settings.FileOptions;
              }

              // Translates the saved option into the service's page choice; any unlisted value
              // falls back to All.
              var toPages = new Func<ArcGIS.Desktop.Mapping.ExportPageOptions, ArcGIS.Desktop.Layouts.ExportPages>((ArcGIS.Desktop.Mapping.ExportPageOptions option) =>
              {
                switch (option)
                {
                  case ArcGIS.Desktop.Mapping.ExportPageOptions.ExportAllPages:
                    return ArcGIS.Desktop.Layouts.ExportPages.All;
                  case ArcGIS.Desktop.Mapping.ExportPageOptions.ExportByPageRange:
                    return ArcGIS.Desktop.Layouts.ExportPages.Custom;
                  case ArcGIS.Desktop.Mapping.ExportPageOptions.ExportSelectedIndexFeatures:
                    return ArcGIS.Desktop.Layouts.ExportPages.SelectedIndexFeatures;
                  case ArcGIS.Desktop.Mapping.ExportPageOptions.ExportSelectedTOCPages:
                    return ArcGIS.Desktop.Layouts.ExportPages.SelectedPages;
                  case ArcGIS.Desktop.Mapping.ExportPageOptions.ExportCurrentPageOnly:
                    return ArcGIS.Desktop.Layouts.ExportPages.Current;
                  default:
                    return ArcGIS.Desktop.Layouts.ExportPages.All;
                }
              });

              // The array starts empty so that a branch yielding no pages ends the method at the
              // count check below.
              var pages = new long[] { };
              switch (ddpInfo.ExportPageOptions)
              {
                case ArcGIS.Desktop.Mapping.ExportPageOptions.ExportSelectedTOCPages:
                  {
                    //get selected pages from layoutview contents
                    var pageIDsList = new List<long>();
                    // With no matching active view, the ID list stays empty and nothing is
                    // exported.
                    if (layoutView != null)
                    {
                      // Pages are taken only when the contents item is a map series view model;
                      // any other item leaves the list empty.
                      var tocControlViewModel = ((layoutView.Contents.ContentsViewModel as TOCControlViewModel).LayoutItemVM) as TOCMapSeriesViewModel;
                      List<TOCMapSeriesPageViewModel> selectedPages = null;
                      if (tocControlViewModel != null && tocControlViewModel.FlatChildren?.Any() == true)
                      {
                        selectedPages = tocControlViewModel.FlatChildren.Where(c => c.IsSelected).ToList();
                        if (selectedPages != null && selectedPages.Any())
                        {
                          foreach (var page in selectedPages)
                            pageIDsList.Add(page.ID);
                        }
                      }
                    }
                    pages = pageIDsList.ToArray();
                  }
                  break;
                case ArcGIS.Desktop.Mapping.ExportPageOptions.ExportAllPages:
                case ArcGIS.Desktop.Mapping.ExportPageOptions.ExportCurrentPageOnly:
                case ArcGIS.Desktop.Mapping.ExportPageOptions.ExportSelectedIndexFeatures:
                case ArcGIS.Desktop.Mapping.ExportPageOptions.ExportByPageRange:
                  {
                    //get page ids here
                    var projId = Project.Current.GetID();
                    var layoutPath = layout.URI;
                    var ePagesToExport = toPages(ddpInfo.ExportPageOptions);
                    // A range string is sent only for ExportByPageRange; every other option sends
                    // an empty string.
                    var customPage = ddpInfo.ExportPageOptions == ArcGIS.Desktop.Mapping.ExportPageOptions.ExportByPageRange ? ddpInfo.PageRangeStr : string.Empty;
                    // The service is queried on the queued task, and this method resumes after the
                    // await.
                    pages = await QueuedTask.Run(() => LayoutsModule.LayoutService.GetPageIdsForExport(projId, layoutPath, ePagesToExport, customPage, false));
                  }
                  break;
                default:
                  // Reached only for option values not listed above; it exports every page ID in
                  // the map series.
                  pages = layout.MapSeries.PageIDs;
                  break;
              }

              //this has no pages to export
              if (pages.Count() == 0)
                return;

              //decide progress window from printing or exporting.
              if (_dlg == null)
              {
                // Created here when OnExportStarted has not run; it always uses the export texts,
                // even for printing.
                _dlg = new ArcGIS.Desktop.Framework.Threading.Tasks.ProgressDialog(
                    Properties.Resources.ExportProgress,
                    Properties.Resources.ExportCanceling, false);
              }

              //export here
              var cps = new ArcGIS.Desktop.Framework.Threading.Tasks.CancelableProgressorSource(_dlg);
              _progressor = cps.Progressor;
              // The task is not awaited, and the continuation runs on the UI scheduler. The
              // current page ID is read first and restored in finally, so the layout returns to
              // the page it showed even when the export throws.
              QueuedTask.Run(() =>
              {
                var currentPageId = layout.MapSeries.CurrentPageID;
                try
                {
                  PrintPages(layout, ddpInfo, baseDir, fileName, extention, exportParams, mapSeriesParams, pages);
                }
                finally
                {
                  //set the map series current page to its original.
                  var projId = Project.Current.GetID();
                  var layoutPath = layout.URI;
                  LayoutsModule.LayoutService.ShowMapSeriesPage(projId, layoutPath, currentPageId);
                }
              }, _progressor).ContinueWith(completedTask =>
              {
                // Disposes the progressor source and hides the dialog whatever the outcome. On
                // failure it shows the message of the innermost exception.
                cps.Dispose();
                _dlg.Hide();
                if (completedTask.IsFaulted)
                  ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(completedTask.Exception.GetBaseException().Message);
              }, QueuedTask.UIScheduler);
            }
          }
        }
      }
    }

    void ArcGIS.Desktop.Internal.Mapping.IExportEventsCallback.OnAnimationExportFrame(double frameIndex)
    {
    }

    /// <summary>
    /// Called when page being exported is done.
    /// </summary>
    /// <param name="pageNum">the export page number</param>
    /// <param name="numPages">total number of pages that need to </param>
    /// <returns> if true, it will stop exporting</returns>
    bool ArcGIS.Desktop.Internal.Mapping.IExportEventsCallback.UpdateProgressorStatus(int pageNum, int numPages)
    {
      // Returning true asks the export to stop, after the dialog is switched to the canceling text
      // with an empty status.
      if (_progressor.CancellationToken.IsCancellationRequested)
      {
        _progressor.Message = Properties.Resources.ExportCanceling;
        _progressor.Status = string.Empty;
        return true;
      }
      var s = (numPages == 1) ? Properties.Resources.Page : Properties.Resources.Pages;
      // pageNum is zero-based: pageNum 2 with numPages 5 gives 3, the Of text, 5 and the plural
      // word. The singular word is used only when the total is 1.
      _progressor.Status = String.Join(" ", (pageNum + 1), Properties.Resources.Of, numPages, s);
      return false;
    }

    /// <summary>
    /// Each comma-separated entry must be a number or a dash range, and every part must parse as an
    /// int matching an existing page ID. Only range endpoints are checked: 1,4-6 passes when IDs 1,
    /// 4 and 6 exist, even without 5. 3- fails because its empty part does not parse.
    /// </summary>
    private bool ValidatePageRange(string pageRange, ArcGIS.Desktop.Layouts.Layout layout)
    {
      if (string.IsNullOrEmpty(pageRange))
        return false;

      var pageIDs = layout.MapSeries.PageIDs.ToList();

      var splits = pageRange.Split(',');
      foreach (var split in splits)
      {
        if (split.Contains('-'))
        {
          var items = split.Split('-');
          foreach (var item in items)
          {
            if (!int.TryParse(item, out var val))
              return false;

            if (!pageIDs.Exists(pageNum => pageNum == val))
              return false;
          }
        }
        else
        {
          if (!int.TryParse(split, out var val))
            return false;

          if (!pageIDs.Exists(pageNum => pageNum == val))
            return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Entries are compared as trimmed strings against the page numbers, but range parts are not
    /// trimmed. So A1, B2 can pass, while 2 - 5 fails unless the page numbers themselves contain
    /// those spaces.
    /// </summary>
    private bool ValidatePageNumbers(string hitList, ArcGIS.Desktop.Layouts.Layout layout)
    {
      if (string.IsNullOrEmpty(hitList))
        return false;

      var pageNumbers = layout.MapSeries.PageNumbers.ToList();
      var splits = hitList.Split(',');

      foreach (var split in splits)
      {
        var i = split.Trim();
        if (i.Contains('-'))
        {
          var items = i.Split('-');
          foreach (var item in items)
          {
            if (!pageNumbers.Exists(pageNum => pageNum == item))
              return false;
          }
        }
        else
        {
          if (!pageNumbers.Exists(pageNum => pageNum == i))
            return false;
        }
      }
      return true;
    }

    internal void PrintPages(Layout layout, DDPInfo ddpInfo, string baseDir, string fileName, string extension, ArcGIS.Desktop.Internal.Mapping.AdvancedExportParams exportParams, ArcGIS.Desktop.Internal.Mapping.AdvancedMapSeriesParams mapSeriesParams, long[] pages)
    {
      // The format is always PDF, built from the advanced export and map-series parameters; the
      // extension is used only in the output file name.
      var exportFormat = new ArcGIS.Desktop.Mapping.PDFFormat();
      exportFormat.DoCompressVectorGraphics = exportParams.bCompressDocContent;
      exportFormat.ImageCompression = exportParams.imageCompression;
      exportFormat.LayersAndAttributes = exportParams.layersAndAttributes;
      exportFormat.HasGeoRefInfo = exportParams.bIncludeGeoInfo;
      // The password is set only when one is given; otherwise the format's default is kept.
      if (!string.IsNullOrEmpty(exportParams.strPassword))
        exportFormat.Password = exportParams.strPassword;
      // The downsample ratio is cast through int into ImageQuality, so its numeric values must
      // match that enum's values.
      exportFormat.ImageQuality = (ArcGIS.Desktop.Mapping.ImageQuality)((int)exportParams.sRasterDownsampleRatio);
      exportFormat.Resolution = mapSeriesParams.resolution;
      exportFormat.DoClipToGraphicExtent = mapSeriesParams.clipToGraphicsExtent;
      exportFormat.DoEmbedFonts = mapSeriesParams.embedFonts;
      exportFormat.DoFullRasterization = mapSeriesParams.fullRasterization;

      // set unique filename
      fileName = LayoutUtil.GetUniqueFileName(fileName, null);

      // Qualify file path based on base folder.
      exportFormat.OutputFileName = LayoutUtil.SafeCombine(baseDir, $"{fileName}{extension}");

      // The returned pair is passed to Export in the order Item2, then Item1.
      var exportParameters = Mapping.Utilities.PopulateExportParameters(exportFormat);

      // Takes the exploratory analysis properties from the active map view when there is one,
      // otherwise a new default; the value is passed by ref to Export.
      var GeoAnalysis = ArcGIS.Desktop.Layouts.LayoutsModule.MappingInternal.ActiveMapView?.Controls.GetExploratoryAnalysisProps() ?? new Mapping.esriBGLExploratoryAnalysisProps();

      try
      {
        // Passing this handler lets the service call back into UpdateProgressorStatus, and the
        // pages array limits which pages are exported.
        ArcGIS.Desktop.Layouts.LayoutsModule.LayoutService.Export(ArcGIS.Desktop.Core.Project.Current.GetID(), layout.URI, exportParameters.Item2, exportParameters.Item1, ddpInfo.ExportFileOptions, ref GeoAnalysis, pages, this);
      }
      catch (Exception e)
      {
        // Rethrowing wraps the failure, keeping the original exception as the inner exception.
        throw new Exception("Export service failure: " + e.Message, e);
      }
    }
  }

}
