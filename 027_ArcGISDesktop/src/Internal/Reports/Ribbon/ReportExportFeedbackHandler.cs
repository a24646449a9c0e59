using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;

namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{
  /// <summary>
  /// Receives export callbacks for one report, drives the cancelable progress dialog and stores the
  /// chosen PDF settings per report URI.
  /// </summary>
  internal class ReportExportFeedbackHandler : IExportEventsCallback
  {
    private Report _report = null;
    private bool _isPrint = false;
    private CancelableTaskMonitor _cancelMonitor = null;    
    private string _processingMessageFMT = ReportRes.ExportProgressFmt;    
    private ExportProgress _exportState = ExportProgress.Generating;

    public ReportExportFeedbackHandler(Report report, bool isPrint)
    {
      _report = report;
      _isPrint = isPrint;

      // The fields are assigned before this check, but the throw means no handler is ever created
      // with a null report.
      if (_report == null)
      {
        throw new ArgumentNullException(@"report");
      }
    }

    internal string ProgressMessage => _isPrint ? ReportRes.PrintProgress : ReportRes.ExportProgress;
    internal string CancelMessage => _isPrint ? ReportRes.PrintCancel : ReportRes.ExportCancel;    
    internal string PagePreocessingFormat => _processingMessageFMT;

    private IExportEventsCallback ThisCallback => this;


    #region IExportEventsCallback
    void IExportEventsCallback.OnExportStarted()
    {
      // The monitor created here is disposed only in OnExportCompleted, so each start needs a
      // matching completion call.
      _cancelMonitor = new CancelableTaskMonitor(ProgressMessage, CancelMessage, false);
      var cancelSource = _cancelMonitor.Progressor.CancellationToken;
      // Cancelling the progress dialog forwards to the report service so the running export stops
      // as well as the dialog.
      cancelSource.Register(ReportsModule.ReportService.CancelExportReport);
      _cancelMonitor.ProgressDialog.Show();

      // start a task to apply the time stamps
      // The progress message is already showing so we won't bother to update the progress tag.
      Util.NonAwaitCall(()=>
        QueuedTask.Run(()=>
          LayoutsModule.LayoutService.ApplyTimeStamp(Project.Current.GetID(), _report.URI, _isPrint)));

      // start a task to update text content
      // NOTE: after the export has started we should apply dynamic text updates as in some instances geometric measurements
      // and attribute table summaries might become unavailable after export.     
      Util.NonAwaitCall(() => Application.Current.Dispatcher.BeginInvoke(new Action(() => {
        // Queued after the dispatcher has run, so the dynamic text refresh happens once the export
        // is under way, not before it.
        QueuedTask.Run(() =>
            LayoutsModule.LayoutService.RefreshDynamicText(Project.Current.GetID(), _report.URI));
      })).Task);
    }    

    void IExportEventsCallback.OnExportCompleted(int hrCompletion)
    {
      // Completion can arrive more than once (the export continuation below also calls it), so a
      // null monitor is tolerated and the field is cleared.
      if (_cancelMonitor != null)
        _cancelMonitor.Dispose();

      _cancelMonitor = null;
    }

#if ADVANCED_EXPORT_PARAMS_CALLBACK
    // Another version's step of the export callback: the mapping part's IExportEventsCallback has no OnAdvancedExportParams.
    private void OnAdvancedExportParams(ref AdvancedExportParams advancedExportParams, bool bLayoutMode)
    {
      Report report = _report;
      DDPInfo ddpInfo = new DDPInfo();
      var exportpageSettings = LayoutsModule.Current.ExportPageSettings;

      // disable per pagemap series
      ddpInfo.MapSeriesEnabled = false;

      // The dialog fills both the advanced params and ddpInfo by reference, so they must be read
      // only after it returns.
      ExportDialogHelper.ShowDialog(ref advancedExportParams, bLayoutMode, ddpInfo, true);

      DDPSettings settings = new DDPSettings();
      // Existing settings for this report are updated in place; a new entry is added only when
      // none exists, keeping one entry per report URI.
      if (exportpageSettings.ContainsKey(report.URI))
        settings = exportpageSettings[report.URI];

      settings.PageOptions = ddpInfo.ExportPageOptions;
      settings.ShowSelectionSymbologyIndexFeatures = ddpInfo.ShowSelectionSymbologyIndexFeatures;
      settings.PageRange = ddpInfo.PageRangeStr;
      settings.FileOptions = ddpInfo.ExportFileOptions;
      settings.ImageCompression = advancedExportParams.imageCompression;
      settings.LayersAndAttributes = advancedExportParams.layersAndAttributes;
      settings.IncludeGeoInfo = advancedExportParams.bIncludeGeoInfo;
      settings.CompressDocContent = advancedExportParams.bCompressDocContent;

      if(!exportpageSettings.ContainsKey(report.URI))
        exportpageSettings.Add(report.URI, settings);
      // mark project as "dirty" so the modified information is saved at project save/close
      Project.Current.SetDirty(true);
    }

#endif

    bool IExportEventsCallback.IsMapSeriesExport()
    {
      // Always true, so report export always goes through OnMapSeriesExport rather than a
      // single-page path.
      return true;
    }

    void IExportEventsCallback.OnMapSeriesExport(string fullPath, AdvancedExportParams advancedExportParams,
        AdvancedMapSeriesParams advancedMapSeriesParams)
    {
      // Any missing path, directory, file name or extension silently skips the export, e.g.
      // "C:\out" has no extension and is ignored.
      if (string.IsNullOrEmpty(fullPath))
        return;

      if (_report == null)
        return;

      if (string.IsNullOrEmpty(Path.GetDirectoryName(fullPath)))
        return;

      var fileName = Path.GetFileNameWithoutExtension(fullPath);
      var fileExt = Path.GetExtension(fullPath);

      if (string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(fileExt))
        return;

      // this export executes on the MCT, we need to wait until the MCT completes the task before requesting the UI dispatcher to open the
      // post export dialogs       
      QueuedTask.Run(() =>
      {
        PDFFormat pdfFormat = new PDFFormat()
        {
          DoCompressVectorGraphics = advancedExportParams.bCompressDocContent,
          ImageCompression = advancedExportParams.imageCompression,
          LayersAndAttributes = advancedExportParams.layersAndAttributes,
          HasGeoRefInfo = advancedExportParams.bIncludeGeoInfo,
          Password = !string.IsNullOrEmpty(advancedExportParams.strPassword) ? advancedExportParams.strPassword : null,
          ImageQuality = (ImageQuality)(int)advancedExportParams.sRasterDownsampleRatio,
          Resolution = advancedMapSeriesParams.resolution,
          DoClipToGraphicExtent = advancedMapSeriesParams.clipToGraphicsExtent,
          DoEmbedFonts = advancedMapSeriesParams.embedFonts,
          OutputFileName = fullPath
        };

        // Runs on the MCT with the monitor's progressor; the UI-scheduled continuation then closes
        // the progress dialog whether the export succeeded or failed.
        _report.Export(pdfFormat, ThisCallback);
      }, _cancelMonitor.Progressor).ContinueWith((t) =>
      {
        ThisCallback.OnExportCompleted(0);
        if (t.IsFaulted)
          global::ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(t.Exception.GetBaseException().Message);
      }, QueuedTask.UIScheduler);
    }

    void IExportEventsCallback.OnAnimationExportFrame(double frameIndex)
    {
      // noop
    }

    bool IExportEventsCallback.UpdateProgressorStatus(int pageNum, int numPages)
    {
      // Returning true tells the caller to stop; with no progressor the export cannot report
      // progress and is stopped.
      if (_cancelMonitor?.Progressor == null)
        return true;              

      if (_cancelMonitor.IsCancelled)
      {
        _cancelMonitor.Progressor.Message = CancelMessage;
        // remove the page processing message
        _cancelMonitor.Progressor.Status = string.Empty;
        return true;
      }

      // Negative page numbers are not pages but state codes that switch the status message format.
      if (pageNum < 0)
      {
        UpdateProcessingFormat(pageNum);
      }
      else
      {
        // check to see if this 'in progress' is for a [map/graphic series layout]
        switch (_exportState)
        {
          case ExportProgress.AddingToRepo:
          case ExportProgress.Exporting:
          case ExportProgress.DeletingFromRepo:
            // These states use a format with both page and total, e.g. "3 of 10"; other states
            // show only the page number.
            _cancelMonitor.Progressor.Status = string.Format(PagePreocessingFormat, pageNum, numPages);
            break;
          default:
            _cancelMonitor.Progressor.Status = string.Format(PagePreocessingFormat, pageNum);
            break;
        }
      }
      return false;
    }

    #endregion IExportEventsCallback
    private void UpdateProcessingFormat(int progressState)
    {
      if (progressState < 0)
      {
        try
        {
          // Any failure while switching the format is swallowed, leaving the previous format in
          // use.
          _exportState = (ExportProgress)progressState;

          switch (_exportState)
          {
            case ExportProgress.AddingToRepo:
              _processingMessageFMT = ReportRes.ExportProgressAddingFmt;
              break;
            case ExportProgress.Exporting:
              _processingMessageFMT = ReportRes.ExportProgressExportingFmt;
              break;
            case ExportProgress.DeletingFromRepo:
              _processingMessageFMT = ReportRes.ExportProgressDeletingFmt;
              break;
            case ExportProgress.Generating:
            default:
              _processingMessageFMT = ReportRes.ExportProgressFmt;
              break;
          }
        }
        catch { }
      }
    }
  }
}
