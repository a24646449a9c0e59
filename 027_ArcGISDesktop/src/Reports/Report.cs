using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Operations;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Reports;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Reports.Events;
using ServiceContracts;
using ConnectionStatus = ArcGIS.Desktop.Mapping.ConnectionStatus;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ReportPaneViewModel = ArcGIS.Desktop.Internal.Reports.ReportPaneViewModel;

namespace ArcGIS.Desktop.Reports
{
  /// <summary>
  /// A report of the project: its layout (the sections and the elements in them, kept by the
  /// layouts module like any layout), its definition as the report service last handed it on, its
  /// data connection and, while the report is shown, its active section. The report service calls
  /// the report back through <see cref="ReportSync"/>.
  /// </summary>
  public partial class Report : PropertyChangedBase, IDisposable
  {
    private CIMReport _definition;
    private ReportSectionElement _activeSection;
    private ConnectionStatus _connectionStatus;
    private bool _isTemplateDirty;

    internal Report(int projectID, string reportPath)
    {
      ProjectID = projectID;
      URI = reportPath;
      Layout = new Layout(reportPath, projectID);
      ReportSync = new Sync(this);
    }

    #region Identity

    /// <summary>The report's path in its project; its layout has the same.</summary>
    public string URI { get; }

    internal int ProjectID { get; }

    /// <summary>The layout that holds the report's sections.</summary>
    public Layout Layout { get; }

    /// <summary>The name of the report (the name of its layout); set, it renames the report (on the worker thread).</summary>
    public string Name
    {
      get => Layout?.Name;
      set => SetName(value);
    }

    /// <summary>The report of the active report view; null when no report view is active.</summary>
    public static Report Active => ReportView.Active?.Report;

    /// <summary>The project item of the report.</summary>
    internal Item ProjectItem => Project.Current?.GetItems<Item>().FirstOrDefault(item => item.Path == URI);

    /// <summary>Renames the report.</summary>
    public void SetName(string name)
    {
      LayoutUtil.EnsureCIMThread();
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException(nameof(name));
      ReportsModule.ReportService.SetName(ProjectID, URI, name);
    }

    public override string ToString() => Name;

    #endregion

    #region Template

    /// <summary>Whether the report is a report template (opened from a template file) rather than a report of the project.</summary>
    public bool IsTemplate { get; private set; }

    /// <summary>The template file the report was opened from or last saved to.</summary>
    internal string TemplateFile { get; set; }

    /// <summary>Whether the template changed since it was opened or saved.</summary>
    internal bool IsTemplateDirty => IsTemplate && _isTemplateDirty;

    internal void ResetTemplateDirtyState() => _isTemplateDirty = false;

    private void OnChanged()
    {
      if (IsTemplate)
        _isTemplateDirty = true;
    }

    #endregion

    #region Definition

    /// <summary>The state of the report's data connection.</summary>
    public ConnectionStatus ConnectionStatus
    {
      get => _connectionStatus;
      private set => SetProperty(ref _connectionStatus, value, nameof(ConnectionStatus));
    }

    /// <summary>The report's CIM definition as the report service holds it now.</summary>
    public CIMReport GetDefinition()
    {
      LayoutUtil.EnsureCIMThread();
      var payload = ReportsModule.ReportService.GetReport(ProjectID, URI);
      return payload == null ? null : LayoutsModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMReport>(payload);
    }

    /// <summary>Hands a new CIM definition of the report to the report service.</summary>
    public void SetDefinition(CIMReport cimReport)
    {
      LayoutUtil.EnsureCIMThread();
      if (cimReport == null)
        throw new ArgumentNullException(nameof(cimReport));
      ReportsModule.ReportService.SetReport(ProjectID, URI, LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(cimReport, CIMPayloadFormat.XML));
    }

    /// <summary>Takes the report's definition: its layout's page and sections made anew.</summary>
    private void Init(CIMReport cimReport)
    {
      if (cimReport == null)
        return;
      _definition = cimReport;
      Layout.Init(cimReport);
      SyncActiveReportSection();
      NotifyPropertyChanged(nameof(Name));
      NotifyPropertyChanged(nameof(PageHeight));
    }

    #endregion

    #region Page

    /// <summary>The report's page.</summary>
    internal CIMPage Page => Layout?.Page;

    /// <summary>The height of the report's pages.</summary>
    public double PageHeight => _definition?.Height ?? Page?.Height ?? 0.0;

