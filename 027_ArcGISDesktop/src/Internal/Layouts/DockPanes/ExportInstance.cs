/*
 * Runs one export of a layout, map view, report or presentation and reports its progress to a
 * status-update handler. Export stores the parameters, resets state and picks a per-source routine
 * from the pane and the source's runtime type; most routines clone the project into a virtual
 * repository and export from it in the background, and layouts can also export in the foreground.
 * The export services call back through OnExportStarted, UpdateProgressorStatus and
 * OnExportCompleted, which move the shared _status field from Started through InProgress to a
 * final state. UpdateStatus pushes each change to the handler on the UI thread, and Cancel sets
 * Cancelling, which the callbacks check to stop progress updates or to mark the run Canceled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Presentations;
using PresentationUtils = ArcGIS.Desktop.Internal.Presentations.PresentationUtils;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Presentations;
using ArcGIS.Desktop.Reports;
using ServiceContracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using GeoProcessingExportFormat = ArcGIS.Desktop.Mapping.ExportFormat;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes
{
    /// <summary>
    /// Inputs for one call to ExportInstance.Export; ExportSource is cast to a concrete type, and
    /// for the layout, map and report paths it must match ExportPane or nothing is exported.
    /// </summary>
    class ExportInstanceParams
    {
        public object ExportSource { get; set; }
        public GeoProcessingExportFormat ExportFormat { get; set; }
        public ExportPane ExportPane { get; set; }
        public string ViewExportedFile { get; }
        private string ViewExportedFileLocation { get; }
        /// <summary>
        /// Only the map path reads the two resolutions, taking the larger one rounded to an
        /// integer.
        /// </summary>
        public double ResolutionX { get; set; } = 96.0;
        public double ResolutionY { get; set; } = 96.0;
        /// <summary>
        /// A non-null value switches layout export to the map series overload and requires at least
        /// one page id, otherwise the layout path throws.
        /// </summary>
        public MapSeriesExportOptions MapSeriesExportOptions { get; set; }
        /// <summary>
        /// The presentation and report paths dereference this without a null check, so callers of
        /// those paths must set it.
        /// </summary>
        public AdvancedExportPageOptions PageOptions { get; set; }
        public bool IncludeHiddenPage { get; set; }
        public bool IncludeSpeakerNotes { get; set; }
        /// <summary>
        /// Copied into ExportInstance by Export; the layout path acts only on
        /// ExportRunMode.Background or ExportRunMode.Foreground and does nothing after preparation
        /// for any other value.
        /// </summary>
        public int ExportRunMode { get; set; }
    }
    class ExportInstance : IExportEventsCallback, IExportInstance
    {
        /// <summary>
        /// Report progress state and the matching format string; UpdateProcessingFormat changes
        /// both when a negative page number arrives, and UpdateProgressorStatus fills the format
        /// with page counts.
        /// </summary>
        private ExportProgress _reportExportState = ExportProgress.Generating;
        private string _reportExportMessageFormat = ReportRes.ExportProgressFmt;
        private string _displayMessage = "";
        private ExportStatus _status = ExportStatus.Initiated;
        /// <summary>
        /// UpdateStatus sets this false before each handler call and sets it back to the handler's
        /// result only for Canceled, Finished or Failed, so after any other status it stays false.
        /// </summary>
        private bool _statusUpdateHandled = true;
        private IExportStatusUpdate _statusUpdateHandler;
        private ExportInstanceParams _exportParams;
        /// <summary>
        /// Filled by the presentation path from the presentation service and passed back to that
        /// service's CancelExport.
        /// </summary>
        private ulong _exportSessionID;
        private int _exportRunMode;
        /// <summary>
        /// Set when a clone callback receives a repository id below 1; passed to the handler with
        /// every status update.
        /// </summary>
        private bool _cloneFailed;
        /// <summary>
        /// When true, OnExportCompleted neither derives Finished or Failed from the result code nor
        /// checks the alerts file; presentations always set it, layouts set it for multi-file map
        /// series output, and UpdateProgressorStatus clears it on the last page.
        /// </summary>
        private bool _multipleFileOutput;
        /// <summary>
        /// Raised by OnExportCompleted for the not-enough-memory result code and passed to the
        /// handler with each update.
        /// </summary>
        private bool _singleRasterTileExportFailed;
        public bool StatusUpdateHandled { 
            get{ return _statusUpdateHandled; }
            set { _statusUpdateHandled = value;} 
        }
        public string ErrorMessage { get; private set; }
        public ExportPane ExportPane
        {
            get { return _exportParams.ExportPane; }
        }
        public object ExportSource
        {
            get { return _exportParams.ExportSource; }
        }
        public string DisplayMessage
        {
            get { return _displayMessage; }
        }
        public ExportStatus Status { get { return _status; } }
        /// <summary>
        /// This and the next three casts return null when ExportSource is another type; Export
        /// combines these null checks with ExportPane to choose a path.
        /// </summary>
        public MapViewInternal MapView
        {
            get { return ExportSource as ArcGIS.Desktop.Internal.Mapping.MapViewInternal; }
        }
        public Layout Layout
        {
            get { return ExportSource as ArcGIS.Desktop.Layouts.Layout; }
        }
        public Report Report
        {
            get { return ExportSource as ArcGIS.Desktop.Reports.Report; }
        }
        public Presentation Presentation
        {
            get { return ExportSource as ArcGIS.Desktop.Presentations.Presentation; }
        }
        /// <summary>
        /// True for any Presentation source whatever ExportPane says; it routes Export, Cancel and
        /// the completion and progress callbacks onto presentation behaviour.
        /// </summary>
        public bool ExportPresentation
        {
            get { return Presentation != null;  }
        }
        public string ViewExportedFile
        {
            get { return _exportParams.ExportFormat.OutputFileName; }
        }
        public string ViewExportedFileLocation
        {
            get { return Path.GetDirectoryName(_exportParams.ExportFormat.OutputFileName); }
        }
        /// <summary>
        /// Result codes compared with hrCompletion in OnExportCompleted: the first marks the run
        /// Canceled, the second raises _singleRasterTileExportFailed.
        /// </summary>
        private static int BGL_E_CANCELED = -1610350073;
        private static int BGL_E_NOTENOUGHMEMORY_FOR_SINGLE_RASTERTILEEXPORT = -1610349951;
        /// <summary>
        /// The handler must not be null, because UpdateStatus calls it without a check.
        /// </summary>
        public ExportInstance(IExportStatusUpdate callbackHandler)
        {
            _statusUpdateHandler = callbackHandler;
            Reset();
        }
        /// <summary>
        /// Clears status and the two failure flags and marks the last update handled; ErrorMessage,
        /// the display message and the report progress format keep their previous values.
        /// </summary>
        public void Reset()
        {
            _statusUpdateHandled = true;
            _status = ExportStatus.NotStarted;
            _cloneFailed = false;
            _singleRasterTileExportFailed = false;
        }
        /// <summary>
        /// Initiated is pushed before validation, so the handler sees it even when the method then
        /// returns early. Every routine is awaited inside the try, so exceptions they raise,
        /// including the layout path's InvalidOperationException, become Failed with the exception
        /// message. When no branch matches, the method returns with status still Initiated.
        /// </summary>
        public async Task Export(ExportInstanceParams exportParams)
        {
            _exportParams = exportParams;
            Reset();
            _status = ExportStatus.Initiated;
            _exportRunMode = exportParams.ExportRunMode;
            UpdateStatus();
            try
            {
                // A failed path validation ends the run with no further status update.
                if (!_exportParams.ExportFormat.ValidateOutputFilePath())
                    return;
                // Deleting the alerts file first means OnExportCompleted sees only alerts written
                // by this run; it rebuilds the same path by concatenation, which matches because
                // GetTempPath ends with a separator.
                string exportWarningsFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ExportAlerts.txt");
                if (File.Exists(exportWarningsFile))
                    File.Delete(exportWarningsFile);
                // Checks run in order: layout pane with a layout source, then any presentation
                // source, then map, then report.
                if (ExportPane == ExportPane.Layout && Layout != null)
                {
                    await ExportLayoutAsync();
                    return;
                }
                if (ExportPresentation)
                {
                    await ExportPresentationAsync();
                    return;
                }
                if (ExportPane == ExportPane.Map && MapView != null)
                {
                    await ExportMapAsync();
                    return;
                }
                if (ExportPane == ExportPane.Report && Report != null)
                {
                    await ExportReportAsync();
                    return;
                }
            }
            catch (Exception ex)
            {
                _status = ExportStatus.Failed;
                ErrorMessage = ex.Message;
                UpdateStatus();
            }
        }
        /// <summary>
        /// The handler call is scheduled on the UI thread without waiting, and the closure reads
        /// the fields when it runs, so the handler sees the state at that moment rather than at
        /// scheduling time.
        /// </summary>
        private void UpdateStatus()
        {
            ArcGIS.Desktop.Internal.Mapping.Utilities.NonAwaitScheduleUIThread(() =>
            {
                _statusUpdateHandled = false;
                bool updateProcessed = _statusUpdateHandler.OnStatusUpdate(this, _cloneFailed, _singleRasterTileExportFailed);
                if (_status == ExportStatus.Canceled || _status == ExportStatus.Finished || _status == ExportStatus.Failed)
                    _statusUpdateHandled = updateProcessed;
            }, DispatcherPriority.Normal, true);
        }
        private async Task ExportMapAsync()
        {
            // Example: ResolutionX 96 and ResolutionY 150.6 give Math.Max 150.6, rounded to a
            // resolution of 151.
            _exportParams.ExportFormat.Resolution = (int)Math.Round(Math.Max(_exportParams.ResolutionX, _exportParams.ResolutionY));
            await LayoutsModule.MappingInternal.ExportMap(_exportParams.ExportFormat, _exportRunMode, this); 
        }
        /// <summary>
        /// Status flow here: Started from OnExportStarted, then Finished, Failed or a kept cancel
        /// state from the clone callback, then OnExportCompleted, which pushes the final state a
        /// second time.
        /// </summary>
        private async Task ExportPresentationAsync()
        {
            // Setting this true makes OnExportCompleted leave the status chosen by the clone
            // callback, apart from turning Cancelling into Canceled.
            _multipleFileOutput = true;
            OnExportStarted();
            IPresentationService ps = PresentationsModule.PresentationService;
            PresentationExportInput exportInput = PresentationUtils.CreateExportParams(_exportParams.ExportFormat, Presentation.URI);
            PresentationExportParams presExportParams = exportInput.PresentationExportParams;
            // The active view model is used only when it shows this same presentation, because it
            // resolves the current page.
            PresentationViewModel vm = PresentationsModule.ActiveVM;
            if (vm?.Presentation != Presentation)
                vm = null;
            AdvancedExportPageOptions options = _exportParams.PageOptions;
            string pageRange = options.PageRangeStr;
            ExportPageOptions exportOption = options.ExportPageOptions;
            // CurrentVisible becomes a one-page range with a 1-based number, for example
            // SelectedPageIndex 2 gives "3", or all pages when no matching view or selection
            // exists.
            if (exportOption == ExportPageOptions.CurrentVisible)
            {
                if (vm == null || vm.SelectedPageIndex < 0)
                    exportOption = ExportPageOptions.AllPages;
                else
                {
                    exportOption = ExportPageOptions.PageRange;
                    pageRange = (vm.SelectedPageIndex + 1).ToString();
                }
            }
            presExportParams.PageRangeOption = exportOption;
            presExportParams.SelectedPageRanges = pageRange;
            presExportParams.IncludeHiddenPages = _exportParams.IncludeHiddenPage;
            presExportParams.IncludeSpeakerNotes = _exportParams.IncludeSpeakerNotes;
            Presentation.GetPageCount();
            var pagesCheck = PresentationUtils.CheckPageRange(Presentation, exportOption, pageRange);
            // The check uses the option as originally requested, so a CurrentVisible request
            // turned into a range here is not validated.
            if (options.ExportPageOptions == ExportPageOptions.PageRange)
            {
                // at least one valid page and all pages valid.  
                // note: inputting "1000" as a PageRange is entirely valid through Advanced options, but we don't want to export an empty Presentation
                if (pagesCheck.Item2 || !pagesCheck.Item1.Any())
                {
                    _status = ExportStatus.Failed;
                    ErrorMessage = Resources.PageOutOfRangeFailure;
                    UpdateStatus();
                    return;
                }
            }
            // note: no selected feature handling applies
            bool successful = false;
            // The clone is disposed only after ExecuteInBackgroundWithFallback has finished.
            using (VirtualClone virtualRepository = new VirtualClone())
            {
                await QueuedTask.Run(() =>
                {
                    virtualRepository.CreateClone(Project.Current.GetID());
                });
                // Receives the repository id to export from; ExportFeedback.Success stays false
                // unless ExportPages returns, and an exception is stored in the feedback and turns
                // the status to Failed.
                Action<int> cloneComplete = (int repositoryID) =>
                {
                    ExportParameters exportParameters = exportInput.ExportParameters;
                    exportInput.ExportFeedback = new PresentationExportFeedback();
                    exportInput.ExportFeedback.Success = false;
                    try
                    {
                        _exportSessionID = ps.CreateExportSessionID();
                        ps.ExportPages(repositoryID, ref exportParameters, ref presExportParams, this, _exportSessionID);
                        exportInput.ExportFeedback.Success = true;
                        successful = true;
                        // A cancel requested during ExportPages keeps Cancelling or Canceled
                        // instead of being overwritten with Finished.
                        if (_status != ExportStatus.Canceled && _status != ExportStatus.Cancelling)
                            _status = ExportStatus.Finished;
                    }
                    catch (Exception ex)
                    {
                        exportInput.ExportFeedback.Exception = ex;
                        _status = ExportStatus.Failed;
                    }
                    _displayMessage = null;
                    UpdateStatus();
                };
                // No cancel callback is passed for presentations; Cancel can still be called
                // directly and uses _exportSessionID.
                await virtualRepository.ExecuteInBackgroundWithFallback(cloneComplete, null,
                     PresentationRes.PresentationLiteral, Resources.ExportDockPaneExportInProgress, Resources.ExportDockPaneExportCancelling);
            }
            // Passes 0 for success and 1 otherwise; because this is a presentation, the code only
            // matters for the cancellation and warnings checks in OnExportCompleted.
            OnExportCompleted(successful ? 0 : 1);
        }
        private async Task ExportLayoutAsync()
        {
            if (Layout == null)
                throw new InvalidOperationException("Invalid layout for exporting.");
            long[] pageIds = null;
            _multipleFileOutput = false;
            IReadOnlyList<long> selectedOIDs = null;
            // Preparation runs on the queued thread: time stamp, map series page ids, optional
            // clearing of the index feature selection, and the multi-file flag.
            await QueuedTask.Run(async () =>
            {
                LayoutsModule.LayoutService.ApplyTimeStamp(Project.Current.GetID(), Layout.URI, isPrintCommand: false);
                if (_exportParams.MapSeriesExportOptions != null)
                {
                    // Only gather page ids for multi-page export
                    pageIds = await _exportParams.MapSeriesExportOptions.GetPageIds(Layout, _exportParams.MapSeriesExportOptions.DoOrderPagesByGrouping);
                    // An empty page list throws here, and Export's catch turns that into Failed.
                    if (pageIds == null || !pageIds.Any())
                        throw new InvalidOperationException(Resources.NoMapSeriesPagesSelectedForExport);
                }
                // if the export intends to worry about selected index features only, clear the selection and restore it afterwards
                if (Layout.MapSeries != null && _exportParams?.MapSeriesExportOptions?.ExportPages == ExportPages.SelectedIndexFeatures &&
                    _exportParams?.MapSeriesExportOptions?.ShowSelectedSymbology == false)
                {
                    selectedOIDs = LayoutUtil.ClearMapSeriesFeatureSelection(Layout);
                }
                // A cancel requested during preparation skips the URI and multi-file setup.
                if (Status != ExportStatus.Cancelling && Status != ExportStatus.Canceled)
                {
                    if (_exportParams.MapSeriesExportOptions != null)
                    {
                        _exportParams.MapSeriesExportOptions.URI = Layout.URI; // Set URI for export to work correctly.
                        // Example: five pages exported as separate files set this true, so
                        // OnExportCompleted leaves the status alone until the progress callback
                        // for page 5 of 5 clears the flag.
                        _multipleFileOutput = _exportParams.MapSeriesExportOptions.ExportFileOptions != ExportFileOptions.ExportAsSinglePDF && 1 < pageIds.Count();
                    }
                }
            });
            // Stopping here still restores any cleared selection before returning.
            if (Status == ExportStatus.Cancelling || Status == ExportStatus.Canceled || Status == ExportStatus.Failed)
            {
                // restore selected index features if we cleared selection earlier
                if (selectedOIDs != null)
                    await QueuedTask.Run(() =>
                    {
                        LayoutUtil.RestoreMapSeriesFeatureSelection(Layout, selectedOIDs);
                    });
                return;
            }
            // Background mode clones the project for this layout and runs PerformExport with the
            // clone's repository id.
            if (_exportRunMode == ExportRunMode.Background)
            {
                using (VirtualClone virtualRepository = new VirtualClone())
                {
                    await QueuedTask.Run(async () =>
                    {
                        virtualRepository.CreateClone(Project.Current.GetID(), Layout.URI);
                    });
                    Action<int> cloneComplete = (int repositoryID) =>
                    {
                        // The export runs whether or not the clone succeeded. With a good clone,
                        // made after the selection was cleared, the live selection can be restored
                        // at once; otherwise restoration waits until PerformExport returns. Both
                        // restorations are queued and not awaited.
                        _cloneFailed = repositoryID < 1;
                        if (!_cloneFailed)
                        {
                            // restore selected index features after cloning if we cleared selection earlier
                            if (selectedOIDs != null)
                                QueuedTask.Run(() =>
                                {
                                    LayoutUtil.RestoreMapSeriesFeatureSelection(Layout, selectedOIDs);
                                });
                        }
                        PerformExport(repositoryID, pageIds);
                        if (_cloneFailed)
                        {
                            // restore selected index features after cloning if we cleared selection earlier
                            if (selectedOIDs != null)
                                QueuedTask.Run(() =>
                                {
                                    LayoutUtil.RestoreMapSeriesFeatureSelection(Layout, selectedOIDs);
                                });
                        }
                    };
                    await virtualRepository.ExecuteInBackgroundWithFallback(cloneComplete, OnCancel, Resources.Export,
                        Resources.ExportDockPaneExportInProgress, Resources.ExportCanceling);
                }
            }
            else if (_exportRunMode == ExportRunMode.Foreground)
            {
                try
                {
                    Action doExport = () =>
                    {
                        PerformExport(Project.Current.GetID(), pageIds);
                    };
                    ExportDialogHelper.ShowExportDialog(Resources.Export, Resources.ExportDockPaneExportInProgress, Resources.ExportCanceling,
                        doExport, OnCancel);
                }
                finally
                {
                    // restore selection if export was canceled halfway through, for example
                    if (selectedOIDs != null)
                        QueuedTask.Run(() =>
                        {
                            LayoutUtil.RestoreMapSeriesFeatureSelection(Layout, selectedOIDs);
                        });
                }
            }
        }
        /// <summary>
        /// Chooses the map series overload when map series options exist; the status moves only
        /// through the callbacks on this instance, and the elapsed time is logged only when the
        /// event log is enabled.
        /// </summary>
        private void PerformExport(int repositoryID, long[] pageIds)
        {
            System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
            // EventLog timing here to help find performance concerns that we can't trace easily ourselves, beyond user timing.
            // Note that we won't be able to trace the root cause of slow exports in this method.
            if (EventLog.IsEnabled)
            {
                EventLog.Write(EventLog.EventType.Information, $"Start layout export", "ExportInstance.ExportLayoutAsync", "");
                sw.Start();
            }
            if (_exportParams.MapSeriesExportOptions != null)
            {
                Layout.ExportInternal(repositoryID, _exportParams.ExportFormat, _exportParams.MapSeriesExportOptions, pageIds, this);
            }
            else
                Layout.ExportInternal(repositoryID, _exportParams.ExportFormat, this);
            if (EventLog.IsEnabled)
            {
                sw.Stop();
                EventLog.Write(EventLog.EventType.Information, $"Finished layout export", "ExportInstance.ExportLayoutAsync", "", (uint)sw.ElapsedMilliseconds);
            }
        }          
        private async Task ExportReportAsync()
        {
            if (Report == null)
                return;
              
          
            using (VirtualClone virtualRepository = new VirtualClone())
            {
                // The time stamp is applied before the whole project is cloned, so the clone
                // includes it.
                await QueuedTask.Run(() =>
                {
                    LayoutsModule.LayoutService.ApplyTimeStamp(Project.Current.GetID(), Report.URI, isPrintCommand: false);
                    virtualRepository.CreateClone(Project.Current.GetID());
                    if (Status == ExportStatus.Cancelling )
                        return;
                });
                // Cancel or failure during cloning ends the run here with no final status update
                // from this method.
                if (Status == ExportStatus.Cancelling || Status == ExportStatus.Canceled || Status == ExportStatus.Failed)
                    return;
                ExportPageOptions pageOpt = _exportParams.PageOptions.ExportPageOptions;
                // CurrentVisible is treated as all pages for reports.
                if (pageOpt == ExportPageOptions.CurrentVisible)
                    pageOpt = ExportPageOptions.AllPages;
                // Skips the export if a cancel arrived after cloning; errors from
                // Report.ExportInternal set ErrorMessage and Failed and push an update straight
                // away.
                Action<int> reportExport = (int repositoryID) =>
                {
                    _cloneFailed = (repositoryID < 1);
                    if (Status == ExportStatus.Cancelling  || Status == ExportStatus.Canceled)
                        return;
                    try
                    {
                        Report.ExportInternal(repositoryID, _exportParams.ExportFormat, this,
                            _exportParams.PageOptions.StartingPageNumberLabelOffset,
                            _exportParams.PageOptions.TotalPageNumberOverride,
                            pageOpt, _exportParams.PageOptions.PageRangeStr, preserveReportFilters: true, additionalSQLQuery: null);

                    }
                    catch (Exception exReport) // new report.ExportXXX can throw
                    {
                        ErrorMessage = exReport.Message;
                        _status = ExportStatus.Failed;
                        UpdateStatus();
                    }
                };
                await virtualRepository.ExecuteInBackgroundWithFallback(reportExport, OnCancel,
                     Resources.Export, Resources.ExportDockPaneExportInProgress, Resources.ExportCanceling);
            }
        }
        /// <summary>
        /// Called by the export services through the callback interface and directly by the
        /// presentation path; it clears both messages before marking the run Started.
        /// </summary>
        public void OnExportStarted()
        {
            ErrorMessage = "";
            _displayMessage = "";
            _status = ExportStatus.Started;
            UpdateStatus();
        }
        /// <summary>
        /// Wraps Cancel as a parameterless action for the background and dialog cancel callbacks.
        /// </summary>
        private async void OnCancel()
        {
            await Cancel();
        }
        /// <summary>
        /// Cancelling is set first so that callbacks already running see it. The service's cancel
        /// call runs on the queued thread, and its exceptions are swallowed. Presentations are
        /// reached only when the pane is neither Layout nor Report, and every other case goes to
        /// the map cancel. No status update is pushed here; Canceled comes later from
        /// OnExportCompleted.
        /// </summary>
        public async Task Cancel()
        {
            _status = ExportStatus.Cancelling;
            if (ExportPane == ExportPane.Layout)
            {
                await QueuedTask.Run(() => { 
                    try
                    {
                        LayoutsModule.LayoutService.CancelExport();
                    }
                    catch
                    { }
                });
            }
            else if (ExportPane == ExportPane.Report)
            {
                await QueuedTask.Run(() => {
                    try
                    {
                        ReportsModule.ReportService.CancelExportReport();
                    }
                    catch
                    { }
                });
            }
            else if (ExportPresentation)
            {
                if (_exportSessionID < 0)
                    return;
                await QueuedTask.Run(() => {
                    try
                    {
                        PresentationsModule.PresentationService.CancelExport(_exportSessionID);
                    }
                    catch
                    { }
                });
            }
            else
            {
                await QueuedTask.Run(() => { 
                    try
                    {
                        LayoutsModule.MappingInternal.CancelExport();
                    }
                    catch
                    { }
                });
            }
        }
        /// <summary>
        /// Example: with single-file output, status InProgress, code 0 and an alerts file of 120
        /// bytes, the status becomes Finished and then FinishedWithWarnings; a nonzero code gives
        /// Failed, and Cancelling always becomes Canceled.
        /// </summary>
        public void OnExportCompleted(int hrCompletion)
        {
            if (_status == ExportStatus.Cancelling || hrCompletion == BGL_E_CANCELED)
                _status = ExportStatus.Canceled;
            if (hrCompletion == BGL_E_NOTENOUGHMEMORY_FOR_SINGLE_RASTERTILEEXPORT)
                _singleRasterTileExportFailed = true;
            if (!ExportPresentation && !_multipleFileOutput)
            {
                if (_status == ExportStatus.Started || _status == ExportStatus.InProgress)
                    _status = (hrCompletion == 0 ? ExportStatus.Finished : ExportStatus.Failed);
            }
            // Warnings are checked only for zero result codes and single-file output, and an empty
            // alerts file leaves Finished as it is.
            if (!_multipleFileOutput && File.Exists(System.IO.Path.GetTempPath() + "ExportAlerts.txt") && hrCompletion == 0)
            {
                if (_status == ExportStatus.Started || _status == ExportStatus.InProgress || _status == ExportStatus.Finished)
                {
                    FileInfo fi = new FileInfo(System.IO.Path.GetTempPath() + "ExportAlerts.txt");
                    if ((fi?.Length ?? 0) > 0)
                        _status = ExportStatus.FinishedWithWarnings;
                }
            }
            if (!ExportPresentation)
                _displayMessage = null;
            UpdateStatus();
        }

        /// <summary>
        /// Always reports false to the caller.
        /// </summary>
        public bool IsMapSeriesExport()
        {
            return false;
        }

        public void OnMapSeriesExport(string fileName, AdvancedExportParams advancedExportParams,
           AdvancedMapSeriesParams advancedMapSeriesParams)
        {
            // No update necessary for this feedback
        }

        public void OnAnimationExportFrame(double frameIndex)
        {
            // No update necessary for this feedback
        }
        /// <summary>
        /// Returns true, with no update, once cancellation has been requested, and false otherwise.
        /// The first progress call turns Started into InProgress. Negative presentation values
        /// return before any update, after that transition has happened.
        /// </summary>
        public bool UpdateProgressorStatus(int pageNum, int numPages)
        {
            if (Status == ExportStatus.Canceled || Status == ExportStatus.Cancelling)
                return true;
            if (Status == ExportStatus.Started)
                _status = ExportStatus.InProgress;
            if (ExportPresentation)
            {
                if (pageNum < 0 || numPages < 0)
                    return false;
            }
            if (ExportPane == ExportPane.Report)
            {
                if (pageNum >= 0)
                {
                    // Example: in the Exporting state, page 4 of 20 fills the format with 4 and
                    // 20; the Generating and unknown states pass only the page number.
                    switch (_reportExportState)
                    {
                        case ExportProgress.AddingToRepo:
                        case ExportProgress.Exporting:
                        case ExportProgress.DeletingFromRepo:
                            _displayMessage = string.Format(_reportExportMessageFormat, pageNum, numPages);
                            break;
                        case ExportProgress.PrepareNonOIDData:
                            _displayMessage = _reportExportMessageFormat;
                            break;
                        case ExportProgress.Generating:
                        default:
                            _displayMessage = string.Format(_reportExportMessageFormat, pageNum);
                            break;
                    }
                }
                else
                    UpdateProcessingFormat(pageNum);
            }
            else
            {
                // Non-report progress reads like "3/10"; reaching page 10 of 10 clears the
                // multi-file flag so OnExportCompleted can set the final status.
                _displayMessage = string.Format("{0}/{1}", pageNum, numPages);
                if (pageNum == numPages)
                    _multipleFileOutput = false; // Show completion message for last page.
            }
            UpdateStatus();
            return false;
        }
        /// <summary>
        /// Ignores values of zero or more; a negative value is cast to ExportProgress, and any
        /// value without its own case gets the generating format.
        /// </summary>
        private void UpdateProcessingFormat(int progressState)
        {
            if (progressState < 0)
            {
                try
                {
                    _reportExportState = (ExportProgress)progressState;
                    switch (_reportExportState)
                    {
                        case ExportProgress.AddingToRepo:
                            _reportExportMessageFormat = ReportRes.ExportProgressAddingFmt;
                            break;
                        case ExportProgress.Exporting:
                            _reportExportMessageFormat = ReportRes.ExportProgressExportingFmt;
                            break;
                        case ExportProgress.DeletingFromRepo:
                            _reportExportMessageFormat = ReportRes.ExportProgressDeletingFmt;
                            break;
                        case ExportProgress.PrepareNonOIDData:
                            _reportExportMessageFormat = ReportRes.ExportProgressPrepareNonOIDData;
                            break;
                        case ExportProgress.Generating:
                        default:
                            _reportExportMessageFormat = ReportRes.ExportProgressFmt;
                            break;
                    }
                }
                catch (Exception) { }
            }
        }        
    }
}
