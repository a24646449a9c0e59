/*
 * Handles ribbon and context-menu commands for reports. It opens the report wizard dock pane;
 * creates, opens and saves report templates; adds groups, subreports, related reports and layout
 * pages; reorders and removes sections; and creates, copies, loads, renames and removes reports.
 * Most handlers read Report.Active when they run, show any dialog on the calling thread, and then
 * push model changes into QueuedTask.Run. The Can* properties compute the preconditions that their
 * paired action methods recheck before acting. Template saving chains SaveCustomReportTemplate to
 * SaveAsCustomReportTemplate when no file exists, and both end in SaveReportTemplate. Many long
 * operations run under a ProgressorSource and turn failures into a log entry or a message box
 * instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.DockPanes;
using ArcGIS.Desktop.Internal.Layouts.Events;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Reports.Dialogs;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Internal.Reports.Wizard;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports;
using ESRI.ArcGIS.ItemIndex;
using ReportProjectItem = ArcGIS.Desktop.Reports.ReportProjectItem;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using IElementContainer = ArcGIS.Desktop.Mapping.IElementContainer;

namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{
    internal class ReportCommands
    {
        #region Private Members

        /// <summary>
        /// Placeholder token for auto-filled value elements in templates.
        /// TemplateAutoFillFieldElements uses it as the field name, as the ReportTemplateToken
        /// value and as the dynamic text, and switches back to it before each value element because
        /// the label step changes the shared property set to defaultFieldLabelName.
        /// </summary>
        internal const string defaultFieldValueName = "[field-value]";
        internal const string defaultFieldLabelName = "[field-name]";

        /// <summary>
        /// Shorthand for ReportsModule.Current. It is re-read on every access, so it always returns
        /// whatever module instance is current at that moment.
        /// </summary>
        static ReportsModule Module => ReportsModule.Current;

        #endregion
        
        /// <summary>
        /// Opens the report wizard in the given mode.
        /// </summary>
        public static void OnOpenReportWizardInternal(ReportWizardMode wizardMode, string insertSectionName, string templatePath = null)
        {
            //pull the report pane
            var wizardVM = ReportsWizardDockPaneVM.GetReportWizardDockPane();
            // When the dock pane can't be obtained, the wizard request is silently dropped.
            if (wizardVM == null)
                return;

            // The pane is hidden before its settings change and reactivated with forceFocus at the
            // end, so the mode, section and template are set while it is not shown.
            wizardVM.Hide();

            // All three properties are assigned on every call. A null insertSectionName or
            // templatePath therefore clears any value left from a previous wizard run instead of
            // keeping it.
            wizardVM.WizardMode = wizardMode;
            wizardVM.InsertSectionName = insertSectionName;
            wizardVM.TemplatePath = templatePath;
            // Only RelatedReport mode gets the related-report caption. NewReport and NewSubreport
            // both show the new-report caption.
            wizardVM.Caption = wizardMode == ReportWizardMode.RelatedReport ?
                ReportRes.WizardNewRelatedReportCaption : ReportRes.WizardNewReportCaption;

            wizardVM.Activate(forceFocus: true);
        }

        /// <summary>
        /// Called when command created path Make New Report Ribbon button is clicked.
        /// </summary>
        public void OnOpenReportWizard()
        {
            // A new report from scratch: no section to insert at and no template path.
            OnOpenReportWizardInternal(ReportWizardMode.NewReport, null);
        }

        /// <summary>
        /// Called when command created path Make New Report Ribbon button is clicked.
        /// </summary>
        public void OnOpenReportWizardForLayer()
        {
            // Passes the same arguments as OnOpenReportWizard, so both ribbon entries open the
            // wizard identically.
            OnOpenReportWizardInternal(ReportWizardMode.NewReport, null);
        }

        /// <summary>
        /// Return the report template file path for related reports.
        /// </summary>
        string TemplateRelatedFile
        {
            get
            {
                // The path is rebuilt from the install directory on each read, for example
                // <install>\Resources\Reports\Templates\related-untitled.rptt. Nothing is cached,
                // so the next check sees a file added or removed while the application runs.
                var configDir = LayoutUtil.SafeCombine(Util.GetInstallDir(), "Resources", "Reports", "Templates");
                return LayoutUtil.SafeCombine(configDir, "related-untitled.rptt");
            }
        }

        /// <summary>
        /// Determines whether the user can add a related report.
        /// </summary>
        internal bool CanAddRelatedReport
        {
            // A null active report makes IsTemplate null, which falls back to false and is negated
            // to true. So the result is true with no active report and for any non-template
            // report. A template also needs related-untitled.rptt on disk. With no report open the
            // command is enabled, and AddRelatedReport then returns at its null check.
            get { return !(Report.Active?.IsTemplate ?? false) || File.Exists(TemplateRelatedFile); }
        }

        /// <summary>
        /// Adds a related report to the active report.
        /// </summary>
        public async void AddRelatedReport()
        {
            // The active report is captured once, and every later step in this handler uses this
            // local.
            var report = Report.Active;
            if (report == null)
                return;

            // Only templates depend on the bundled related template file. Regular reports go
            // through the wizard, which does not use it.
            if (report.IsTemplate && !CanAddRelatedReport)
            {
                Utilities.LogError("Related report template file is missing.");
                return;
            }

            try
            {
                // Can be null when no section is active. It is passed on as the insertion section,
                // both to the operation and to the wizard.
                var sectionName = report.ActiveSection?.Name;
                if (report.IsTemplate)
                {
                    // A template adds the related report directly from the bundled template file,
                    // through an operation run by the report's OperationManager, without opening
                    // the wizard.
                    var op = new AddTemplateRelatedReportOperation(report, sectionName, TemplateRelatedFile);
                    await report.OperationManager.DoAsync(op);
                }
                else
                {
                    // A regular report opens the wizard in RelatedReport mode. The active section
                    // name tells the wizard where the related report goes.
                    OnOpenReportWizardInternal(ReportWizardMode.RelatedReport, sectionName);
                }
            }
            catch
            {
                // Any exception from the operation or the wizard setup is logged and swallowed. In
                // an async void method an unhandled exception would otherwise be raised on the
                // synchronization context.
                Utilities.LogError("ReportCommands.AddRelatedReport() - failed to add related report");
            }
        }

        /// <summary>
        /// Shows a single-select, open-mode browse dialog limited to .rptt files and returns the
        /// chosen full path, or null when the user cancels. GetReportTemplateItem calls it when the
        /// user browses for an existing template to insert.
        /// </summary>
        internal static string GetTemplateFile()
        {
            // The shared file-browse filter is fetched by its id and then switched to file mode
            // with a *.rptt extension. The same setup is repeated in OpenCustomReportTemplate and
            // SaveAsCustomReportTemplate.
            var parser = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
            parser.BrowsingFilesMode = true;
            parser.Name = ReportRes.ReportCustomTemplateFilterName;
            parser.FileExtension = "*.rptt";
            //
            // Set up the browse environment.
            //
            BrowseEnvironment benv = new BrowseEnvironment(parser);
            // The filter is passed to the constructor and also assigned to Filter, so the
            // environment holds it in both places.
            benv.Filter = parser;
            benv.Title = ReportRes.ReportCustomTemplateLoadBrowseName;
            benv.IsSaveMode = false;
            benv.IsMultipleSelect = false;
            // The dialog starts in the module's custom template folder. That path is used here as
            // stored, while the open and save-as dialogs pass it through
            // ExpandEnvironmentVariables first.
            benv.InitialLocation = ReportsModule.ReportCustomTemplatePath;
            benv.SaveLocation = true;
            //
            // Show the dialog.
            //
            bool? ret = BrowseDialog.ShowDialog(benv);
            //
            // If no file was selected, return.
            //
            if (!ret.HasValue || ret.Value == false)
                return null;

            // The full path is the dialog's current folder joined with the typed or picked name,
            // for example folder C:\Templates and name Sales.rptt give C:\Templates\Sales.rptt.
            string fileName = Path.Combine(benv.CurrentRootPath, benv.SelectedText);
            if (string.IsNullOrEmpty(fileName))
                return null;

            return fileName;
        }
        /// <summary>
        /// The new-template command is enabled only while untitled.rptt exists in the install
        /// Templates folder. The check is made on every query, so it follows the file if it is
        /// removed or restored.
        /// </summary>
        internal bool CanNewCustomReportTemplate 
        { 
            get { return File.Exists(LayoutUtil.SafeCombine(LayoutUtil.SafeCombine(Util.GetInstallDir(), "Resources", "Reports", "Templates"), "untitled.rptt")); } 
        }

        /// <summary>
        /// Called when command created path Make New Report Template Ribbon button is clicked.
        /// </summary>
        public async void NewCustomReportTemplate()
        {
            //create and open a new custom report template
            var projectId = Project.Current?.GetID();
            // Without a current project there is no id to pass to CreateReportTemplate, so the
            // command does nothing.
            if (projectId == null)
                return;

            Report report;
            // The progressor stays alive through the awaited OpenView inside the using block. It
            // is disposed only after the new view has been opened, or after a failure returns
            // early.
            using (var progSource = new ProgressorSource(ReportRes.ReportTemplateCreating, true))
            {
                try
                {
                    report = await QueuedTask.Run(() =>
                    {
                        // The null check above guarantees the nullable id has a value before it is
                        // cast to int.
                        return Module.CreateReportTemplate((int)projectId);

                    }, progSource.Progressor);
                }
                catch
                {
                    // A creation failure is only logged; the user gets no message box here.
                    Utilities.LogError("ReportCommands.NewCustomReportTemplate() - failed to create custom report template");
                    return;
                }

                // A null report from CreateReportTemplate skips the view. The command then ends
                // without an error.
                if (report != null)
                {
                    //open the newly created report
                    await report.OpenView();
                }
            }
        }
        /// <summary>
        /// Lets the user pick a .rptt file. If a report opened from that exact path is already
        /// loaded, its panes are activated. Otherwise the template is opened as a new report on the
        /// QueuedTask and its view is shown.
        /// </summary>
        internal async void OpenCustomReportTemplate()
        {
            //open the report template
            var parser = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
            parser.BrowsingFilesMode = true;
            parser.Name = ReportRes.ReportCustomTemplateFilterName;
            parser.FileExtension = "*.rptt";
            //
            // Set up the browse environment.
            //
            BrowseEnvironment benv = new BrowseEnvironment(parser);
            benv.Filter = parser;
            benv.Title = ReportRes.ReportCustomTemplateLoadBrowseName;
            benv.IsSaveMode = false;
            benv.IsMultipleSelect = false;
            // Environment variables in the stored template folder are expanded before the dialog
            // receives the path, so an entry like %USERPROFILE%\Templates points at a real folder.
            benv.InitialLocation = Environment.ExpandEnvironmentVariables(ReportsModule.ReportCustomTemplatePath);
            benv.SaveLocation = true;
            //
            // Show the dialog.
            //
            bool? ret = BrowseDialog.ShowDialog(benv);
            //
            // If no file was selected, return.
            //
            if (!ret.HasValue || ret.Value == false)
                return;

            // The full path of the file is the dialog's current folder joined with the selected
            // name.
            string filePath = Path.Combine(benv.CurrentRootPath, benv.SelectedText);
            if (string.IsNullOrEmpty(filePath))
                return;

            //is the report template already open?
            var reportExist = ReportsModule.Reports?.FirstOrDefault(r => r.TemplateFile == filePath);
            if (reportExist != null)
            {
                // Each pane of the already-open report is activated on the UI thread, and the
                // command stops without loading the file again.
                ReportUtilities.BlindCatchStartOnUIThread(() =>
                {
                    reportExist.ForEachReportPane(pane => pane.Activate());
                });
                return;
            }

            // The project id is read only after the already-open check, so reactivating an
            // existing report works even without a project id.
            var projectId = Project.Current?.GetID();
            if (projectId == null)
                return;

            Report report;
            using (var progSource = new ProgressorSource(ReportRes.ReportTemplateOpening, true))
            {
                try
                {
                    report = await QueuedTask.Run(() =>
                    {
                        // Loading the template document happens on the QueuedTask, under the
                        // cancellable progressor created above.
                        return Module.OpenReportTemplate((int)projectId, filePath);

                    }, progSource.Progressor);
                }
                catch
                {
                    // The path is included in the log entry. The user sees no dialog, and no view
                    // is opened.
                    Utilities.LogError("ReportCommands.OpenCustomReportTemplate() - failed to open custom report template: " + filePath);
                    return;
                }

                if (report != null)
                {
                    //open the newly created report
                    await report.OpenView();
                }
            }
        }
        /// <summary>
        /// Save is offered only for an active template that has unsaved changes. A regular report,
        /// or a clean template, disables it.
        /// </summary>
        internal bool CanSaveCustomReportTemplate
        {
            get
            {
                var report = Report.Active;
                return report != null && report.IsTemplate && report.IsTemplateDirty;
            }
        }
        /// <summary>
        /// Saves the given report, or the active one when null, to its existing template file. It
        /// returns an already completed false task for a missing or non-template report, so callers
        /// can always await a Task&lt;bool&gt;. A template that has never been written to a file is
        /// routed through the Save As dialog.
        /// </summary>
        internal static Task<bool> SaveCustomReportTemplate(Report report = null)
        {
            if (report == null)
                report = Report.Active;

            if (report == null || !report.IsTemplate)
                return Task.FromResult(false); // false means failure.

            if (string.IsNullOrEmpty(report.TemplateFile))
            {
                //need a file save path - the user needs to select the file name
                return SaveAsCustomReportTemplate(report);
            }

            // TemplateFile equals the target path here, so SaveReportTemplate treats this save as
            // an overwrite, not as a new file.
            return SaveReportTemplate(report, report.TemplateFile);
        }

        /// <summary>
        /// Save As needs only an active template, whether or not it has changes.
        /// </summary>
        internal bool CanSaveAsCustomReportTemplate
        {
            get
            {
                var report = Report.Active;
                // Unlike the plain Save check, IsTemplateDirty is not consulted, so an unchanged
                // template can still be written to another file.
                return report != null && report.IsTemplate;
            }
        }

        /// <summary>
        /// Asynchronously saves a report template after allowing the user to select the save file path and posts a message to the user upon failure.
        /// </summary>
        /// <param name="report"></param>
        public static async Task<bool> SaveAsCustomReportTemplate(Report report)
        {
            // A null argument falls back to the active report. There is no IsTemplate check in
            // this method, and a report that is still null reaches SaveReportTemplate, which
            // returns false.
            if (report == null)
            {
                report = Report.Active;
            }

            //get the path
            var parser = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
            parser.BrowsingFilesMode = true;
            parser.Name = ReportRes.ReportCustomTemplateFilterName;
            parser.FileExtension = "*.rptt";
            //
            // Set up the browse environment.
            //
            BrowseEnvironment benv = new BrowseEnvironment(parser);
            benv.Filter = parser;
            benv.Title = ReportRes.ReportCustomTemplateSaveBrowseName;
            // IsSaveMode turns the browse dialog into a save dialog, so the user can type a new
            // file name instead of only picking an existing one.
            benv.IsSaveMode = true;
            benv.IsMultipleSelect = false;
            benv.InitialLocation = Environment.ExpandEnvironmentVariables(ReportsModule.ReportCustomTemplatePath);
            benv.SaveLocation = true;

            //
            // Show the dialog.
            //
            bool? ret = BrowseDialog.ShowDialog(benv);
            //
            // If no file was selected, return.
            //
            if (!ret.HasValue || ret.Value == false)
                return false;

            // The chosen target path is the dialog's current folder plus the typed or selected
            // name.
            string filePath = Path.Combine(benv.CurrentRootPath, benv.SelectedText);
            if (string.IsNullOrEmpty(filePath))
                return false;

            //save template as
            var success = await SaveReportTemplate(report, filePath);
            if (success)
            {
                //user may have renamed file so the template name and file path may be different
                var reportName = Path.GetFileNameWithoutExtension(filePath);
                report.Name = reportName;
                report.Layout.Name = reportName;
                report.TemplateFile = filePath;
                // The dirty state is reset again after the name, layout name and template path
                // changes above, so the template reads as unchanged once Save As completes.
                report.ResetTemplateDirtyState();

                //if we have panes (primary and/or secondary), we need to update their captions
                var reportPanes = ReportExtensions.GetReportPanes(FrameworkApplication.Panes, report.URI);
                // GetReportPanes can return null, in which case no caption is touched. Otherwise
                // each pane of this report URI gets the new name.
                if (reportPanes != null)
                {
                    foreach (var reportPane in reportPanes)
                        reportPane.Caption = reportName;
                }
            }

            return success;
        }
        /// <summary>
        /// Writes the report to filePath through the report service on the QueuedTask and clears
        /// the template dirty flag on success. It returns false for a null report, an empty path,
        /// no current project, or any exception from the service, which is logged.
        /// </summary>
        internal static async Task<bool> SaveReportTemplate(Report report, string filePath)
        {
            if (report == null || string.IsNullOrEmpty(filePath))
                return false;

            var projectId = Project.Current?.GetID();
            if (projectId == null)
                return false;

            using (ProgressorSource ps = new ProgressorSource(ReportRes.ReportTemplateSaving, true))
            {
                // isNewFile is true when the target differs from the report's current
                // TemplateFile. Examples are a first save of an untitled template, where
                // TemplateFile is empty, or a Save As to another name. It is computed before
                // anything changes TemplateFile.
                var isNewFile = report.TemplateFile != filePath;

                try
                {
                    await QueuedTask.Run(() =>
                    {
                        ReportsModule.ReportService.SaveAsReportTemplate((int)projectId, report.URI, filePath, isNewFile);

                    }, ps.Progressor);
                }
                catch
                {
                    Utilities.LogError("ReportCommands.SaveReportTemplate() - failed to save report template: " + filePath);
                    return false;
                }

                // Reached only after the service call succeeded. A failure returns above with the
                // template still dirty, so the Save command stays enabled.
                report.ResetTemplateDirtyState();
                return true;
            }
        }

        internal bool CanNewReportFromTemplate
        {
            get
            {
                var report = Report.Active;
                // The expression reduces to: an active template that either has a file, or has no
                // file but unsaved changes. A fresh template with an empty TemplateFile and
                // IsTemplateDirty false evaluates to false, so that case is refused.
                return report != null && report.IsTemplate && ((string.IsNullOrEmpty(report.TemplateFile) && report.IsTemplateDirty) || !string.IsNullOrEmpty(report.TemplateFile));
            }
        }

        /// <summary>
        /// Starts the wizard in NewReport mode, seeded with the active template's file. A dirty
        /// template is first saved through the module's prompt, so the wizard reads the template as
        /// it stands on disk after that save.
        /// </summary>
        public static async void NewReportFromTemplate()
        {
            var activeReport = Report.Active;
            if (activeReport == null || !activeReport.IsTemplate)
                return;

            //template is dirty 
            //1. random template - save as and use saved file
            //2. saved template - save and use saved file
            if (activeReport.IsTemplateDirty)
            {
                // If the user declines the prompt or the save fails, no report is created.
                if (!await ReportsModule.PromptAndSaveReportTemplate(activeReport))
                    return;
            }

            // A Save As during the prompt sets TemplateFile, so an untitled template that was just
            // saved passes this check. If TemplateFile is still empty, the wizard is not opened.
            if (!string.IsNullOrEmpty(activeReport.TemplateFile))
                OnOpenReportWizardInternal(ReportWizardMode.NewReport, null, activeReport.TemplateFile);
        }        

        /// <summary>
        /// Fills the Details section of a template with a user-chosen number of rectangle paragraph
        /// elements bound to placeholder field tokens. The elements are laid out as columns when
        /// the horizontal option is chosen and as stacked rows otherwise, each optionally paired
        /// with a label element. Per-element added events are deferred, and one event for the whole
        /// batch is published at the end.
        /// </summary>
        public async void TemplateAutoFillFieldElements()
        {
            var layoutView = LayoutsModule.ActiveLayoutView;
            var layout = layoutView?.Layout;
            // FindReport maps the active layout back to its report. Only a template whose active
            // section is a ReportDetails continues past the next check.
            var activeReport = layout != null ? ReportInternalExtensions.FindReport(layout) : null;
            if (activeReport == null || !activeReport.IsTemplate || !(activeReport.ActiveSection is ReportDetails))
                return;

            // The element view's container is used only when publishing the added-element event.
            // Elements are created directly in the Details or header section.
            var elementView = LayoutsModule.ActiveElementView;
            if (elementView == null || elementView.ElementContainer == null)
                return;

            //allow user to enter number of fields
            var dlg = new ReportTemplateAutoFillFieldsDialogViewModel();            
            // The dialog is modal. A DialogResult that is null or false counts as cancel.
            DialogManager.ShowDialog(dlg, null, null);
            if (!dlg.DialogResult.GetValueOrDefault())
                return;

            //create a report field
            var customPropSet = await QueuedTask.Run(() => //only invoke on QueuedTask
            {
                // One native property set is created and shared by every element created below.
                // Each iteration overwrites its ReportTemplateToken value before an element is
                // made. If the item info service can't be found, the set stays null, the ?. calls
                // below skip it, and elements are created without these attributes.
                INativePropertySet customPropSet = null;
                IItemInfoService itemInfoService = Internal.Framework.Utilities.ServiceManager.Find<IItemInfoService>();
                if (itemInfoService != null)
                {
                    customPropSet = itemInfoService.CreateNativePropertySet();
                    customPropSet.AddKeyValue("ReportTemplateToken", defaultFieldValueName);
                    customPropSet.AddKeyValue("ReportTemplateTokenFieldIndex", "-9999");
                }
                return customPropSet;
            });

            // These field properties are applied only to value elements, while label elements pass
            // null. The Element and Field values are fixed for every auto-filled element.
            var defaultFieldProps = new CIMReportElementFieldProperties()
            {
                Element = "37A3D19A-276F-4F66-B3EF-68939818EB3D",
                Field = defaultFieldValueName,
                Format = null,
                Statistic = default(FieldStatisticsFlag)
            };

            var reportSection = activeReport.ActiveSection as ReportDetails;
            // Two dynamic text strings, one for values and one for field names. Each is assigned
            // as LayoutsModule's default text just before the matching kind of element is created.
            var fieldValueDynamicText = new ReportDynamicText(ReportTextProperties.Value, defaultFieldValueName);
            var fieldNameDynamicText = new ReportDynamicText(ReportTextProperties.FieldName, defaultFieldLabelName);

            //Details section to 100% since we will be adding field elements to it
            var extent = await QueuedTask.Run(() => { return reportSection.GetBounds(false); });
            // All envelopes below are derived from this one extent: its width and height set the
            // element sizes, and its YMin and YMax set the vertical placement.
            double totalHeight = extent.Height;
            var extentWidth = extent.Width;
            var elementWidth = 0.0;
            var elementHeight = 0.0;

            // While this flag is set, element-added events are held back. The finally block clears
            // it, so per-element events resume even if creation throws.
            LayoutsModule.Current.DeferElementAddedEvent = true;
            Envelope envelope = null;
            Element element = null;
            Element labelElement = null;
            var elementList = new List<Element>();
            var createFailed = false;

            // Created outside a using statement; the finally block disposes it once all elements
            // have been created or an exception has left the try.
            var progSource = new ProgressorSource(string.Format(Internal.Layouts.Properties.Resources.CreatingElement, ""), true);
            try
            {
                // The orientation is chosen by comparing the dialog's selected string with the
                // localized horizontal resource text. Any other value takes the vertical branch.
                if (dlg.SelectedOrientation == ReportRes.ReportTemplateAutoFillFieldsHorizontal)
                {
                    // For example, a Details width of 8 with 4 fields gives columns 2 wide
                    // starting at x = 0, 2, 4 and 6. The x positions are measured from 0, not from
                    // extent.XMin.
                    elementWidth = extentWidth / dlg.FieldNumber;
                    elementHeight = totalHeight;

                    // handle header label positioning to fit element width
                    var headerSection = reportSection.Parent?.GetElements()?.FirstOrDefault(e => e is ReportPageHeader || e is ReportGroupHeader) as ReportSectionElement;
                    // headerExtent stays null unless labels were requested and a page or group
                    // header exists among the Details section's siblings. The label step below
                    // checks the same two conditions before reading it.
                    Envelope headerExtent = null;
                    if (dlg.AddLabel && headerSection != null)
                    {
                        headerExtent = await QueuedTask.Run(() => headerSection.GetBounds(false));
                        // In this branch elementHeight sizes only the labels, capped at the
                        // smaller of the Details and header heights. Value elements always span
                        // the full Details height from YMin to YMax.
                        elementHeight = Math.Min(totalHeight, headerExtent.Height);
                    }

                    await QueuedTask.Run(() =>
                    {
                        // Page units are converted to the CIM linear unit type so that the
                        // 0.01-inch reduction below comes out in page units.
                        var pageUnit = ArcGIS.Core.Internal.CIM.CIMGeomertyHelper.ToCIMUnit(activeReport.Page.Units) as ArcGIS.Core.Internal.CIM.LinearUnit;
                        // Every column's right edge is pulled in by 0.01 inch converted to page
                        // units. For example, this is 0.254 on a millimeter page, leaving that gap
                        // between adjacent columns.
                        var reduction = PageUtil.Convert(0.01, PageUtil.Inches, pageUnit); // to account for rounding error, reduce size of all but last field
                        for (int count = 0; count < dlg.FieldNumber; count++)
                        {
                            // The previous iteration's label step switched the token and the
                            // default text to the field-name placeholder, so both are set back
                            // before each value element.
                            customPropSet?.SetValue("ReportTemplateToken", defaultFieldValueName);
                            LayoutsModule.InsertDefaults.DefaultText = fieldValueDynamicText.DynamicText;

                            // Example with 4 columns 2 wide: count 1 gives x from 2 to 4 minus the
                            // reduction, and y across the full Details extent.
                            envelope = EnvelopeBuilderEx.CreateEnvelope(elementWidth * count, extent.YMin, elementWidth * (count + 1) - reduction, extent.YMax);
                            element = AddAutoFillFieldElement(envelope, reportSection, "", customPropSet, defaultFieldProps, elementList, progSource.Progressor);
                            // The loop stops at the first failed element. Elements created before
                            // it stay in elementList and are still published below.
                            if (element == null)
                            {
                                createFailed = true;
                                break;
                            }

                            if (dlg.AddLabel && headerSection != null)
                            {
                                customPropSet?.SetValue("ReportTemplateToken", defaultFieldLabelName);
                                LayoutsModule.InsertDefaults.DefaultText = fieldNameDynamicText.DynamicText;
                                // The label occupies the same column in the header section,
                                // starting at the header's YMin and rising by elementHeight.
                                envelope = EnvelopeBuilderEx.CreateEnvelope(elementWidth * count, headerExtent.YMin, elementWidth * (count + 1) - reduction, headerExtent.YMin + elementHeight);
                                // The label name is the value element's name followed by the
                                // localized label suffix, so each label can be matched to its
                                // value element by name.
                                labelElement = AddAutoFillFieldElement(envelope, headerSection, string.Format("{0} {1}", element.Name, ReportRes.TemplateFieldLabelText), customPropSet, null, elementList, progSource.Progressor);
                                if (labelElement == null)
                                {
                                    createFailed = true;
                                    break;
                                }
                            }
                        }
                    });
                }
                else
                {
                    // With labels, values take the right half and labels the left half, both
                    // starting from x = 0. Without labels, elementWidth is 0 and each value spans
                    // the full width.
                    elementWidth = dlg.AddLabel ? extentWidth / 2 : 0;
                    // Each row is an equal share of the Details height. For example, a height of 3
                    // with 3 fields gives rows 1 high.
                    elementHeight = totalHeight / dlg.FieldNumber;
                    await QueuedTask.Run(() =>
                    {
                        // Rows are created from the top band down. With 3 rows 1 high, count 2
                        // covers YMin+2 to YMin+3 first, then YMin+1 to YMin+2, and last YMin to
                        // YMin+1.
                        for (int count = dlg.FieldNumber - 1; count >= 0; count--)
                        {
                            customPropSet?.SetValue("ReportTemplateToken", defaultFieldValueName);
                            LayoutsModule.InsertDefaults.DefaultText = fieldValueDynamicText.DynamicText;

                            envelope = EnvelopeBuilderEx.CreateEnvelope(elementWidth, extent.YMin + elementHeight * count, extentWidth, extent.YMin + elementHeight * (count + 1));
                            element = AddAutoFillFieldElement(envelope, reportSection, "", customPropSet, defaultFieldProps, elementList, progSource.Progressor);
                            if (element == null)
                            {
                                createFailed = true;
                                break;
                            }

                            if (dlg.AddLabel)
                            {
                                customPropSet?.SetValue("ReportTemplateToken", defaultFieldLabelName);
                                LayoutsModule.InsertDefaults.DefaultText = fieldNameDynamicText.DynamicText;
                                // In vertical layout the label goes into the Details section
                                // itself, spanning the left half of the same row, not into a
                                // header section.
                                envelope = EnvelopeBuilderEx.CreateEnvelope(0, extent.YMin + elementHeight * count, elementWidth, extent.YMin + elementHeight * (count + 1));
                                labelElement = AddAutoFillFieldElement(envelope, reportSection, string.Format("{0} {1}", element.Name, ReportRes.TemplateFieldLabelText), customPropSet, null, elementList, progSource.Progressor);
                                if (labelElement == null)
                                {
                                    createFailed = true;
                                    break;
                                }
                            }
                        }
                    });
                }

                // One error box covers any failed element. Elements already created are kept and
                // not removed.
                if (createFailed)
                    DialogManager.ShowMessageBox(Internal.Layouts.Properties.Resources.CreateFailure, Internal.Layouts.Properties.Resources.TextElements, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);

                //publish flag
                if (elementList.Count > 0)
                {
                    ElementEvent.Publish(new ElementEventArgs(ElementEventHint.ElementAdded, elementView.ElementContainer, elementList.ToArray()));
                }

                // LayoutsModule.InsertDefaults is shared state, so the placeholder text is cleared
                // so that later text inserts do not pick it up.
                LayoutsModule.InsertDefaults.DefaultText = "";
            }
            finally
            {
                // Runs after success or an exception, restoring per-element added events and
                // disposing the progressor.
                LayoutsModule.Current.DeferElementAddedEvent = false;
                progSource.Dispose();
            }
        }
        /// <summary>
        /// Creates one rectangle paragraph element covering envelope in container and appends it to
        /// elementList when it is non-null. Any exception gives null, which the callers treat as a
        /// failure and use to stop their loop. This class calls it only from inside QueuedTask.Run.
        /// </summary>
        internal Element AddAutoFillFieldElement(Envelope envelope, IElementContainer container, string name, INativePropertySet attributes, CIMReportElementFieldProperties fieldProps, List<Element> elementList, Progressor progressor)
        {
            // When given, the field properties are registered through ReportUtilities before the
            // element is created. Label calls pass null and skip this step.
            if (fieldProps != null)
                ReportUtilities.SetNewElementFieldProperties(fieldProps);

            try
            {
                // The envelope is turned into a polygon and serialized to XML, which is the
                // geometry form the element factory accepts here.
                var polygon = PolygonBuilderEx.CreatePolygon(envelope).ToXml();
                var element = ElementFactoryInternal.CreateElement(container, ServiceContracts.LayoutElementType.RectangleParagraph, name, polygon, attributes, progressor);
                if (element != null)
                    elementList.Add(element);

                return element;
            }
            catch
            {
            }

            return null;
        }
        #region Context Menu
        /// <summary>
        /// Called when command created path Open Report View is clicked.
        /// </summary>
        public void OnOpenReportView()
        {
            // Every report item selected in the catalog context menu is opened, so a
            // multi-selection opens several views.
            var projectItems = LayoutsModule.InternalCoreModule.GetContextMenuProjectItems<ReportProjectItem>();
            if (projectItems == null)
                return;

            foreach (var item in projectItems)
            {
                var projectItem = (ReportProjectItem)item;
                // Each open is started without awaiting, so views open independently and a failure
                // in one does not stop the loop.
                Util.NonAwaitCall(() => projectItem?.OpenReportViewAsync());
            }
        }

        /// <summary>
        /// Called when the delete command is clicked
        /// </summary>
        public void OnDeleteReport()
        {
            var projectItems = LayoutsModule.InternalCoreModule.GetContextMenuProjectItems<ReportProjectItem>();

            if (projectItems == null)
                return;

            string message;
            // One selected item gets a confirmation that names it; any other count uses the
            // generic message.
            if (projectItems.Count() == 1)
                message = string.Format(Internal.Layouts.Properties.Resources.ProjectDeleteLayoutConfWithParam, projectItems.First().Name);
            else
                //Users have selected multiple reports
                message = Internal.Layouts.Properties.Resources.ProjectDeleteLayoutConfMany;

            //Prompt with message box, Yes or No if no, just return
            if (DialogManager.ShowMessageBox(message, Internal.Layouts.Properties.Resources.Delete, MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                return;

            // After the user confirms, removal runs on the QueuedTask without being awaited, and
            // the handler returns right away.
            Util.NonAwaitCall(() =>
            {
                return QueuedTask.Run(() =>
                {
                    foreach (ReportProjectItem item in projectItems)
                    {
                        Project.Current.RemoveItem(item);
                    }
                }); 
            }); 
        }

        /// <summary>
        /// Called when command created path Report Properties is clicked.
        /// </summary>
        public void OnOpenReportProperties()
        {
            var projectItems = LayoutsModule.InternalCoreModule.GetContextMenuProjectItems<ReportProjectItem>();
            // Properties open only when the selection holds no more than one report item; a
            // multi-selection does nothing.
            if (projectItems == null || projectItems.Count() > 1)
                return;

            foreach (var item in projectItems)
            {
                var projectItem = (ReportProjectItem)item;
                projectItem?.OpenReportProperties();
            }
        }
        #endregion

        #region Insert Group
        public async void OnInsertGroup()
        {
            #region show dialog
            // Asks for a group field, works out the parent group and the container section from
            // the active section, and then calls AddGroup on the QueuedTask. A failure in that
            // last part shows an error box.
            var report = Report.Active;
            if (report == null)
                return;

            var groupFieldName = "";
            var sortAscending = true;
            var caseSensitive = false;
            
            if (report.IsTemplate)
            {
                // dynamic based value
                var dlg = new ReportTemplateTextDialogViewModel(true, false, true, false);
                // For templates the group field comes from the template text dialog, whose
                // initialization with a Value dynamic text is started but not awaited before the
                // dialog is shown.
                Util.NonAwaitCall(() => dlg.Initialize(report.Layout, new ReportDynamicText(ReportTextProperties.Value)));
                DialogManager.ShowDialog(dlg, null, null);
                if (!dlg.DialogResult.GetValueOrDefault())
                    return;

                groupFieldName = dlg.TemplateFieldName;
                sortAscending = dlg.IsSortAscending;
                caseSensitive = dlg.IsCaseSensitiveSort;
            }
            else
            {
                var dlg = new ReportGroupFieldDialogViewModel();
                // For regular reports a field picker dialog supplies the real field name. Its
                // initialization is also started without being awaited.
                Util.NonAwaitCall(() => dlg.Initialize(Report.Active));
                DialogManager.ShowDialog(dlg, null, null);
                if (!dlg.DialogResult.GetValueOrDefault())
                    return;

                groupFieldName = dlg.FieldProperties.SelectedFieldName;
                sortAscending = dlg.IsSortAscending;
                caseSensitive = dlg.IsCaseSensitiveSort;
            }
            #endregion
            
            try
            {
                // The container and parent group are resolved from the active section. No section
                // uses the report's main section; a ReportSection uses itself; a group header or
                // footer uses its group field and its parent; Details uses the parent group's
                // header field, if any, and the parent; a related report uses itself; anything
                // else uses its parent. Example: an active header grouped on STATE inside section
                // Sec1 nests the new group under STATE in Sec1.
                var parentGroupFieldName = string.Empty;
                var groupContainerName = string.Empty;
                if (report.ActiveSection == null)
                {
                    groupContainerName = report.ReportSection.Name;
                }
                else if (report.ActiveSection is ReportSection)
                {
                    groupContainerName = (report.ActiveSection as ReportSection).Name;
                }
                else if (report.ActiveSection.IsGroupElement())
                {
                    if (report.ActiveSection is ReportGroupHeader headerSection)
                        parentGroupFieldName = headerSection.GroupFieldName;
                    else if (report.ActiveSection is ReportGroupFooter footerSection)
                        parentGroupFieldName = footerSection.GroupFieldName;
                    groupContainerName = (report.ActiveSection.Parent as ReportSectionElement).Name;
                }
                else if (report.ActiveSection.IsDetailsElement())
                {
                    // In a details section the parent group comes from the first group header
                    // among its siblings. With no header the new group is added without a parent
                    // field.
                    var groupElement = report.ActiveSection.Parent as ReportSectionElement;
                    var groupHeader = groupElement.Elements.OfType<ReportGroupHeader>().FirstOrDefault();
                    if (groupHeader != null)
                    {
                        parentGroupFieldName = groupHeader.GroupFieldName;
                    }
                    groupContainerName = groupElement.Name;
                }
                else if (report.ActiveSection.IsRelatedReportElement())
                {
                    // use default grouping on related reports
                    groupContainerName = report.ActiveSection.Name;
                }
                else
                {
                    groupContainerName = (report.ActiveSection.Parent as ReportSectionElement).Name;
                }

                // The model change runs on the QueuedTask. An exception there comes back through
                // the await and ends in the catch below.
                await QueuedTask.Run(() => 
                { 
                    report.AddGroup(groupFieldName, sortAscending, caseSensitive, parentGroupFieldName, groupContainerName);
                });
            }
            catch (Exception e)
            {
                Trace.WriteLine($"Add group Error: {e}");
                DialogManager.ShowMessageBox(ReportRes.AddGroupError,ReportRes.Report, 
                    MessageBoxButton.OK, MessageBoxImage.Question);
            }
        }
        #endregion

        #region Remove Group

        public async void OnRemoveGroup()
        {
            var activeReport = Report.Active;
            // Nulls and non-group sections are dropped from the selection, so only group headers
            // and footers count.
            var groupSections = activeReport?.SelectedReportSections?.Where(rs => rs != null && rs.IsGroupElement()).ToArray();
            if (groupSections == null || groupSections.Length == 0)
                return;

            try
            {
                await QueuedTask.Run(() =>
                {
                    //if there are multiple group sections in groupSections that have the same grouping, make sure
                    //to pass in each group name only once (not to invalid args)
                    var groupNames = new HashSet<string>();
                    var parentNames = new HashSet<string>();
                    foreach (var groupSection in groupSections)
                    {
                        // Sections with a blank group field name are skipped. Example: selecting
                        // both the header and the footer of group STATE in Sec1 gives groupNames
                        // {STATE} and parentNames {Sec1}.
                        string groupName = groupSection.GetGroupFieldName();
                        if (string.IsNullOrWhiteSpace(groupName))
                            continue;

                        groupNames.Add(groupName);
                        // Parent names are collected in a separate set and are not paired with
                        // group names. RemoveGroups receives two independent de-duplicated
                        // collections.
                        parentNames.Add((groupSection.Parent as ReportSectionElement).Name);
                    }

                    // When every selected section had a blank group name, no removal call is made.
                    if (groupNames.Count > 0)
                        activeReport.RemoveGroups(groupNames, parentNames);
                });
            }
            catch (Exception e)
            {
                Trace.WriteLine($"Remove group Error: {e}");
                DialogManager.ShowMessageBox(ReportRes.RemoveGroupError,ReportRes.Report, 
                    MessageBoxButton.OK, MessageBoxImage.Question);
            }

        }
        #endregion

        #region Move Group Section Up

        /// <summary>
        /// True only for an active group header with at least one sibling header that is not the
        /// last header in its parent's list. For example, with headers [A, B, C] under one section,
        /// A and B pass and C does not.
        /// </summary>
        internal bool CanMoveGroupSectionUp
        {
            get
            {
                var activeReport = Report.Active;
                if (activeReport == null)
                    return false;

                var reportSectionElement = activeReport.ActiveSection;
                if (reportSectionElement == null || !(reportSectionElement is ReportGroupHeader))
                    return false;

                var parentSection = reportSectionElement.Parent as ReportSectionElement;
                var groupSectionElements = parentSection?.Elements.Where(e => e is ReportGroupHeader).ToList();
                if (groupSectionElements == null || groupSectionElements.Count < 2)
                    return false;

                //first section can't be moved up
                var index = groupSectionElements.IndexOf(reportSectionElement);
                if (index >= groupSectionElements.Count - 1)
                    return false;

                return true;
            }            
        }

        public async void MoveGroupSectionUp()
        {
            // The same conditions are rechecked here because the handler can run without the
            // ribbon state having been refreshed.
            if (!CanMoveGroupSectionUp)
                return;

            var groupHeaderElement = Report.Active?.ActiveSection as ReportGroupHeader;
            if (groupHeaderElement == null)
                return;

            try
            {
                await QueuedTask.Run(() => 
                {
                    // Report.Active is read again on the worker thread. After the move the header
                    // is reactivated so that it remains the active section.
                    Report.Active.MoveGroupSection(groupHeaderElement, true);
                    Report.Active.ActivateReportSection(groupHeaderElement, true);
                });
            }
            catch
            {
                Utilities.LogError("ReportCommands.MoveGroupSectionUp() - failed to move: " + groupHeaderElement.Name);
            }
        }
        #endregion

        #region Move Group Section Down

        /// <summary>
        /// Mirror of the Up rule: the header must have a sibling header and must not be first in
        /// its parent's list. With headers [A, B, C], B and C pass and A does not.
        /// </summary>
        internal bool CanMoveGroupSectionDown
        {
            get
            {
                var activeReport = Report.Active;
                if (activeReport == null)
                    return false;

                var reportSectionElement = activeReport.ActiveSection;
                if (reportSectionElement == null || !(reportSectionElement is ReportGroupHeader))
                    return false;

                var parentSection = reportSectionElement.Parent as ReportSectionElement;
                var groupSectionElements = parentSection?.Elements.Where(e => e is ReportGroupHeader).ToList();
                if (groupSectionElements == null || groupSectionElements.Count < 2)
                    return false;

                //last section can't be moved down
                var index = groupSectionElements.IndexOf(reportSectionElement);
                if (index <= 0)
                    return false;

                return true;
            }
        }
        public async void MoveGroupSectionDown()
        {
            if (!CanMoveGroupSectionDown)
                return;

            var groupHeaderElement = Report.Active?.ActiveSection as ReportGroupHeader;
            if (groupHeaderElement == null)
                return;

            try
            {
                await QueuedTask.Run(() => 
                {
                    // Same as moving up except for the false direction flag; the header is again
                    // reactivated after the move.
                    Report.Active.MoveGroupSection(groupHeaderElement, false);
                    Report.Active.ActivateReportSection(groupHeaderElement, true);                    
                });
            }
            catch
            {
                Utilities.LogError("ReportCommands.MoveGroupSectionDown() - failed to move: " + groupHeaderElement.Name);
            }
        }
        #endregion

        #region Remove Related Report
        public async void OnRemoveRelatedReport()
        {
            // Removes the active section by name, but only when it is a related report element.
            // Failures are traced and shown in a message box.
            var activeReport = Report.Active;
            var relatedReportSection = activeReport?.ActiveSection;
            if (relatedReportSection == null || !relatedReportSection.IsRelatedReportElement())
                return;

            try
            {
                await QueuedTask.Run(() =>
                {
                    var sectionName = relatedReportSection.Name;
                    activeReport.RemoveRelatedReport(sectionName);
                });
            }
            catch (Exception e)
            {
                Trace.WriteLine($"Remove related report Error: {e}");
                DialogManager.ShowMessageBox(ReportRes.RemoveGroupError, ReportRes.Report, MessageBoxButton.OK, MessageBoxImage.Question);
            }
        }
        #endregion

        #region Move Relate Section Up

        /// <summary>
        /// Uses the same position rule as group headers, applied to ReportRelateSection siblings:
        /// at least two relate sections, and the active one is not last in the list.
        /// </summary>
        internal bool CanMoveRelateSectionUp
        {
            get
            {
                var activeReport = Report.Active;
                if (activeReport == null)
                    return false;

                var reportSectionElement = activeReport.ActiveSection;
                if (reportSectionElement == null || !(reportSectionElement is ReportRelateSection))
                    return false;

                var parentSection = reportSectionElement.Parent as ReportSectionElement;
                var relateSectionElements = parentSection?.Elements.Where(e => e is ReportRelateSection).ToList();
                if (relateSectionElements == null || relateSectionElements.Count < 2)
                    return false;

                //first section can't be moved up
                var index = relateSectionElements.IndexOf(reportSectionElement);
                if (index >= relateSectionElements.Count - 1)
                    return false;

                return true;
            }
        }

        public async void MoveRelateSectionUp()
        {
            if (!CanMoveRelateSectionUp)
                return;

            var relateSectionElement = Report.Active?.ActiveSection as ReportRelateSection;
            if (relateSectionElement == null)
                return;

            try
            {
                await QueuedTask.Run(() => 
                {
                    // Relate sections are moved by name, while group sections are moved by
                    // element. The section is reactivated with false as the second argument, where
                    // group moves pass true.
                    Report.Active.MoveRelateSection(relateSectionElement.Name, true);
                    Report.Active.ActivateReportSection(relateSectionElement, false);
                });
            }
            catch
            {
                Utilities.LogError("ReportCommands.MoveRelateSectionUp() - failed to move: " + relateSectionElement.Name);
            }
        }
        #endregion

        #region Move Relate Section Down

        /// <summary>
        /// The active relate section must have a sibling relate section and must not be first among
        /// them.
        /// </summary>
        internal bool CanMoveRelateSectionDown
        {
            get
            {
                var activeReport = Report.Active;
                if (activeReport == null)
                    return false;

                var reportSectionElement = activeReport.ActiveSection;
                if (reportSectionElement == null || !(reportSectionElement is ReportRelateSection))
                    return false;

                var parentSection = reportSectionElement.Parent as ReportSectionElement;
                var relateSectionElements = parentSection?.Elements.Where(e => e is ReportRelateSection).ToList();
                if (relateSectionElements == null || relateSectionElements.Count < 2)
                    return false;

                //last section can't be moved down
                var index = relateSectionElements.IndexOf(reportSectionElement);
                if (index <= 0)
                    return false;

                return true;
            }
        }

        public async void MoveRelateSectionDown()
        {
            if (!CanMoveRelateSectionDown)
                return;

            var groupHeaderElement = Report.Active?.ActiveSection as ReportRelateSection;
            if (groupHeaderElement == null)
                return;

            try
            {
                await QueuedTask.Run(() => 
                {
                    // The local holds a relate section despite its name. It is moved by name in
                    // the down direction and reactivated as in the Up case.
                    Report.Active.MoveRelateSection(groupHeaderElement.Name, false);
                    Report.Active.ActivateReportSection(groupHeaderElement, false);                    
                });
            }
            catch
            {
                Utilities.LogError("ReportCommands.MoveRelateSectionDown() - failed to move: " + groupHeaderElement.Name);
            }
        }
        #endregion

        #region Import report document

        internal void OpenImportReportDocument()
        {
            // The module's NewReport flag is set before the import starts. Inside the call it is
            // cleared only when the returned import task has already run to completion; otherwise
            // it stays true afterwards.
            ReportsModule.NewReport = true;
            Util.NonAwaitCall(() => 
            { 
                var task = LayoutsModule.InternalCoreModule.ImportDocument("esri_browseDialogFilters_reports_rptx", null);
                if (task.Status == TaskStatus.RanToCompletion)
                    ReportsModule.NewReport = false;

                return task;
            });
        }
        #endregion

        #region Export Report

        public static async Task OnExportReport()
        {
            // Export needs an active report with a Connected status. The same check guards the
            // ribbon state through CanOnExportReport.
            if (!CanOnExportReport)
                return;

            var dockPane = ExportDockPaneVM.GetExportDockPane();
            if (dockPane != null)
            {
                // First() requires a PDF entry among the pane's type items and throws if there is
                // none. PDF is preselected before the pane is shown for the active report.
                var typeItem = dockPane.TypeItems.Where(t => t.ExportType == ExportType.PDF).First();
                dockPane.SelectedTypeItem = typeItem;
                await dockPane.ShowPane(Report.Active.URI, Report.Active.Name, ExportPane.Report);
            }
        }

        public static bool CanOnExportReport
        {
            get
            {
                var report = Report.Active;
                // No active report, or any status other than Connected, disables export.
                return report == null ? false : report.ConnectionStatus == ConnectionStatus.Connected;
            }
        }
        #endregion

        #region Preview Report

        public void OpenReportPreview()
        {
            if (!CanOpenReportPreview)
                return;

            Report.Active?.OpenPreviewWindow();
        }

        public bool CanOpenReportPreview
        {
            get
            {
                var report = Report.Active;
                // Preview needs the same connection as export and is also refused for templates.
                return (report != null && report.ConnectionStatus == ConnectionStatus.Connected) && !Report.Active.IsTemplate ;
            }
        }
        #endregion

        #region Report tab
        public void OnSelectAll()
        {
            var activeReportView = ReportViewInternal.Active;
            activeReportView?.SelectAllElements();
        }
        public void ZoomToActiveSection()
        {
            // Zooming is started without awaiting. With no active report view, the ?. yields null
            // and nothing happens.
            Util.NonAwaitCall(() => ReportViewInternal.Active?.ZoomToActiveSection());
        }
        #endregion

        #region Page properties

        public void ReportProperties()
        {
            var activeReportView = ReportViewInternal.Active;
            // Opens the document-level property sheet on its general page. No section is passed
            // because these settings belong to the whole report.
            activeReportView?.Report?.ShowProperties("esri_reports_docPropertySheet", "esri_reports_reportGeneralPage", null);
        }
        public void ReportSectionProperties()
        {
            // The section-level sheet gets the active ReportSection, or null when the active
            // section is of another kind.
            var activeReportSection = Report.Active?.ActiveSection as ReportSection;
            ReportViewInternal.Active?.Report?.ShowProperties("esri_reports_propertySheet", "esri_reports_reportGeneralPage", activeReportSection);
        }

        public void ReportPageSetupProperties()
        {
            var activeReportView = ReportViewInternal.Active;
            // Same document-level sheet as ReportProperties, opened on the page setup page instead
            // of the general page.
            activeReportView?.Report?.ShowProperties("esri_reports_docPropertySheet", "esri_reports_reportPageSetupPage", null);
        }
        public void ReportRelateProperties()
        {
            var activeReportView = ReportViewInternal.Active;
            activeReportView?.Report?.ShowRelateProperties("esri_reports_reportGeneralPage");
        }
        public async void ReportSelectPageFromPrinter()
        {
            // Lets the user pick printer paper for the active report. The paper's size, units and
            // printer preferences are applied to a copy of the page, margins are converted to the
            // new units and guides are kept, and the copy is then applied with SetPage on the
            // QueuedTask.
            var report = Report.Active;
            CIMPage cimPage = report?.Page;
            if (cimPage == null)
                return;

            CIMPrinterPreferences selectedPrinterPreferences = default(CIMPrinterPreferences);
            // The dialog's constructor fills both out values before it is shown. The dialog result
            // is not read afterwards; the paper caption comparison is the only early exit.
            var dlg = new Internal.Layouts.PropertyPages.PrinterSettingsDialogViewModel(cimPage, out var selectedPaper, out selectedPrinterPreferences);
            DialogManager.ShowDialog(dlg, null, null);
            if (selectedPaper.Caption.Equals(Internal.Layouts.Properties.Resources.TestPageID))
                return;

            // The chosen paper is copied into a new descriptor, with an empty string and false for
            // the two trailing arguments.
            var newPaper = new PaperDescriptor(selectedPaper.Caption, selectedPaper.Description, selectedPaper.PaperID, selectedPaper.Width, selectedPaper.Height, selectedPaper.Landscape, selectedPaper.Units, string.Empty, false);

            await ReportUtilities.BlindCatchHandler(() => QueuedTask.Run(() =>
            {
                // work on a copy since the report page will change
                var cimPageCopy = ArcGIS.Core.Internal.CIM.XmlUtil.FromXml<CIMPage>(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml<CIMPage>(cimPage));
                // The old unit is kept so that the margins below can be converted from it.
                var oldUnit = cimPageCopy.Units; 

                cimPageCopy.Width = newPaper.Width;
                cimPageCopy.Height = newPaper.Height;
                cimPageCopy.PrinterPreferences = selectedPrinterPreferences;
                // Paper without units leaves the copy with null units, and the margin conversion
                // below is then skipped.
                cimPageCopy.Units = newPaper.Units != null ? ArcGIS.Core.Internal.CIM.CIMGeomertyHelper.ToCoreUnit(newPaper.Units) as LinearUnit : null;

                if (cimPageCopy.Margin != null && cimPageCopy.Units != null)
                {
                    // Each margin is converted from the old unit to the paper's unit. For example,
                    // a 1-inch margin becomes 2.54 when the new paper is in centimeters.
                    cimPageCopy.Margin.Bottom = PageUtil.Convert(cimPageCopy.Margin.Bottom, oldUnit, newPaper.Units);
                    cimPageCopy.Margin.Top = PageUtil.Convert(cimPageCopy.Margin.Top, oldUnit, newPaper.Units);
                    cimPageCopy.Margin.Left = PageUtil.Convert(cimPageCopy.Margin.Left, oldUnit, newPaper.Units);
                    cimPageCopy.Margin.Right = PageUtil.Convert(cimPageCopy.Margin.Right, oldUnit, newPaper.Units);
                }

                //preserve guides
                cimPageCopy.Guides = report.Layout.Page?.Guides;

                // Guides were taken from the layout's current page rather than from the copied
                // report page, and the updated copy is applied to the report.
                report.SetPage(cimPageCopy);
            }));
        }
        #endregion

        #region Insert report

        internal static async Task<(Item item, bool adjustPageSize)> GetReportItem()
        {
            // Browses for a report to insert as a subreport: a project report, an .rptx file or a
            // portal item. Portal items are imported into the project first, and the page size is
            // then compared with the active report's page. Cancel or failure returns (null,
            // false); adjustPageSize is true when the user accepts a size mismatch.
            bool adjustPageSize = false;

            var parser = new BrowseProjectFilter() { Name = ReportRes.ReportSubReportTitle };
                        
            var reportsFilter = new BrowseProjectFilter() { Name = ReportRes.ReportSourcesFilterName };
            reportsFilter.AddCanBeTypeId("cim_report"); // so we pickup .pagx from servers - canBeType="cim_report" 
            reportsFilter.AddCanBeTypeId("map_rptx");   // so we pickup .rptx
            reportsFilter.AddCanBeTypeId("portal_rptx"); // so we pickup Portal rptx files

            // use the new filter mechanism to exclude Connections and My Hosted Services 
            // containers from being browsed into
            reportsFilter.AddDontBrowseIntoFlag(ArcGIS.Desktop.Core.BrowseProjectFilter.FilterFlag.ServerConnection);
            reportsFilter.AddDontBrowseIntoFlag(ArcGIS.Desktop.Core.BrowseProjectFilter.FilterFlag.ServerConnectionsContainer);

            // The report filter is nested in the outer filter, and the Includes entries add folder
            // connections, project reports and online places to the browse locations.
            parser.AddFilter(reportsFilter);
            parser.Includes.Add("FolderConnection");
            parser.Includes.Add("Report");
            parser.Includes.Add("esri_browsePlaces_Online");

            var bEnv = new BrowseEnvironment(parser)
            {
                Title = ReportRes.ReportSubReportTitle,
                IsSaveMode = false,
                IsMultipleSelect = false,
                SaveLocation = true
            };

            var bRet = BrowseDialog.ShowDialog(bEnv);
            if (!bRet.HasValue || bRet.Value == false)
                return (null, false);

            // Single select is on, so only the first selected item is used.
            Item item = bEnv.SelectedItems.FirstOrDefault();
            if (item == null)
                return (null, false);

            var activeReport = Report.Active;
            if (activeReport == null)
                return (null, false);

            // Portal items are imported into the project. The new project item is found by
            // comparing the report items before and after the import.
            if (item is OnlineProjectItem)
            {
                Project project = Project.Current;
                if (project == null)
                    return (null, false);

                // This snapshot must be taken before the import, so that the newly added report
                // item is the only one missing from it.
                var preItems = project.GetItems<ReportProjectItem>();
                try
                {
                    var projectItem = item as IProjectItem;
                    if (projectItem != null)
                    {
                        var importParams = ImportParameters.Default();
                        // The import is told not to open a pane, so the imported report is only
                        // added to the project.
                        importParams.openPaneAfterImport = false;

                        await QueuedTask.Run(() => { (project as IInternalGISProjectItem).AddProjectItem(projectItem, importParams); });
                    }
                }
                catch (Exception)
                {
                    // handled elsewhere - may generate exceptions - do nothing.
                }

                var projectItems = project.GetItems<ReportProjectItem>();
                foreach (var reportProjectItem in projectItems)
                {
                    // The first report not present in the snapshot is taken as the imported one.
                    // If none is new, item stays the online item and continues down the file
                    // branch below.
                    if (!preItems.Contains(reportProjectItem))
                    {
                        item = reportProjectItem;
                        break;
                    }
                }
            }

            var reportItem = item as ReportProjectItem;
            if (reportItem != null)
            {
                Report report = null;
                // Only a project report reaches this branch; its model is loaded on the QueuedTask
                // so its page can be compared.
                await QueuedTask.Run(() => { report = reportItem.GetReport(); });
                if (report == null)
                {
                    return (null, false);
                }

                // Project reports are compared on raw page height and width. Any difference asks
                // the user; OK sets adjustPageSize and Cancel aborts.
                if (activeReport.Page.Height != report.Page.Height || activeReport.Page.Width != report.Page.Width)
                {
                    if (DialogManager.ShowMessageBox(ReportRes.ReportDifferentSize, ReportRes.ReportProjectItemDisplayType, 
                        MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                    {
                        return (null, false);
                    }

                    adjustPageSize = true;
                }
            }
            else
            {
                // read the report document from the file
                var itemPath = item.Path;
                // Items that are not project reports are read as report documents from their file
                // path. Any read or parse error is logged and leaves rptX null.
                CIMReportDocument rptX = null;
                await QueuedTask.Run(() =>
                {
                    try
                    {
                        var reportString = ReportsModule.ReportService.GetReportDocumentJSONFromFile(itemPath);
                        rptX = CIMReportDocument.FromJson(reportString);
                    }
                    catch
                    {
                        Utilities.LogError("ReportCommands.AddSubReport() - failed to add: " + itemPath);
                    }
                });

                if (rptX == null || rptX.ReportDefinition == null)
                {
                    return (null, false);
                }

                var reportPage = rptX.ReportDefinition.Page;
                if (reportPage != null && reportPage.Margin != null)
                {
                    // For an .rptx file the definition height is compared with the page height,
                    // and the page width plus the left and right margins with the page width. For
                    // example, width 7.5 with margins 0.5 and 0.5 gives 8.5, which matches an
                    // 8.5-wide active page without a prompt. A missing page or margin skips the
                    // check.
                    if (activeReport.Page.Height != rptX.ReportDefinition.Height || activeReport.Page.Width != reportPage.Width + reportPage.Margin.Left + reportPage.Margin.Right)
                    {
                        if (DialogManager.ShowMessageBox(ReportRes.ReportDifferentSize, ReportRes.ReportProjectItemDisplayType,
                            MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                        {
                            return (null, false);
                        }

                        adjustPageSize = true;
                    }
                }
            }

            return (item, adjustPageSize);
        }

        public void AddSubReportRibbon()
        {
            // From the ribbon there is no section, so the index passed on stays -1.
            AddSubReport(null, true);
        }

        public static async void AddSubReport(Element insertSection, bool insertBelow)
        {
            // Browses for a report and adds it as a subreport to the active report. When a section
            // is given, the insertion index is that section's index, plus one to insert below it.
            var activeReport = Report.Active;
            if (activeReport == null)
                return;

            var (item, adjustPageSize) = await GetReportItem();
            if (item == null)
                return;
            
            // -1 means no position was chosen, and the index is passed to AddSubReport as it is.
            // Example: a section at index 2 with insertBelow gives 3.
            int insertIndex = -1;
            if (insertSection != null)
            {
                insertIndex = activeReport.Elements.IndexOf(insertSection);
                if (insertBelow)
                    insertIndex++;
            }

            //add it
            await QueuedTask.Run(() =>
            {
                activeReport.AddSubReport(item, insertIndex, adjustPageSize);
            });
        }

        public void AddSubReportAbove()
        {
            // Inserts at the active section's own index, which places the subreport above it.
            AddSubReport(Report.Active?.ActiveSection, false);
        }
        public void AddSubReportBelow()
        {
            // Inserts at the active section's index plus one, below it.
            AddSubReport(Report.Active?.ActiveSection, true);
        }

        #endregion

        #region Insert report template

        internal static async Task<(string itemPath, bool adjustPageSize)> GetReportTemplateItem(bool browse)
        {
            // Resolves the template to insert: a browsed .rptt file, or the bundled Untitled.rptt
            // when browse is false. The document is read to compare its size with the active
            // report. Cancel, a missing file or an unreadable document returns (null, false).
            bool adjustPageSize = false;
            bool usingDefaultTemplate = false;

            var activeReport = Report.Active;
            if (activeReport == null)
                return (null, adjustPageSize);

            var itemPath = "";
            if (browse)
            {
                itemPath = GetTemplateFile();
                if (itemPath == null)
                    return (null, adjustPageSize);
            }
            else
            {
                // new report template
                var configTemplateInstallDir = LayoutUtil.SafeCombine(Util.GetInstallDir(), "Resources", "Reports", "Templates");
                // The bundled template path for a new template subreport. If the file is missing,
                // nothing is inserted.
                itemPath = LayoutUtil.SafeCombine(configTemplateInstallDir, "Untitled.rptt");
                if (!File.Exists(itemPath))
                {
                    // report not found
                    return (null, adjustPageSize);
                }

                // Marks the bundled template, so a size mismatch below adjusts the page size
                // without asking.
                usingDefaultTemplate = true;
            }
            
            CIMReportDocument rptt = null;
            await QueuedTask.Run(() =>
            {
                try
                {
                    // The template is read and parsed on the QueuedTask. A failure is logged and
                    // leaves rptt null, which is handled right after.
                    var reportString = ReportsModule.ReportService.GetReportDocumentJSONFromFile(itemPath);
                    rptt = CIMReportDocument.FromJson(reportString);
                }
                catch
                {
                    Utilities.LogError("ReportCommands.AddTemplateSubReport() - failed to add: " + itemPath);
                }
            });

            if (rptt == null || rptt.ReportDefinition == null)
            {
                return (null, false);
            }

            var reportPage = rptt.ReportDefinition.Page;
            if (reportPage != null && reportPage.Margin != null)
            {
                // The same size rule as for .rptx files: the definition height against the page
                // height, and the page width plus both margins against the page width.
                if (activeReport.Page.Height != rptt.ReportDefinition.Height || activeReport.Page.Width != reportPage.Width + reportPage.Margin.Left + reportPage.Margin.Right)
                {
                    // The && short-circuits for the bundled template, so no dialog is shown and
                    // adjustPageSize is set directly.
                    if (!usingDefaultTemplate && DialogManager.ShowMessageBox(ReportRes.ReportDifferentSize, ReportRes.ReportProjectItemDisplayType,
                        MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                    {
                        return (null, false);
                    }

                    adjustPageSize = true;
                }
            }

            return (itemPath, adjustPageSize);
        }

        public bool CanAddNewTemplateSubReportRibbon
        {
            // Enabled only while untitled.rptt exists in the install Templates folder.
            get { return File.Exists(LayoutUtil.SafeCombine(LayoutUtil.SafeCombine(Util.GetInstallDir(), "Resources", "Reports", "Templates"), "untitled.rptt")); }
        }
        public void AddNewTemplateSubReportRibbon()
        {
            // The ribbon entry for a new template subreport: no section (index -1) and no
            // browsing, so the bundled template is used.
            AddTemplateSubReport(null, true, false);
        }
        public void AddExistingTemplateSubReportRibbon()
        {
            // The ribbon entry for an existing template: no section, and the user browses for the
            // file.
            AddTemplateSubReport(null, true, true);
        }

        public static async void AddTemplateSubReport(Element insertSection, bool insertBelow, bool browse)
        {
            // Resolves a template path through GetReportTemplateItem and adds it with the same
            // insertion index rule as AddSubReport. The last argument to AddTemplateSubReport is
            // !browse, true only for the bundled template.
            var activeReport = Report.Active;
            if (activeReport == null)
                return;

            var (itemPath, adjustPageSize) = await GetReportTemplateItem(browse);
            if (itemPath == null)
                return;

            int insertIndex = -1;
            if (insertSection != null)
            {
                // Example: the active section at index 4 with insertBelow gives index 5; inserting
                // above keeps 4.
                insertIndex = activeReport.Elements.IndexOf(insertSection);
                if (insertBelow)
                    insertIndex++;
            }

            //add it
            await QueuedTask.Run(() =>
            {
                activeReport.AddTemplateSubReport(itemPath, insertIndex, adjustPageSize, !browse);
            });
        }

        public void AddNewTemplateSubReportAbove()
        {
            AddTemplateSubReport(Report.Active?.ActiveSection, false, false);
        }
        public void AddNewTemplateSubReportBelow()
        {
            AddTemplateSubReport(Report.Active?.ActiveSection, true, false);
        }

        public void AddExistingTemplateSubReportAbove()
        {
            AddTemplateSubReport(Report.Active?.ActiveSection, false, true);
        }
        public void AddExistingTemplateSubReportBelow()
        {
            AddTemplateSubReport(Report.Active?.ActiveSection, true, true);
        }
        #endregion

        #region AddPage

        public static async Task<(Item item, CIMPage page)> GetLayoutItem(CIMPage reportPage = null)
        {
            // Browses for a layout to use as a supplemental page: a project layout, a .pagx file
            // or a portal item, and returns it with its page. Portal items are imported first.
            // Layouts with a map series are rejected. A size that differs from reportPage asks for
            // confirmation. Cancel or rejection gives (null, null).
            var parser = new BrowseProjectFilter() { Name = ReportRes.ReportSupplementalPageFilterName };

            var layoutsFilter = new BrowseProjectFilter() { Name = ReportRes.ReportLayoutPageSubFilterName };
            layoutsFilter.AddCanBeTypeId("cim_layout"); // so we pickup .pagx from servers - canBeType="cim_layout" 
            layoutsFilter.AddCanBeTypeId("map_pagx");   // so we pickup .pagx
            layoutsFilter.AddCanBeTypeId("portal_pagx"); // so we pickup Portal pagx files

            // use the new filter mechanism to exclude Connections and My Hosted Services 
            // containers from being browsed into
            layoutsFilter.AddDontBrowseIntoFlag(ArcGIS.Desktop.Core.BrowseProjectFilter.FilterFlag.ServerConnection);
            layoutsFilter.AddDontBrowseIntoFlag(ArcGIS.Desktop.Core.BrowseProjectFilter.FilterFlag.ServerConnectionsContainer);

            parser.AddFilter(layoutsFilter);
            parser.Includes.Add("FolderConnection");
            parser.Includes.Add("Layout");
            parser.Includes.Add("esri_browsePlaces_Online");

            var bEnv = new BrowseEnvironment(parser)
            {
                Title = ReportRes.SupplementalPage,
                IsSaveMode = false,
                IsMultipleSelect = false,
                SaveLocation = true,
            };

            var bRet = BrowseDialog.ShowDialog(bEnv);
            if (!bRet.HasValue || bRet.Value == false)
                return (null, null);

            // Stays null until a layout or layout document is read. For a .pagx without a page
            // definition it is still null when returned.
            CIMPage cimPage = null;
            Item item = bEnv.SelectedItems.FirstOrDefault();
            if (item == null)
                return (null, null);

            // Portal items are imported, and the new layout is found by comparing the layout items
            // before and after the import, as in GetReportItem.
            if (item is OnlineProjectItem)
            {
                Project project = Project.Current;
                if (project == null)
                    return (null, null);

                var preItems = project.GetItems<LayoutProjectItem>();
                try
                {
                    var projectItem = item as IProjectItem;
                    if (projectItem != null)
                    {
                        var importParams = ImportParameters.Default();
                        importParams.openPaneAfterImport = false;

                        await QueuedTask.Run(() => { (project as IInternalGISProjectItem).AddProjectItem(projectItem, importParams); });
                    }
                }
                catch (Exception)
                {
                    // handled elsewhere - may generate exceptions - do nothing.
                }

                var projectItems = project.GetItems<LayoutProjectItem>();
                foreach (var reportProjectItem in projectItems)
                {
                    // The first layout not present in the snapshot is taken as the imported one;
                    // if none is new, the online item falls through to the file branch.
                    if (!preItems.Contains(reportProjectItem))
                    {
                        item = reportProjectItem;
                        break;
                    }


                }
            }

            // handle local layout
            var layoutItem = item as LayoutProjectItem;

            if (layoutItem != null)
            {
                Layout layout = null;
                await QueuedTask.Run(() => { layout = layoutItem.GetLayout(); });
                if (layout == null)
                {
                    return (null, null);
                }

                // A layout driven by a map series can't be used as a supplemental page, so it is
                // refused with a message.
                if (layout.MapSeries != null)
                {
                    DialogManager.ShowMessageBox(ReportRes.LayoutMapSeriesNotSupported, ReportRes.SupplementalPage, 
                        MessageBoxButton.OK, MessageBoxImage.Question);
                    return (null, null);
                }

                cimPage = layout.Page;
                // Layouts are compared on raw height and width, without margins, and only when a
                // report page was supplied.
                if (reportPage != null && (reportPage.Height != cimPage.Height || reportPage.Width != cimPage.Width))
                {
                    if (DialogManager.ShowMessageBox(ReportRes.LayoutDifferentSize, ReportRes.SupplementalPage, 
                        MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                    {
                        return (null, null);
                    }
                }
            }
            else
            {
                // handle pagx
                var itemPath = item.Path;
                CIMLayoutDocument pagX = null;
                await QueuedTask.Run(() =>
                {
                    try
                    {
                        // A .pagx file is read and parsed on the QueuedTask. An error is logged
                        // and leaves pagX null.
                        var layoutString = ReportsModule.ReportService.GetLayoutDocumentJSONFromFile(itemPath);
                        pagX = CIMLayoutDocument.FromJson(layoutString);
                    }
                    catch
                    {
                        Utilities.LogError("ReportCommands.AddSupplementalPage() - failed to add: " + itemPath);
                    }
                });

                if (pagX == null)
                {
                    return (null, null);
                }

                // The same map series rule applies to layout documents read from a file.
                if (pagX.LayoutDefinition?.MapSeries != null)
                {
                    DialogManager.ShowMessageBox(ReportRes.LayoutMapSeriesNotSupported, ReportRes.SupplementalPage,
                        MessageBoxButton.OK, MessageBoxImage.Question);
                    return (null, null);
                }

                cimPage = pagX.LayoutDefinition?.Page;
                // With no page in the document, or no report page to compare with, no size check
                // is made and the item is returned as it is.
                if (cimPage != null && reportPage != null)
                {
                    if (reportPage.Height != cimPage.Height || reportPage.Width != cimPage.Width)
                    {
                        if (DialogManager.ShowMessageBox(ReportRes.LayoutDifferentSize, ReportRes.SupplementalPage, 
                            MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                        {
                            return (null, null);
                        }
                    }
                }
            }
            return (item, cimPage);
        }
        
        /// <summary>
        /// Called when 'Supplemental Page Above/Below' button is clicked
        /// </summary>
        public static async void AddReportSupplementalPage(string insertBeforeSectionName = null)
        {
            // Templates skip the browse and pass a null layout item to AddLayoutPage. Other
            // reports must pick a layout first. insertBeforeSectionName can be null.
            var activeReport = Report.Active;
            if (activeReport == null)
                return;

            Item layoutItem = null;
            if (!activeReport.IsTemplate)
            {
                (layoutItem, _) = await GetLayoutItem(activeReport.Page);
                if (layoutItem == null)
                    return;
            }

            //add it to the report
            await QueuedTask.Run(() =>
            {
                activeReport.AddLayoutPage(layoutItem, insertBeforeSectionName);
            });
        }
        public void AddReportSupplementalPageAbove()
        {
            var report = Report.Active;
            if (report == null)
                return;

            // The new page goes before the active section, or gets a null name when no section is
            // active.
            AddReportSupplementalPage(report.ActiveSection?.Name);
        }
        public void AddReportSupplementalPageBelow()
        {
            var report = Report.Active;
            if (report == null)
                return;

            var section = report.ActiveSection;
            // Uses the name of the element after the active one. When the active section is last,
            // name stays null. Example: active at index 1 of 3 elements, so the page goes before
            // element 2.
            int index = report.Elements.IndexOf(section) + 1;
            string name = null;
            if (index < report.Elements.Count)
                name = report.Elements[index].Name;

            AddReportSupplementalPage(name);
        }
        public static async void ReplaceReportLayoutPage(string layoutPageName = null)
        {
            var activeReport = Report.Active;
            if (activeReport == null)
                return;

            // Without an explicit name, the active section must be a named
            // ReportLayoutPageSection, and it becomes the page to replace.
            if (string.IsNullOrEmpty(layoutPageName))
            {
                var section = activeReport.ActiveSection;
                if (section == null || !(section is ReportLayoutPageSection) || string.IsNullOrEmpty(section.Name))
                    return;

                layoutPageName = section.Name;
            }

            // Only the chosen item is used; the page returned with it is not needed here.
            var (layoutItem, layoutPage) = await GetLayoutItem(activeReport.Page);
            if (layoutItem == null)
                return;

            //add it to the report
            await QueuedTask.Run(() =>
            {
                activeReport.ReplaceLayoutPage(layoutItem, layoutPageName);
            });
        }

        /// <summary>
        /// Called when Remove Supplemental Page button is clicked
        /// </summary>
        public static async void RemoveReportSupplementalPage()
        {
            var activeReport = Report.Active;
            var suppPageSection = activeReport?.ActiveSection;
            if (suppPageSection == null || !suppPageSection.IsSupplementalPageSectionElement())
                return;

            try
            {
                await QueuedTask.Run(() =>
                {
                    var sectionName = suppPageSection.Name;
                    activeReport.RemoveSupplementalPage(sectionName);
                });
            }
            catch (Exception e)
            {
                Trace.WriteLine($"Remove supplemental page Error: {e}");
                DialogManager.ShowMessageBox(ReportRes.RemoveGroupError, ReportRes.Report,
                    MessageBoxButton.OK, MessageBoxImage.Question);
            }
        }

        /// <summary>
        /// Called when 'Layout Page Properties' button is clicked.
        /// </summary>
        public static void OpenLayoutPageProperties()
        {
            // Finds the layout project item behind the active layout page by URI and opens its
            // properties. If the item can't be found, nothing happens.
            var layoutPage = Report.Active?.ActiveSection as ReportLayoutPageSection;
            if (layoutPage == null || string.IsNullOrEmpty(layoutPage.LayoutURI))
                return;
            
            var layoutItem = LayoutsModule.Current.FindLayoutProjectItem(layoutPage.LayoutURI);
            layoutItem?.OpenLayoutProperties();
        }

        internal bool CanEditReportLayoutPage
        {
            get
            {
                var activeReport = Report.Active;
                if (activeReport == null)
                    return false;

                var suppPageSection = activeReport.ActiveSection;
                if (suppPageSection == null || !(suppPageSection is ReportLayoutPageSection))
                    return false;

                // Editing also needs the layout project item to be found by URI, so a page whose
                // layout is no longer in the project disables the command.
                var projectItem = LayoutsModule.Current.FindLayoutProjectItem((suppPageSection as ReportLayoutPageSection).LayoutURI);
                if (projectItem == null)
                    return false;

                return true;
            }
        }
        public void EditReportLayoutPage()
        {
            if (CanEditReportLayoutPage)
                OpenLayout(Report.Active.ActiveSection as ReportLayoutPageSection);
        }

        /// <summary>
        /// Activates the first pane of the page's layout. If no pane is open, the layout project
        /// item is opened first and the panes are looked up again. If the item can't be found and
        /// no pane exists, nothing is activated.
        /// </summary>
        public static async void OpenLayout(ReportLayoutPageSection layoutPage)
        {
            var layoutPath = layoutPage?.LayoutURI;
            if (string.IsNullOrEmpty(layoutPath))
                return;

            var layoutPanes = LayoutsModule.GetLayoutPanes(layoutPath);
            if (layoutPanes == null || layoutPanes.Count <= 0)
            {
                var layoutProjectItem = LayoutsModule.Current.FindLayoutProjectItem(layoutPath);
                if (layoutProjectItem != null)
                {
                    //document not opened, need to first open it
                    await LayoutsModule.OpenLayoutAsync(layoutProjectItem);
                }
            }

            // The panes are queried again because opening the layout creates the pane that the
            // first lookup did not find.
            layoutPanes = LayoutsModule.GetLayoutPanes(layoutPath);
            if (layoutPanes != null && layoutPanes.Count > 0)
                ((Pane)layoutPanes[0]).Activate();
        }
        #endregion

        #region Element Z-Order

        internal bool CanMoveReportSectionElementUp
        {
            get
            {
                var activeReport = Report.Active;
                if (activeReport == null)
                    return false;

                var reportSectionElement = activeReport.ActiveSection;
                // Moving applies only to report sections and supplemental page sections. Other
                // active section kinds disable both the Up and Down commands.
                if (reportSectionElement == null || (!(reportSectionElement is ReportSection) && !reportSectionElement.IsSupplementalPageSectionElement()))
                    return false;

                int index = activeReport.Elements.IndexOf(reportSectionElement);
                // Index 0, the first element, or -1, not found in Elements, can't move up.
                if (index <= 0)
                    return false;

                return true;
            }
        }
        public async void MoveReportSectionElementUp()
        {
            if (!CanMoveReportSectionElementUp)
                return;

            var element = Report.Active.ActiveSection;
            // The target index is one less than the current index and is computed on the UI thread
            // before the move runs on the QueuedTask.
            int index = Report.Active.Elements.IndexOf(element) - 1;

            await QueuedTask.Run(() => 
            {
                Report.Active.MoveReportSectionElement(element, index);
            });
        }

        internal bool CanMoveReportSectionElementDown
        {
            get
            {
                var activeReport = Report.Active;
                if (activeReport == null)
                    return false;

                var reportSectionElement = activeReport.ActiveSection;
                if (reportSectionElement == null || (!(reportSectionElement is ReportSection) && !reportSectionElement.IsSupplementalPageSectionElement()))
                    return false;

                int index = activeReport.Elements.IndexOf(reportSectionElement);
                // The last element can't move further down.
                if (index >= activeReport.Elements.Count - 1)
                    return false;

                return true;
            }
        }
        public async void MoveReportSectionElementDown()
        {
            if (!CanMoveReportSectionElementDown)
                return;

            var element = Report.Active.ActiveSection;
            // The target index is one more than the current index. Example: an element at 2 moves
            // to 3.
            int index = Report.Active.Elements.IndexOf(element) + 1;

            await QueuedTask.Run(() => 
            {
                Report.Active.MoveReportSectionElement(element, index);
            });
        }

        #endregion

        /// <summary>
        /// Toggles whether the named supplemental page section includes page numbers, through an
        /// operation run by the report's OperationManager. Unknown names and elements that are not
        /// page sections are ignored.
        /// </summary>
        public static async void IncludePageNumbersOnSupplementalPage(string elementName)
        {
            var activeReport = Report.Active;
            if (activeReport == null)
                return;
            
            if (string.IsNullOrEmpty(elementName))
                return;

            var reportElement = activeReport.FindElement(elementName);
            if (!(reportElement?.CIMElement is CIMReportPageSection cimPageSection))
                return;

            // The new setting is the inverse of the section's current IncludePageNumber value.
            var op = new ReportPageIncludeNumbersUpdateOperation(activeReport, cimPageSection.Name, !cimPageSection.IncludePageNumber);
            await activeReport.OperationManager.DoAsync(op);
        }

        /// <summary>
        /// Toggles StartOnNewPage for the named page section through a general-settings operation
        /// on the report layout. The remaining flags are all passed as false.
        /// </summary>
        public static async void StartNewSupplementalPage(string elementName)
        {
            var activeReport = Report.Active;
            if (activeReport == null)
                return;
            
            if (string.IsNullOrEmpty(elementName))
                return;

            var reportElement = activeReport.FindElement(elementName);
            if (!(reportElement?.CIMElement is CIMReportPageSection cimPageSection))
                return;
            
            var op = new ReportElementGeneralSettingsOperation(activeReport.Layout, cimPageSection.Name, !cimPageSection.StartOnNewPage, false, false, false, false, false, false);
            await activeReport.OperationManager.DoAsync(op);
        }

        #region Remove Section Element
        internal bool CanRemoveReportSection
        {
            get
            {
                var activeReport = Report.Active;
                if (activeReport == null)
                    return false;

                var reportSectionElement = activeReport.ActiveSection;
                if (reportSectionElement == null)
                    return false;

                //can't remove the last section
                var sections = activeReport.Elements.OfType<ReportSection>();
                // The only remaining ReportSection can't be removed. Example: with two
                // ReportSections either can go; with one it can't. Other kinds, such as
                // supplemental pages, are not counted here.
                if (reportSectionElement is ReportSection && sections != null && sections.Count() == 1)
                    return false;

                return true;
            }
        }
        public async void RemoveReportSection()
        {
            if (!CanRemoveReportSection)
                return;

            var activeReport = Report.Active;
            if (activeReport == null)
                return;

            var reportSectionElement = activeReport.ActiveSection;
            if (reportSectionElement == null)
                return;

            try
            {
                // The section is removed by name on the QueuedTask. A failure is traced and shown
                // in a message box.
                await QueuedTask.Run(() => 
                {
                    var name = reportSectionElement.Name;
                    activeReport.RemoveSectionElement(name);
                });
            }
            catch (Exception e)
            {
                Trace.WriteLine($"Remove report section element error: {e}");
                DialogManager.ShowMessageBox(ReportRes.RemoveGroupError, ReportRes.Report, 
                    MessageBoxButton.OK, MessageBoxImage.Question);
            }
        }
        #endregion

        #region Add New Report
        public void AddNewReportAbove()
        {
            // The wizard creates a subreport and receives the active section's name. With no
            // active report or section the name is null.
            ReportCommands.OnOpenReportWizardInternal(ReportWizardMode.NewSubreport, Report.Active?.ActiveSection?.Name);
        }
        public void AddNewReportBelow()
        {
            var activeReport = Report.Active;
            if (activeReport == null)
                return;

            var section = Report.Active.ActiveSection;
            if (section == null)
                return;

            int index = activeReport.Elements.IndexOf(section);
            string name = null;
            // Passes the name of the element after the active one, where Above passes the active
            // one. When the active section is last, the name stays null.
            if (index + 1 < activeReport.Elements.Count)
                name = activeReport.Elements[index + 1].Name;

            ReportCommands.OnOpenReportWizardInternal(ReportWizardMode.NewSubreport, name);
        }
        #endregion

        #region Grouping and Sorting Prop Page
        public void EditGroupingSorting()
        {
            var activeReport = Report.Active;
            if (activeReport == null || activeReport.ActiveSection == null)
                return;

            // The target is the active data-source section, not the active section. A
            // ReportSection opens the section property sheet; a relate section opens the relate
            // properties; any other kind does nothing.
            if (activeReport.ActiveDataSourceSection is ReportSection section)
            {
                activeReport.ShowProperties("esri_reports_propertySheet", "esri_reports_reportGroupSortPage", section);
            }
            else if (activeReport.ActiveDataSourceSection is ReportRelateSection)
            {
                activeReport.ShowRelateProperties("esri_reports_reportGroupSortPage");
            }
        }
        #endregion

        #region Expressions Prop Page

        public void ShowExpressionsPropPage()
        {
            var activeReport = Report.Active;
            if (activeReport == null || activeReport.ActiveSection == null)
                return;

            // Uses the same dispatch as EditGroupingSorting but opens the expressions page.
            if (activeReport.ActiveDataSourceSection is ReportSection section)
            {
                activeReport.ShowProperties("esri_reports_propertySheet", "esri_reports_reportExpressionsPage", section);
            }
            else if (activeReport.ActiveDataSourceSection is ReportRelateSection)
            {
                activeReport.ShowRelateProperties("esri_reports_reportExpressionsPage");
            }
        }
        #endregion

        #region RC
        
        /// <summary>
        /// Asynchronously creates, saves and opens a report given specified parameters. 
        /// </summary>
        /// <param name="name"></param>
        /// <param name="reportDataSource"></param>
        /// <param name="page"></param>
        /// <param name="statProperties"></param>
        /// <param name="templatePath"></param>
        /// <param name="styling"></param>
        public static async Task CreateAndOpenReportAsync(string name, CIMReportDataSource reportDataSource, CIMPage page, CIMReportElementFieldProperties[] statProperties, string templatePath, string styling)
        {
            // A project, a data source and a page are all required. If any is missing the call
            // returns without creating a report.
            var projectId = Project.Current?.GetID();
            if (projectId == null || reportDataSource == null || page == null)
                return;

            Report report;
            using (var progressorSource = new ProgressorSource(ReportRes.CreatingReport, true))
            {
                try
                {
                    // The report is created on the QueuedTask under a cancellable progressor. If
                    // it is returned, its view is opened while the progressor is still alive.
                    report = await QueuedTask.Run(() => { return Module.CreateReport(projectId.Value, name, reportDataSource, page, statProperties, templatePath, styling); }, progressorSource.Progressor);
                }
                catch
                {
                    Utilities.LogError("ReportCommands.CreateAndOpenReportAsync() - failed to create report");
                    return;
                }

                if (report != null)
                    await report.OpenView();
            }
        }

        /// <summary>
        /// Asynchronously creates and saves a report, then adds it as a subreport to the active report.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="reportDataSource"></param>
        /// <param name="page"></param>
        /// <param name="statProperties"></param>
        /// <param name="templatePath"></param>
        /// <param name="styling"></param>
        /// <param name="insertSectionName"></param>
        public static async Task CreateAndAddToReportAsync(string name, CIMReportDataSource reportDataSource, CIMPage page, CIMReportElementFieldProperties[] statProperties, string templatePath, string styling, string insertSectionName)
        {
            // Creates a report and then adds it to the active report as a subreport. The project
            // item is found by the new report's URI and added at the named section's index.
            var projectId = Project.Current?.GetID();
            if (projectId == null || reportDataSource == null || page == null)
                return;

            Report newReport;
            using (var progressorSource = new ProgressorSource(ReportRes.CreatingReport, true))
            {
                try
                {
                    newReport = await QueuedTask.Run(() => { return Module.CreateReport(projectId.Value, name, reportDataSource, page, statProperties, templatePath, styling); }, progressorSource.Progressor);
                }
                catch
                {
                    Utilities.LogError("ReportCommands.CreateAndAddToReportAsync() - failed to create report");
                    return;
                }

                if (newReport != null)
                {
                    var adjustPageSize = false;
                    var activeReport = Report.Active;
                    // If no report is active after creation, the new report exists but is not
                    // added anywhere.
                    if (activeReport == null)
                        return;

                    var activeReportPage = activeReport.Page;
                    // Raw page height and width are compared. OK sets adjustPageSize and Cancel
                    // stops before the report is added.
                    if (activeReportPage.Height != newReport.Page.Height || activeReportPage.Width != newReport.Page.Width)
                    {
                        if (DialogManager.ShowMessageBox(ReportRes.ReportDifferentSize, ReportRes.ReportProjectItemDisplayType, MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.Cancel)
                        {
                            return;
                        }

                        adjustPageSize = true;
                    }

                    int insertIndex = -1;
                    if (!string.IsNullOrEmpty(insertSectionName))
                    {
                        var insertSection = activeReport.FindElement(insertSectionName);
                        // Unlike the above and below helpers, the index is the named section's own
                        // position, with no plus one.
                        insertIndex = activeReport.Elements.IndexOf(insertSection);
                    }

                    var currentProject = Project.Current;
                    if (currentProject != null)
                    {
                        try
                        {
                            await QueuedTask.Run(() =>
                            {
                                // The project item is looked up by the new report's URI. If it
                                // isn't found, the add is skipped without an error.
                                var reportItem = currentProject.FindItem(newReport.URI);
                                if (reportItem != null)
                                {
                                    activeReport.AddSubReport(reportItem, insertIndex, adjustPageSize);
                                }
                            });
                        }
                        catch
                        {
                            Utilities.LogError("ReportCommands.CreateAndAddToReportAsync() - failed to add subreport");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asynchronously copies a report given a URI. If successful, returns a Report object, else null.
        /// </summary>
        /// <param name="reportUri"></param>
        /// <returns>A report instance or null.</returns>
        public static async Task<Report> CopyReportAsync(string reportUri)
        {
            if (string.IsNullOrWhiteSpace(reportUri))
                return null;

            using (var progrssorSource = new ProgressorSource(ReportRes.CopyingReport, true))
            {
                try
                {
                    // The copy runs on the QueuedTask. The returned URI is then resolved to a
                    // model on the calling thread.
                    var newReportUri = await QueuedTask.Run(() => { return Module.CopyReport(reportUri); }, progrssorSource.Progressor);

                    var newReport = Module.GetReport(newReportUri);

                    return newReport;
                }
                catch
                {
                    Utilities.LogError("ReportCommands.CopyReportAsync() - failed to copy report: " + reportUri);
                    // Failure is logged and shown to the user, and the method then returns null.
                    DialogManager.ShowMessageBox(String.Format(ReportRes.CopyingReportErrorFMT, reportUri), "", MessageBoxButton.OK, MessageBoxImage.Question);
                }
                return null;
            }
        }

        /// <summary>
        /// Async method that attempts to copy a report item. If any items fail to copy, a message box is displayed listing those
        /// failed items.
        /// </summary>
        /// <param name="items">The items to copy.</param>
        /// <returns></returns>
        public static async Task CopyReportItemsAsync(ESRI.ArcGIS.ItemIndex.ItemInfoValue[] items)
        {
            // Each item is copied in its own try, so one failure does not stop the rest. The names
            // of failed items are collected for a single message at the end.
            if (items == null || items.Length == 0)
                return;

            List<string> errorItems = new List<string>();

            using (var progressorSource = new ProgressorSource(ReportRes.CopyingReports, true))
            {
                await QueuedTask.Run(() =>
                {
                    foreach (var item in items)
                    {
                        try
                        {
                            // The progressor status is updated per item, so the item name shows
                            // while its copy runs.
                            progressorSource.Progressor.Status = string.Format(ReportRes.CopyingReportStatusFmt, item.name);
                            Module.CopyReport(item.catalogPath);
                        }
                        catch
                        {
                            errorItems.Add(item.name);
                            Utilities.LogError("ReportCommands.CopyReportItemsAsync() - failed to copy report: " + item.name + ", " + item.catalogPath);
                        }
                    }
                }, progressorSource.Progressor);

                if (errorItems.Count > 0)
                {
                    string items1 = string.Empty;

                    // Joins the failed names with ", ". For example, failures A and B give "A, B".
                    for (int i = 0; i < errorItems.Count; i++)
                    {
                        if (i > 0)
                            items1 += ", ";

                        items1 += errorItems[i];
                    }

                    DialogManager.ShowMessageBox(String.Format(ReportRes.CopyingReportsErrorFmt, items1), "", MessageBoxButton.OK, MessageBoxImage.Question);
                }
            }
        }

        /// <summary>
        /// Asynchronously loads a report model from an invisible layout instance.
        /// </summary>
        /// <param name="reportPath"></param>
        /// <param name="progressor"></param>
        /// <returns></returns>
        public static async Task<Report> LoadReportModelAsync(string reportPath, Progressor progressor)
        {
            // Returns the model that is already loaded, if there is one. Otherwise it loads on the
            // QueuedTask and looks the model up again, which can still be null.
            var report = Module.GetReport(reportPath);
            if (report != null)
                return report;

            await QueuedTask.Run(() =>
            {
                try
                {
                    Trace.WriteLine("Opening Report: " + reportPath);
                    Module.LoadReportModel(reportPath);
                }
                catch (COMException)
                {
                    Utilities.LogError("ReportCommands.LoadReportModelAsync() - failed to open report");
                    // A COMException is logged and replaced by a generic exception that reaches
                    // the caller. Other exceptions pass through unchanged.
                    throw new Exception("LoadReportModelAsync failed");
                }
            }, progressor);

            return Module.GetReport(reportPath);
        }

        /// <summary>
        /// Asynchronously removes a report given a URI.
        /// </summary>
        /// <param name="reportUri"></param>
        public static async Task RemoveReportAsync(string reportUri)
        {
            if (string.IsNullOrWhiteSpace(reportUri))
                return;

            ProgressorSource ps = null;
            try
            {
                // The report's panes are closed on the UI thread before the removal starts. ps is
                // created only afterwards, so if closing fails it is still null and the finally
                // block skips it.
                await Utilities.StartOnUIThread(() =>
                {
                    //we want synchronous in the since we are removing the underlying layout
                    ArcGIS.Desktop.Core.ReportFrameworkExtender.CloseReportPanes(FrameworkApplication.Panes, reportUri);
                });

                ps = new ProgressorSource(ReportRes.RemovingReport, true);
                await QueuedTask.Run(() =>
                {
                    // The report is removed on the QueuedTask under the progressor. Any failure in
                    // either step shows one message box with the URI.
                    Module.RemoveReport(reportUri);
                }, ps.Progressor);
            }
            catch
            {
                Utilities.LogError("ReportCommands.RemoveReport() - failed to remove report: " + reportUri);
                DialogManager.ShowMessageBox(String.Format(ReportRes.RemoveReportErrorFMT, reportUri), "", MessageBoxButton.OK, MessageBoxImage.Question);
            }
            finally
            {
                ps?.Dispose();
            }
        }

        /// <summary>
        /// Renames a report's file name (Name property) only given a report instance and new name.
        /// </summary>
        /// <param name="report"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static bool SetReportName(Report report, string name)
        {
            // A null report or a blank name returns false without trying. SetName runs on the
            // calling thread, and an exception is logged and gives false.
            if (report == null || string.IsNullOrWhiteSpace(name))
                return false;

            var renamed = false;
            try
            {
                report.SetName(name);
                renamed = true;
            }
            catch
            {
                Utilities.LogError("ReportCommands.SetReportNameAsync() - failed to rename report: " + report.Name + " - " + report.URI);
            }

            return renamed;
        }

        /// <summary>
        /// Asynchronously renames a report's file name (Name property) only given a report instance and new name.
        /// </summary>
        /// <param name="report"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static async Task<bool> SetReportNameAsync(Report report, string name)
        {
            // Same checks as SetReportName, but SetName runs on the QueuedTask under a progressor,
            // and a failure also shows a message box naming the report.
            if (report == null || string.IsNullOrWhiteSpace(name))
                return false;

            var renamed = false;
            using (var destSource = new ProgressorSource(ReportRes.RenamingReport, true))
            {
                try
                {
                    await QueuedTask.Run(() => { report.SetName(name); }, destSource.Progressor);
                    renamed = true;
                }
                catch
                {
                    Utilities.LogError("ReportCommands.SetReportNameAsync() - failed to rename report: " + report.Name + " - " + report.URI);
                    DialogManager.ShowMessageBox(String.Format(ReportRes.RenameReportErrorFMT, report.Name), "", MessageBoxButton.OK, MessageBoxImage.Question);
                }
                return renamed;
            }
        }
        #endregion
    }
}