    /// <summary>Hands a new page of the report to its layout.</summary>
    public void SetPage(CIMPage page) => Layout.SetPage(page);

    /// <summary>The preview pages last made for the report.</summary>
    internal string[] PreviewPages { get; set; }

    #endregion

    #region Elements

    /// <summary>The report's sections.</summary>
    public ReadOnlyObservableCollection<Element> Elements => Layout.Elements;

    internal OperationManager OperationManager => Layout.OperationManager;

    public Element FindElement(string elementName, bool recurse = true) => Layout.FindElement(elementName, recurse);

    public void SelectElements(IEnumerable<Element> elements) => Layout.SelectElements(elements);

    internal void SelectElements(IEnumerable<string> elementNames, bool syncViewer, bool syncTOC) => Layout.SelectElements(elementNames, syncViewer, syncTOC);

    /// <summary>The report section (the main report's section) of the report.</summary>
    internal ReportSection FindReportElement() => Layout.Elements.OfType<ReportSection>().FirstOrDefault();

    /// <summary>The section element (header, details, footer, ...) that holds the named element; the element itself when it is one.</summary>
    internal ReportSectionElement FindContainerReportSectionElement(string elementName) =>
      FindContainerReportSectionElement(Layout.FindElement(elementName, true) as Element);

    internal ReportSectionElement FindContainerReportSectionElement(Element element) =>
      ReportSectionElement.FindContainerReportSectionElement(element);

    /// <summary>The root report section (not a group or related report's section, however deep they nest) that holds the named element.</summary>
    internal ReportSection FindContainerReportSection(string elementName)
    {
      for (var element = FindContainerReportSectionElement(elementName) as Element; element != null; element = element.Parent as Element)
        if (element is ReportSection section)
          return section;
      return null;
    }

    /// <summary>The section with a data source (the report section or a related report's section) that holds the element.</summary>
    private static ReportSectionElement FindDataSourceSection(Element element)
    {
      while (element != null)
      {
        if (element is ReportSection || element is ReportRelateSection)
          return element as ReportSectionElement;
        element = element.Parent as Element;
      }
      return null;
    }

    #endregion

    #region Active section

    /// <summary>The section that the report's view works in.</summary>
    public ReportSectionElement ActiveSection
    {
      get => _activeSection;
      private set => SetProperty(ref _activeSection, value, nameof(ActiveSection));
    }

    /// <summary>The section with a data source that the active section belongs to.</summary>
    internal ReportSectionElement ActiveDataSourceSection => FindDataSourceSection(ActiveSection) ?? FindReportElement();

    /// <summary>The data source of the active section.</summary>
    internal ReportDataSource ActiveSectionDataSource =>
      (ActiveDataSourceSection as ReportSection)?.DataSource ?? (ActiveDataSourceSection as ReportRelateSection)?.DataSource;

    /// <summary>Makes the section the active one, in the report service too; with select, the section is selected as well.</summary>
    internal void ActivateReportSection(ReportSectionElement section, bool select = false)
    {
      if (section == null)
        return;
      ActiveSection = section;
      ReportsModule.ReportService.SetActiveReportSection(ProjectID, URI, section.Name);
      if (select)
        Layout.SelectElements(new[] { section.Name }, true, true);
    }

    /// <summary>Activates the section that holds the first of the elements, when it is not the active one.</summary>
    internal void CheckActivateReportSection(IEnumerable<string> elementNames, bool select)
    {
      var section = FindContainerReportSectionElement(elementNames?.FirstOrDefault());
      if (section != null && section != ActiveSection)
        ActivateReportSection(section, select);
    }

    /// <summary>Finds the active section again among the report's sections (after the layout took a new definition).</summary>
    internal void SyncActiveReportSection()
    {
      var name = ActiveSection?.Name;
      ActiveSection = (string.IsNullOrEmpty(name) ? null : Layout.FindElement(name, true) as ReportSectionElement) ?? FindReportElement();
    }

    /// <summary>The descriptions of the fields of the active section's data source.</summary>
    internal FieldDescription[] GetFieldDescriptions()
    {
      var mapMember = ActiveSectionDataSource?.MapMember;
      if (mapMember is BasicFeatureLayer featureLayer)
        return featureLayer.GetFieldDescriptions()?.ToArray();
      if (mapMember is StandaloneTable table)
        return table.GetFieldDescriptions()?.ToArray();
      return null;
    }

    #endregion


    #region Sections

    /// <summary>The report section (the main report's section).</summary>
    internal ReportSection ReportSection => FindReportElement();

