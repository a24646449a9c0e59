using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Events;
using ArcGIS.Desktop.Internal.Core.Operations;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Internal.Reports.Ribbon;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports.Events;
using ServiceContracts;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using ConnectionStatus = ArcGIS.Desktop.Mapping.ConnectionStatus;
using ReportPaneViewModel = ArcGIS.Desktop.Internal.Reports.ReportPaneViewModel;
using Utilities = ArcGIS.Desktop.Internal.Mapping.Utilities;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Reports
{
  /// <summary>
  /// Provides functionality and tasks related to report generation.
  /// </summary>
  public sealed class ReportsModule : ArcGIS.Desktop.Framework.Contracts.Module, IReportSync, IReportsModuleInternal
  {
    private static ReportsModule _this;
    private readonly ConcurrentDictionary<string, Report> _reports = new ConcurrentDictionary<string, Report>();
    private static IReportService _reportService = null;

    internal ReportsModule()
    {
      _this = this;
    }

    #region IReportService

    internal static IReportService ReportService
    {
      get
      {
        if (_reportService == null)
        {
          _reportService = ServiceManager.Find<IReportService>();
        }
        return _reportService;
      }
    }

    private void AdviceSync()
    {
      //register this callback
      if (ReportService is IDesktopServiceRegisterSync sync)
        sync.Advise(this);
    }

    #endregion

    #region IDesktopMapSync

    private ILayoutSync LayoutSync
    {
      get
      {
        return LayoutsModule.Current;
      }
    }

    private IElementSync ElementSync
    {
      get
      {
        return LayoutsModule.Current;
      }
    }

    #endregion

    protected override bool Initialize()
    {
      bool success = base.Initialize();
      if (!success)
        return false;

      AdviceSync();
      ProjectClosedEvent.Subscribe(OnProjectClosed, false);
      ProjectClosingEvent.Subscribe(OnProjectClosing, false);
      PortalProjectUpdateEvent.Subscribe(PortalProjectUpdate, false);

      // Force load layouts module
      FrameworkApplication.FindModule("esri_layouts");

      return true;
    }

    protected override void Uninitialize()
    {
      base.Uninitialize();

      // unload the report controller

      _reports?.Clear();

      ProjectClosedEvent.Unsubscribe(OnProjectClosed);
      ProjectClosingEvent.Unsubscribe(OnProjectClosing);
      PortalProjectUpdateEvent.Unsubscribe(PortalProjectUpdate);
    }

    protected override void OnPaneActivated(Pane incomingPane)
    {
      ReportHook.ActivateHookOnLayout();

      base.OnPaneActivated(incomingPane);
      LayoutsModule.OnPaneActivatedInternal(incomingPane);
    }

    protected override void OnPaneClosed(Pane pane)
    {
      base.OnPaneClosed(pane);
      LayoutsModule.Current?.OnPaneClosedInternal(pane, false);
    }

    protected override void OnPaneClosing(Pane pane, CancelRoutedEventArgs e)
    {
      base.OnPaneClosing(pane, e);

      var reportPane = pane as ReportPaneViewModel;
      if (reportPane is not null && reportPane.Report is not null)
      {
        var report = reportPane.Report;
        if (report.IsTemplate) // if its a teplate and its dirty, prompt the user to save
        {
          if (report.IsTemplateDirty)
          {
            // Cancel this close first; the prompt runs afterwards and closes the pane itself once
            // the template has been saved or discarded.
            e.Cancel = true;
            // defer the prompt, if we show now
            // we end with a template that is no longer shown on the
            // screen but still loaded
            Util.NonAwaitCall(() =>
                                  PromptAndSaveReportTemplate(report, pane, true));
            // Returning here skips LayoutsModule's closing handling. It runs later, when
            // PromptAndSaveReportTemplate calls pane.Close() a second time and the dirty flag has
            // already been reset.
            return;
          }
          else // remove template from found reports
          {
            // A clean template pane is closing, so the template is dropped from _reports, from the
            // external layouts and from the service. Ordinary reports stay registered after their
            // panes close.
            if (!string.IsNullOrEmpty(report?.URI))
              RemoveReportTemplate(report.URI);
          }
        }
      }

      LayoutsModule.Current?.OnPaneClosingInternal(pane, e);
    }

    public static ReportsModule Current
    {
      get
      {
        if (FrameworkApplication.FindModule("esri_reports_module") is not ReportsModule module)
          throw new Exception("Extension configuration error. Failed to find module.");

        return module;
      }
    }

    /// <summary>
    /// Gets the list of Reports for the current project.
    /// </summary>
    /// <value>
    /// Report list.
    /// </value>
    internal static IList<Report> Reports
    {
      get
      {
        var list = _this?._reports?.Values?.ToList() ?? new List<Report>();
        list.Sort((r1, r2) => string.Compare(r1.Name, r2.Name));
        return list.AsReadOnly();
      }
    }

    /// <summary>
    /// Create a new report.
    /// </summary>
    /// <param name="projectId">a unique id of the current project</param>
    /// <param name="name">report name</param>
    /// <param name="reportDataSource">report data source</param>
    /// <param name="page">report page payload</param>
    /// <param name="statProperties">report statics properties</param>
    /// <param name="templatePath">report template path</param>
    /// <param name="styling">report styling xml definition</param>
    /// <returns></returns>
    internal Report CreateReport(int projectId, string name, CIMReportDataSource reportDataSource, CIMPage page, CIMReportElementFieldProperties[] statProperties, string templatePath, string styling)
    {
      Interop.ThrowOnWrongThread();

      string props = null;
      if (statProperties != null)
        props = statProperties.SerializeCartoXObject();

      // create the report
      var reportPath =
        ReportService.CreateReport(projectId, name,
                                   reportDataSource.ToXml(),
                                   page.ToXml(),
                                   props,
                                   templatePath, styling);

      // The service calls back into IReportSync.OnReportCreated, which fills _reports. The lookup
      // finds the report only if that callback has run before CreateReport returns. Otherwise it
      // yields null and no project item is added.
      var report = GetReport(reportPath);

      if (report is not null)
      {
        // This is a static flag shared across the module. Only this path sets it, and nothing here
        // clears it.
        NewReport = true;
        ProjectOperationHelpers.AddProjectItem("Report", report.URI, report.Name, "");
      }

      return report;
    }

    /// <summary>
    /// Retrieve the report controller object from a URI.
    /// </summary>
    /// <param name="reportUri">report URI</param>
    /// <returns>report object</returns>
    internal Report GetReport(string reportUri)
    {
      Report report = null;
      if (!string.IsNullOrEmpty(reportUri))
        _reports?.TryGetValue(reportUri, out report);
      return report;
    }


    /// <summary>
    /// Load the report definiton from a report file path.
    /// </summary>
    /// <param name="reportPath">report path</param>
    /// <returns></returns>
    internal Report LoadReportModel(string reportPath)
    {
      Interop.ThrowOnWrongThread();

      // The report is already registered, so the service is not asked to open it again.
      var report = GetReport(reportPath);
      if (report is not null)
        return report;

      //call the service
      Trace.WriteLine($"Opening Report: {reportPath}");
      // The service's sync callback (OnReportCreated) registers the report under its URI, which is
      // why the second GetReport below is expected to find it.
      ReportService.OpenReport(Project.Current.GetID(), reportPath);

      //sync back will create an instance of this report .... just run through the
      //process again and find it.
      return GetReport(reportPath);
    }

    /// <summary>
    /// Remove a report from the report collection
    /// </summary>
    /// <param name="reportUri">uri of report</param>
    internal void RemoveReport(string reportUri)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      if (string.IsNullOrWhiteSpace(reportUri))
        return;

      // The local _reports entry is not touched here. IReportSync.OnReportRemoved removes it when
      // the service calls back, so both paths stay consistent.
      ReportService.RemoveReport(Project.Current.GetID(), reportUri, false);

      //defer to OnReportRemoved to update our copy
    }

    /// <summary>
    /// Duplicates a report in the project: copies the backing datasource, the layout file
    /// and report grid file(s). Copies will have '1' appended to the name or '2' if already
    /// there. The new copy will be in the project and will be returned ready to open.
    /// </summary>
    /// <param name="sourceReportUri">The URI of the report to copy.</param>
    /// <returns>URI for the new report or null if there was a problem.</returns>
    internal string CopyReport(string sourceReportUri)
    {
      Interop.ThrowOnWrongThread();

      if (string.IsNullOrWhiteSpace(sourceReportUri))
        return null;

      return ReportService.CopyReport(Project.Current.GetID(), sourceReportUri);
    }
    internal void ExportReport(string reportUri)
    {
    }

    /// <summary>
    /// Find a Report object for a given Layout object
    /// </summary>
    /// <param name="layout">The layout object</param>
    /// <returns>Report object if found otherwise null</returns>
    internal static Report FindReport(Layout layout)
    {
      return _this?._reports?.Values?.FirstOrDefault(report => report.Layout == layout);
    }

    internal static List<int> ValidListofOfNumPreviewPages
    {
      get
      {
        return _validNumOfPreviewPages;
      }
    }

    private static List<int> _validNumOfPreviewPages = new List<int>() { 25, 50, 100, 250, 500 };
    private static bool _reloadReport = false;
    internal static bool NewReport { get; set; } = false;

    #region Pane Events

    #region Events handlers
    protected override void OnPaneOpened(Pane pane)
    {
      base.OnPaneOpened(pane);

      LayoutsModule.Current?.OnPaneOpenedInternal(pane);
    }

    /// <summary>
    /// Templates are handled in dictionary order, one prompt at a time. The first Cancel aborts the
    /// project close, leaving any templates not yet reached still dirty.
    /// </summary>
    private async Task OnProjectClosing(ProjectClosingEventArgs e)
    {
      if (_reports != null)
      {
        foreach (KeyValuePair<string, Report> kvp in _reports)
        {
          if (kvp.Value is not null && kvp.Value.IsTemplate &&
              kvp.Value.IsTemplateDirty) // if there is a dirty template opened, prompt to save
          {
            // ConfigureAwait(true) resumes on the captured context, so setting e.Cancel and
            // resetting template state happen back on the calling thread.
            if (!await PromptAndSaveReportTemplate(kvp.Value).ConfigureAwait(true))
            {
              e.Cancel = true;
              return;
            }

            // The dirty flag is cleared after "Yes" and after "No" alike, so the same template is
            // not prompted for again during this close.
            kvp.Value.ResetTemplateDirtyState();
          }
        }
      }
    }

    /// <summary>
    /// Disposes every report and empties the map so nothing from the closed project survives into
    /// the next one.
    /// </summary>
    private void OnProjectClosed(ProjectEventArgs obj)
    {
      // release project reports (should already be cleared)

      if (_reports != null)
      {
        foreach (KeyValuePair<string, Report> kvp in _reports)
        {
          kvp.Value?.Dispose();
        }
        _reports.Clear();
      }

    }

    /// <summary>
    /// _reloadReport records whether the previous event reported an update in progress. TOCs are
    /// refreshed only on the transition from in progress to finished. Repeated in-progress events
    /// return early without changing the flag.
    /// </summary>
    private void PortalProjectUpdate(PortalProjectUpdateEventArgs args)
    {
      if (_reloadReport && args.IsUpdating)
        return;

      if (_reloadReport && !args.IsUpdating && _reports != null)
      {
        ReportUtilities.BlindCatchStartOnUIThread(() =>
                                                  {
                                                    foreach (KeyValuePair<string, Report> kvp in _reports)
                                                    {
                                                      // Runs on the UI thread because RefreshTOCs touches
                                                      // pane content.
                                                      kvp.Value.RefreshTOCs(true, kvp.Value.ActiveSection);
                                                    }
                                                  });
      }
      _reloadReport = args.IsUpdating;
    }

    /// <summary>
    /// Returns false when the user cancels the dialog or the save fails, and true for "No" or a
    /// successful save. Callers treat false as "abort the close".
    /// </summary>
    internal static async Task<bool> PromptAndSaveReportTemplate(Report report, Pane pane = null,
                                                                 bool closePane = false)
    {
      var success = true;
      var result = DialogManager.ShowMessageBox(
                                                string.Format(Internal.Reports.LocalResources.ReportRes
                                                                                .ReportTemplateSaveMessage,
                                                              report.Name),
                                                Internal.Reports.LocalResources.ReportRes
                                                        .ReportTemplateSaveTitle, MessageBoxButton.YesNoCancel,
                                                MessageBoxImage.Question);
      if (result == MessageBoxResult.Cancel)
        return false;

      if (result == MessageBoxResult.Yes)
      {
        success = await ReportCommands.SaveCustomReportTemplate(report);
      }

      // The pane is closed only when closePane is set and the save did not fail. The dirty flag is
      // reset first so the repeated OnPaneClosing call takes the clean-template path.
      if (closePane && pane != null && success)
      {
        report.ResetTemplateDirtyState();
        pane.Close();
      }
      return success;
    }

    internal void RemoveReportTemplate(string reportPath)
    {
      if (string.IsNullOrEmpty(reportPath))
        return;
      // Fire and forget. Removal from _reports, from the layouts and from the service happens on
      // the queued worker thread, and any exception is swallowed by BlindCatchNonAwait.
      ReportUtilities.BlindCatchNonAwait(async () =>
                                         {
                                           await QueuedTask.Run(() =>
                                                                {
                                                                  var report = (Report)null;
                                                                  _reports.TryRemove(reportPath, out report);
                                                                  LayoutsModule.Current.RemoveExternalLayout(reportPath);
                                                                  // The project may already be gone when this is
                                                                  // called during shutdown. In that case only local
                                                                  // state is cleaned up.
                                                                  if (Project.Current is not null)
                                                                    ReportService.RemoveReportTemplate(Project.Current.GetID(), reportPath);
                                                                });
                                         });
    }
    #endregion

    protected override void OnPaneDeactivated(Pane outgoingPane)
    {
      ReportHook.DeactivateHookFromLayout();
      base.OnPaneDeactivated(outgoingPane);
      LayoutsModule.Current?.OnPaneDeactivatedInternal(outgoingPane);
    }

    /// <summary>
    /// create a new report template at the default location.
    /// </summary>
    /// <param name="projectId"></param>
    /// <returns>new <see cref="Report"/> object</returns>
    internal Report CreateReportTemplate(int projectId)
    {
      Interop.ThrowOnWrongThread();

      // This checks for the shipped "untitled.rptt" under the install's
      // Resources\Reports\Templates folder before asking the service to create a template. If the
      // file is missing, the method logs an error and returns null.
      if (!File.Exists(LayoutUtil.SafeCombine(LayoutUtil.SafeCombine(Util.GetInstallDir(), "Resources", "Reports", "Templates"), "untitled.rptt")))
      {
        Utilities.LogError("The default custom template file is missing.");
        return null;
      }

      var reportPath = string.Empty;
      try
      {
        reportPath = ReportService.CreateReportTemplate(projectId);
      }
      catch
      {
        Utilities.LogError("CreateReportTemplate() - failed to create report template");
      }

      return GetReport(reportPath);
    }

    internal Report OpenReportTemplate(int projectId, string templatePath)
    {
      Interop.ThrowOnWrongThread();

      var reportPath = string.Empty;
      try
      {
        reportPath = ReportService.OpenReportTemplate(projectId, templatePath);
      }
      catch
      {
        Utilities.LogError("OpenReportTemplate() - failed to open report template");
      }
      return GetReport(reportPath);
    }
    #endregion

    #region IReportSync

    void IReportSync.OnReportCreated(int projectID, string reportPath, string reportXML,
                                     ConnectionStatus status, bool fireEvent, bool isTemplate, string templateFile)
    {
      Interop.ThrowOnWrongThread();

      // The entry is stored under report.URI, but the other callbacks look reports up by
      // reportPath. Those lookups succeed only when the two strings match.
      var report = new Report(projectID, reportPath);
      // Assignment by indexer replaces any earlier entry with the same URI instead of throwing on
      // a duplicate.
      _reports[report.URI] = report;
      // The layout is registered with the layouts module before the per-report sync runs, so later
      // element callbacks for this path can be routed.
      LayoutsModule.Current.AddExternalLayout(report.Layout);
      report.ReportSync.OnReportCreated(projectID, reportPath, reportXML, status, fireEvent, isTemplate, templateFile);
    }

    void IReportSync.OnReportRemoved(int projectID, string reportPath)
    {
      // Pane closing and the removal event are both marshalled to the UI thread, while the
      // dictionary entry is removed right away on the calling thread.
      Utilities.NonAwaitScheduleUIThread(() => LayoutsModule.CloseOpenPanes(reportPath), DispatcherPriority.Normal, true);

      var report = (Report)null;
      // If the path was unknown, report stays null and ReportRemovedEvent is still published with
      // a null report.
      _reports.TryRemove(reportPath, out report);

      Utilities.NonAwaitScheduleUIThread(() => ReportRemovedEvent.Publish(new ReportUpdatedEventArgs(report)), DispatcherPriority.Normal, true);
    }

    void IReportSync.OnReportRenamed(int projectID, string reportPath, string newName)
    {
      var report = GetReport(reportPath);
      if (report is null)
        return;

      report.ReportSync.OnReportRenamed(projectID, reportPath, newName);

      // The report name is sort of part of its layout
      ((IProjectItemEdit)report.ProjectItem)?.SetName(newName);

      var reportPanes = FrameworkApplication.Panes.GetReportPanes(reportPath);
      if (reportPanes is not null)
      {
        foreach (var r in reportPanes)
        {
          r.Caption = newName;
        }
      }
    }

    void IReportSync.OnReportDataSourceChanged(int projectID, string reportPath, string reportSectionName,
                                               string uri, ConnectionStatus status)
    {
      var report = GetReport(reportPath);
      if (report is null)
        return;

      report.ReportSync.OnReportDataSourceChanged(projectID, reportPath, reportSectionName, uri, status);
    }

    void IReportSync.OnReportRelatedDataSourceChanged(int projectID, string reportPath, string reportSectionName,
                                                      string dataSourceXml, string relateName, ConnectionStatus status)
    {
      var report = GetReport(reportPath);
      if (report is null)
        return;

      report.ReportSync.OnReportRelatedDataSourceChanged(projectID, reportPath, reportSectionName, dataSourceXml, relateName, status);
    }

    void IReportSync.OnReportSectionChanged(int projectID, string reportPath, string reportSectionName,
                                            ICIMPayload reportSectionPayload, ICIMPayload pagePayload,
                                            ReportSectionUpdateHint updateHint, ICIMPayload reportPayload)
    {
      Interop.ThrowOnWrongThread();
      var elementNames = new[] { reportSectionName };
      //Check the hints
      if (updateHint != ReportSectionUpdateHint.Columns)
        LayoutSync.OnPageChanged(projectID, reportPath, pagePayload, PageUpdateHint.Other, elementNames);
      ElementSync.OnElementsUpdated(projectID, reportPath, elementNames, new[] { reportSectionPayload });
      //Do we need to explicitly resize?
      if (updateHint.HasFlag(ReportSectionUpdateHint.SectionHeight))
        ElementSync.OnElementPlacementChanged(projectID, reportPath, elementNames, true);

      // The datasource, columns and collection on the ReportSection are constructed from the other CIM payloads here :(
      var report = GetReport(reportPath);
      // The ordinary layout and element sync above run even when the report is not registered.
      // Only the report-level sync and TOC refresh are skipped.
      report?.ReportSync.OnReportSectionChanged(projectID, reportPath, reportSectionName, reportSectionPayload,
                                                pagePayload, updateHint, reportPayload);

      // None and DefQuery-only hints change nothing the TOC shows, so no UI-thread work is queued
      // for them.
      if (updateHint != ReportSectionUpdateHint.None && updateHint != ReportSectionUpdateHint.DefQuery && report is not null)
      {
        // The updating of the TOC reading from report.ActiveSection and MUST happen on the
        // UI thread to avoid 'collection was modified' exceptions
        ReportUtilities.BlindCatchStartOnUIThread(() =>
                                                  {
                                                    // If there is a TOC for the report update it
                                                    report.ForEachReportPane(pane =>
                                                    {
                                                      if (updateHint.HasFlag(ReportSectionUpdateHint.Collection))
                                                        pane.RefreshTOC(false);
                                                    });
                                                    // A Collection change on the selected section is
                                                    // handled by reselecting the element, which rebuilds
                                                    // its columns in the viewer.
                                                    if (updateHint.HasFlag(ReportSectionUpdateHint.Collection))
                                                    {
                                                      // If this is the curently selected report section in the viewer,
                                                      //  refresh the selected element... which means new columns if RS is a TS
                                                      var element = report.Layout?.FindElement(reportSectionName);
                                                      report.Layout?.SelectElement(element);
                                                    }

                                                    // If more things are ever needed to be refreshed on the selected report section do it here...
                                                    report.SyncActiveReportSection();
                                                  });
      }
    }

    void IReportSync.OnElementsUpdated(int projectID, string reportPath, string[] elementNames,
                                       ICIMPayload[] elementPayloads)
    {
      //pass along to Layout Sync
      ElementSync.OnElementsUpdated(projectID, reportPath, elementNames, elementPayloads);

      var report = GetReport(reportPath);
      if (report is null)
        return;

      //Report Sync
      report.ReportSync.OnElementsUpdated(projectID, reportPath, elementNames, elementPayloads);
      // If there is a TOC for the report update it
      ReportUtilities.BlindCatchStartOnUIThread(() => report.RefreshTOCs(false));
    }

    void IReportSync.OnElementsInserted(int projectID, string reportPath, string[] elementNames, string[] elementXMLs,
                                        string groupElementName, int[] indices)
    {
      // insertion already happened on client due to deserialization when data source are created.
      ElementSync.OnElementsInserted(projectID, reportPath, elementNames, elementXMLs, groupElementName, indices, true, false);

      var report = GetReport(reportPath);
      if (report is null)
        return;

      // If there is a TOC for the report update it
      ReportUtilities.BlindCatchStartOnUIThread(() => report.RefreshTOCs(false));
    }

    void IReportSync.OnElementsDeleted(int projectID, string reportPath, string[] elementNames,
                                       bool isGroupingOperation)
    {
      //Client-side modifications--not required (Remove will force redraw)
      ElementSync.OnElementsDeleted(projectID, reportPath, elementNames, isGroupingOperation);

      var report = GetReport(reportPath);
      if (report is null)
        return;

      // If there is a TOC for the report update it
      ReportUtilities.BlindCatchStartOnUIThread(() => report.RefreshTOCs(false));
    }

    void IReportSync.OnReportSectionElementMoved(int projectID, string reportPath, string elementName, int newIndex)
    {
      var report = GetReport(reportPath);
      if (report is null)
        return;

      //move on client-side
      report.Layout.MoveElement(elementName, newIndex);

      //cascade down the report sync calls pass along to Layout Sync
      report.ReportSync.OnReportSectionElementMoved(projectID, reportPath, elementName, newIndex);

      // If there's a report pane open for the report
      var element = report.Layout?.FindElement(elementName) as ReportSectionElement;
      // If there is a TOC for the report update it
      ReportUtilities.BlindCatchStartOnUIThread(() => report.RefreshTOCs(false, element));
    }

    void IReportSync.OnReportPageHeightChanged(int projectID, string reportPath, double newHeight)
    {
      var report = GetReport(reportPath);
      if (report is null)
        return;

      report.ReportSync.OnReportPageHeightChanged(projectID, reportPath, newHeight);
      // If there is a TOC for the report update it
      ReportUtilities.BlindCatchStartOnUIThread(() => report.RefreshTOCs(false));
    }

    System.IntPtr IReportSync.BeginOpenReportView(string reportPath)
    {
      // An unregistered report yields IntPtr.Zero, so callers must treat zero as "no view opened".
      return GetReport(reportPath)?.ReportSync.BeginOpenReportView(reportPath) ?? System.IntPtr.Zero;
    }

    bool IReportSync.ActivateOpenPane(string reportPath)
    {
      return GetReport(reportPath)?.ReportSync.ActivateOpenPane(reportPath) ?? false;
    }

    void IReportSync.OnReportTemplateSavedAs(int projectID, string oldReportPath, string newReportPath)
    {
      var report = GetReport(oldReportPath);
      if (report is null)
        return;

      report.ReportSync.OnReportTemplateSavedAs(projectID, oldReportPath, newReportPath);
    }

    void IReportSync.OnReportExpressionsChanged(int projectID, string reportPath, string reportSectionName,
                                                string[] expressionXml)
    {
      var report = GetReport(reportPath);
      if (report is null)
        return;

      report.ReportSync.OnReportExpressionsChanged(projectID, reportPath, reportSectionName, expressionXml);
    }
    #endregion IReportSync


    #region ReportsModule Administrator Settings ReportCustomTemplatePath helpers

    /// <summary>
    /// The 'new' default path for all report template (.rtpt and .pagx) files to be shared. Make sure it exists!
    /// </summary>
    /// <param name="value">The desired new path to set (will be expanded for environment variables such as %USERPROFILE%, etc.)</param>
    internal static string ReportCustomTemplatePath
    {
      get
      {
        var ras = ReportAdministratorSettings.ReportCustomTemplatePath;
        // check Admin Setting - first
        if (ras?.IsLocked == true) // Admin setting is "locked" so it overrides everybody
          return ras.GetValue();
        if (!string.IsNullOrEmpty(Internal.Layouts.Properties.Settings.Default.ReportCustomTemplatePath))
          return Internal.Layouts.Properties.Settings.Default.ReportCustomTemplatePath;
        if (ras is not null && ras.IsLocked != true)
          return System.Environment.ExpandEnvironmentVariables(ras.GetValue());
        else
        {
          // Fallback: Documents\ArcGIS\ReportTemplates, created on demand. Creation errors are
          // ignored, so callers may get back a path that does not exist yet.
          var untitledpath = LayoutUtil.SafeCombine(System.Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                                                    "ArcGIS", "ReportTemplates");
          try
          {
            // Make sure the default directory exists. If not, create it
            if (!Directory.Exists(untitledpath))
              Directory.CreateDirectory(untitledpath);
          }
          catch { /* If this was durning startup with multiple ElraVo, clobbering can cause trouble */}
          return untitledpath;
        }
      }
      set
      {
        // Null or empty values are ignored, so this setter can never clear the stored path back to
        // the default.
        if (!string.IsNullOrEmpty(value))
          Internal.Layouts.Properties.Settings.Default.ReportCustomTemplatePath = System.Environment.ExpandEnvironmentVariables(value);
      }
    }

    string IReportsModuleInternal.ReportCustomTemplatePath => ReportCustomTemplatePath; //explicit interface impl so report panes can access

    #endregion

    internal static ReportCommands Commands => _reportCommands ??= new ReportCommands();
    private static ReportCommands _reportCommands;
  }
}