    /// <summary>The selected sections of the report.</summary>
    internal IEnumerable<ReportSectionElement> SelectedReportSections => Layout.GetSelectedElements().OfType<ReportSectionElement>();

    /// <summary>The relates that the related report sections directly in the container use.</summary>
    internal HashSet<string> GetAllRelates(IElementContainer container) =>
      new HashSet<string>((container?.GetElements() ?? new List<IElement>()).OfType<ReportRelateSection>().Select(section => section.RelateName).Where(name => !string.IsNullOrEmpty(name)));

    /// <summary>Adds a group on the field to the section (the report section or a related report's section).</summary>
    public void AddGroup(string groupFieldName, bool sortAscending, bool caseSensitiveSort, string parentGroupFieldName, string containerSectionName)
    {
      LayoutUtil.EnsureCIMThread();
      ReportsModule.ReportService.AddGroup(ProjectID, URI, groupFieldName, sortAscending, caseSensitiveSort, parentGroupFieldName, containerSectionName, IsTemplate);
    }

    /// <summary>Removes the groups on the fields; the parent section names line up with the field names.</summary>
    internal void RemoveGroups(IEnumerable<string> groupFieldNames, IEnumerable<string> parentSectionNames)
    {
      LayoutUtil.EnsureCIMThread();
      ReportsModule.ReportService.RemoveGroup(ProjectID, URI, groupFieldNames.ToArray(), parentSectionNames.ToArray(), true);
    }

    /// <summary>Moves the group of the header one place up or down among its section's groups.</summary>
    internal void MoveGroupSection(ReportGroupHeader groupHeader, bool moveUp)
    {
      LayoutUtil.EnsureCIMThread();
      if (groupHeader == null)
        return;
      ReportsModule.ReportService.MoveGroupSection(ProjectID, URI, groupHeader.GroupFieldName, moveUp, FindDataSourceSection(groupHeader)?.Name);
    }

    /// <summary>Moves the related report's section one place up or down.</summary>
    internal void MoveRelateSection(string relateSectionName, bool moveUp)
    {
      LayoutUtil.EnsureCIMThread();
      ReportsModule.ReportService.MoveRelateSection(ProjectID, URI, relateSectionName, moveUp);
    }

    /// <summary>Moves the section to the index among the report's sections.</summary>
    internal void MoveReportSectionElement(Element element, int newIndex)
    {
      LayoutUtil.EnsureCIMThread();
      if (element == null)
        return;
      ReportsModule.ReportService.MoveReportSectionElement(ProjectID, URI, element.Name, newIndex);
    }

    internal void RemoveRelatedReport(string relatedReportSectionName)
    {
      LayoutUtil.EnsureCIMThread();
      ReportsModule.ReportService.RemoveRelatedReport(ProjectID, URI, relatedReportSectionName, true);
    }

    internal void RemoveSectionElement(string sectionElementName)
    {
      LayoutUtil.EnsureCIMThread();
      ReportsModule.ReportService.RemoveReportSectionElement(ProjectID, URI, sectionElementName);
    }

    internal void RemoveSupplementalPage(string pageSectionName)
    {
      LayoutUtil.EnsureCIMThread();
      ReportsModule.ReportService.RemoveSupplementalPage(ProjectID, URI, pageSectionName);
    }

    /// <summary>
    /// Adds a supplemental page from the layout (a layout of the project or a layout file) before the
    /// named section (at the end without one); a template adds a blank page (no item). Returns the new page's name.
    /// </summary>
    internal string AddLayoutPage(Item layoutItem, string insertBeforeSectionName)
    {
      LayoutUtil.EnsureCIMThread();
      if (layoutItem != null && !(layoutItem is LayoutProjectItem))
        return ReportsModule.ReportService.AddLayoutPageFromFile(ProjectID, URI, layoutItem.Path, string.Empty, insertBeforeSectionName);
      return ReportsModule.ReportService.AddLayoutPage(ProjectID, URI, layoutItem?.Path ?? string.Empty, string.Empty, insertBeforeSectionName);
    }

    /// <summary>Puts a page from the layout in the place of the named supplemental page.</summary>
    internal void ReplaceLayoutPage(Item layoutItem, string layoutPageName)
    {
      LayoutUtil.EnsureCIMThread();
      if (layoutItem == null || string.IsNullOrEmpty(layoutPageName))
        return;
      AddLayoutPage(layoutItem, layoutPageName);
      RemoveSupplementalPage(layoutPageName);
    }

    /// <summary>Adds the report (a report of the project or a report file) as a subreport at the index (at the end for -1).</summary>
    internal string[] AddSubReport(Item reportItem, int insertIndex, bool adjustPageSize)
    {
      LayoutUtil.EnsureCIMThread();
      if (reportItem == null)
        return null;
      var subReport = ReportsModule.Current?.GetReport(reportItem.Path);
      if (subReport != null)
        return ReportsModule.ReportService.AddSubReport(ProjectID, URI, XmlUtil.ToXml(subReport.GetDefinition()), insertIndex, adjustPageSize);
      return ReportsModule.ReportService.AddSubReportFromFile(ProjectID, URI, reportItem.Path, insertIndex, adjustPageSize, false);
    }

    /// <summary>Adds the report template file as a subreport at the index; newTemplate marks the bundled blank template.</summary>
    internal string[] AddTemplateSubReport(string templatePath, int insertIndex, bool adjustPageSize, bool newTemplate)
    {
      LayoutUtil.EnsureCIMThread();
      return ReportsModule.ReportService.AddSubReportFromFile(ProjectID, URI, templatePath, insertIndex, adjustPageSize, newTemplate);
    }

    #endregion

    #region Panes

    /// <summary>Opens a report pane for the report (an open one is brought forward).</summary>
    public Task<IReportPane> OpenView() => FrameworkApplication.Panes.CreateReportPaneAsync(this);

    internal void ForEachReportPane(Action<ReportPaneViewModel> action)
    {
      foreach (var pane in FrameworkApplication.Panes.FindReportPanes(this).OfType<ReportPaneViewModel>().ToList())
        action(pane);
    }

    /// <summary>Rebuilds the contents of the report's panes; with an element, only that element's entry where the pane can.</summary>
    internal void RefreshTOCs(bool refreshAll = true, Element element = null) =>
      ForEachReportPane(pane => pane.RefreshTOC(refreshAll, element));

    /// <summary>Shows the report's property sheet at the page, for the report and the section.</summary>
    internal bool ShowProperties(string sheetID, string pageID, ReportSectionElement section) =>
      PropertySheet.ShowDialog(sheetID, Name, pageID, new object[] { this, section }) == true;

    /// <summary>Shows the report's property sheet at the page for the active related report (the active section's data source section).</summary>
    internal bool ShowRelateProperties(string pageID) =>
      ShowProperties("esri_reports_propertySheet", pageID, ActiveDataSourceSection);

    /// <summary>Opens the preview window of the report's first pages.</summary>
    internal async void OpenPreviewWindow()
    {
      var viewModel = new Internal.Reports.Dialogs.ReportPreviewDialogViewModel();
      var window = new Internal.Reports.Dialogs.ReportPreviewDialogView { DataContext = viewModel, Owner = FrameworkApplication.Current.MainWindow };
      window.Show();
      await viewModel.Initialize(this);
    }

    #endregion

    public void Dispose()
    {
      foreach (var element in Layout.Elements)
        element.Dispose();
      ActiveSection = null;
    }

    #region IReportSync

    /// <summary>The report's side of the report service's callbacks (the reports module passes them on).</summary>
    internal IReportSync ReportSync { get; }

    private sealed class Sync : IReportSync
    {
      private readonly Report _report;

      internal Sync(Report report) => _report = report;

      public void OnReportCreated(int projectID, string reportPath, string reportXML, ConnectionStatus status, bool fireEvent, bool isTemplate, string templateName)
      {
        _report.IsTemplate = isTemplate;
        _report.TemplateFile = templateName;
        _report.ConnectionStatus = status;
        _report.Init(string.IsNullOrEmpty(reportXML) ? null : XmlUtil.FromXml<CIMReport>(reportXML));
        _report.ResetTemplateDirtyState();
        if (fireEvent)
          ReportAddedEvent.Publish(new ReportUpdatedEventArgs(_report));
      }

      public void OnReportRemoved(int projectID, string reportPath) => _report.Dispose();

      public void OnReportRenamed(int projectID, string reportPath, string newName)
      {
        _report.Layout.Name = newName;
        _report.NotifyPropertyChanged(nameof(Name));
        _report.OnChanged();
        ReportPropertyChangedEvent.Publish(new ReportPropertyChangedEventArgs(_report, ReportEventHint.ReportName));
      }

      public void OnReportSectionChanged(int projectID, string reportPath, string reportSectionName, ICIMPayload reportSectionPayload, ICIMPayload pagePayload, ReportSectionUpdateHint updateHint, ICIMPayload reportPayload)
      {
        if (reportPayload != null)
          _report._definition = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMReport>(reportPayload) ?? _report._definition;
        _report.SyncActiveReportSection();
        _report.OnChanged();
        var section = _report.Layout.FindElement(reportSectionName, true) as ReportSectionElement;
        ReportSectionChangedEvent.Publish(new ReportSectionChangedEventArgs(_report, section, reportSectionName, ReportEventHint.ReportDefinition));
      }

      public void OnElementsUpdated(int projectID, string layoutPath, string[] elementNames, ICIMPayload[] elementPayloads) => _report.OnChanged();

      public void OnReportPageHeightChanged(int projectID, string reportPath, double newHeight)
      {
        if (_report._definition != null)
          _report._definition.Height = newHeight;
        _report.NotifyPropertyChanged(nameof(PageHeight));
        _report.OnChanged();
      }

      public void OnReportDataSourceChanged(int projectID, string reportPath, string reportSectionName, string reportDataSourceXml, ConnectionStatus status)
      {
        _report.ConnectionStatus = status;
        var section = (string.IsNullOrEmpty(reportSectionName) ? null : _report.Layout.FindElement(reportSectionName, true) as ReportSection) ?? _report.FindReportElement();
        if (section != null && !string.IsNullOrEmpty(reportDataSourceXml))
          section.OnReportDataSourceChanged(XmlUtil.FromXml<CIMReportDataSource>(reportDataSourceXml));
        _report.OnChanged();
        ReportDataSourceChangedEvent.Publish(new ReportDataSourceChangedEventArgs(_report, section, section?.DataSource, ReportEventHint.DataSource));
      }

      public void OnReportRelatedDataSourceChanged(int projectID, string reportPath, string reportSectionName, string reportDataSourceXml, string relateName, ConnectionStatus status)
      {
        var section = _report.Layout.FindElement(reportSectionName, true) as ReportRelateSection;
        if (section?.CIMElement is CIMRelatedReportSection cimSection && !string.IsNullOrEmpty(reportDataSourceXml))
        {
          cimSection.DataSource = XmlUtil.FromXml<CIMReportDataSource>(reportDataSourceXml);
          section.Init(cimSection);
        }
        _report.OnChanged();
        ReportDataSourceChangedEvent.Publish(new ReportDataSourceChangedEventArgs(_report, section, section?.DataSource, ReportEventHint.DataSource));
      }

      public void OnElementsInserted(int projectID, string containerPath, string[] elementNames, string[] elementXMLs, string groupElementName, int[] indices) => _report.OnChanged();

      public void OnElementsDeleted(int projectID, string reportPath, string[] elementNames, bool isGroupingOperation)
      {
        if (_report.ActiveSection != null && elementNames?.Contains(_report.ActiveSection.Name) == true)
          _report.SyncActiveReportSection();
        _report.OnChanged();
      }

      public void OnReportSectionElementMoved(int projectID, string reportPath, string elementName, int newIndex) => _report.OnChanged();

      /// <summary>The report service asks to open a view of the report: a report pane opens on the UI thread. No handle is handed back.</summary>
      public IntPtr BeginOpenReportView(string reportPath)
      {
        Internal.Mapping.Utilities.NonAwaitScheduleUIThread(() => _ = _report.OpenView(), System.Windows.Threading.DispatcherPriority.Normal);
        return IntPtr.Zero;
      }

      /// <summary>Brings an open pane of the report forward; false when none is open.</summary>
      public bool ActivateOpenPane(string reportPath)
      {
        var pane = FrameworkApplication.Panes.FindReportPanes(_report).OfType<Pane>().FirstOrDefault();
        if (pane == null)
          return false;
        Internal.Mapping.Utilities.NonAwaitScheduleUIThread(() => pane.Activate(), System.Windows.Threading.DispatcherPriority.Normal);
        return true;
      }

      public void OnReportTemplateSavedAs(int projectID, string oldReportPath, string newReportPath)
      {
        _report.TemplateFile = newReportPath;
        _report.ResetTemplateDirtyState();
      }

      public void OnReportExpressionsChanged(int projectID, string reportPath, string reportSectionName, string[] reportExpressionsXml)
      {
        (_report.Layout.FindElement(reportSectionName, true) as ReportSection)?.OnReportExpressionsChanged(reportExpressionsXml);
        _report.OnChanged();
      }
    }

    #endregion
  }
}
