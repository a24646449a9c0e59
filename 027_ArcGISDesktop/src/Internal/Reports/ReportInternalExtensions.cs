/*
 * Links report editing to the layout framework. Extension helpers walk from a layout element to
 * its report, its containing section and that section's field properties. ReportHook is the one
 * static instance installed on LayoutsModule. It swaps the remembered new-element tool choices
 * between a layout snapshot and a report snapshot, and it answers layout questions about captions,
 * context menus and paste. RestoreReportInfo captures a section payload, the page payload and the
 * page height on the worker thread so that Restore can push them back later. The three Operation
 * classes each store the old value when they are built, so undo can write it back through
 * ReportsModule.ReportService.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Properties;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Reports;
using System.Linq;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Ribbon;
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Reports
{
  public static partial class ReportInternalExtensions
  {
    /// <summary>
    /// Resolves the report through ReportsModule; the helpers below chain on the result with
    /// null-conditionals, so a null report only stops the chain.
    /// </summary>
    public static Report FindReport(this Layout layout)
    {
      return ReportsModule.FindReport(layout);
    }

    /// <summary>
    /// A null report yields null instead of throwing.
    /// </summary>
    public static ReportSectionElement FindParentSection(this Report report, string elementName)
    {
      return report?.FindContainerReportSectionElement(elementName);
    }

    /// <summary>
    /// A null section propagates as a null list rather than an empty one.
    /// </summary>
    public static List<CIMReportElementFieldProperties> FindCIMFieldProperties(this ReportSectionElement reportSection)
    {
      return reportSection?.GetCIMReportElementFieldProperties();
    }

    /// <summary>
    /// Walks element, then its container Layout, then the report, then the section found by element
    /// name. A missing link at any step returns an empty list, so callers can enumerate the result
    /// without a null check. element.Name is only reached once report is non-null, which needs
    /// element to be non-null.
    /// </summary>
    public static List<CIMReportElementFieldProperties> FindCIMFieldPropertiesForElement(this Element element)
    {
      var layout = element?.Container as Layout;
      var report = layout?.FindReport();
      var reportSection = report?.FindParentSection(element.Name);
      if (reportSection != null)
        return reportSection.GetCIMReportElementFieldProperties(element.Name);

      return new List<CIMReportElementFieldProperties>();
    }

    /// <summary>
    /// A null element, a null CIMElement, a null Graphic.Text value or any exception from
    /// LayoutUtil.GetValue all end in string.Empty.
    /// </summary>
    public static string GetGraphicText(this Element element)
    {
      try
      {
        if (element?.CIMElement != null)
          return LayoutUtil.GetValue<string>(element.CIMElement, "Graphic.Text") ?? string.Empty;
      }
      catch
      {
      }
      return string.Empty;
    }

    /// <summary>The group field of a group header or footer section; null for any other element.</summary>
    public static string GetGroupFieldName(this Element element) =>
      (element as ReportGroupHeader)?.GroupFieldName ?? (element as ReportGroupFooter)?.GroupFieldName;
  }

  /// <summary>
  /// Bridges layout-side behaviour to reports: it swaps tool state on activation and supplies
  /// captions, context menu ids and paste handling through IReportHook.
  /// </summary>
  internal class ReportHook : IReportHook
  {
    /// <summary>
    /// The hook is assigned to LayoutsModule before Activate runs, so the hook is already installed
    /// while the tool state is being swapped.
    /// </summary>
    public static void ActivateHookOnLayout()
    {
      LayoutsModule.ReportHook = Current;
      Current.Activate();
    }

    /// <summary>
    /// Deactivate runs before the hook is cleared, so the report's tool choices are saved and the
    /// layout's are put back; if no hook is installed, only the null assignment happens.
    /// </summary>
    public static void DeactivateHookFromLayout()
    {
      LayoutsModule.ReportHook?.Deactivate();
      LayoutsModule.ReportHook = null;
    }

    private ReportLayoutState _layoutState;//The state of the report layout before we activate
    private ReportLayoutState _reportState;//The last state of the report memoized on a deactivate of report

    /// <summary>
    /// Snapshots the layout's current tools first, then applies the report's remembered tools. On
    /// the first activation _reportState is freshly created, so all four tool ids applied are null.
    /// </summary>
    void IReportHook.Activate()
    {
      // save current layout state.
      if (_layoutState == null)
        _layoutState = new ReportLayoutState();
      _layoutState.QueryFromLayout();

      if (_reportState == null)
        _reportState = new ReportLayoutState();
      _reportState.ApplyToLayout();
    }

    /// <summary>
    /// Mirrors Activate in reverse: it records the report's current tools, then restores the
    /// layout's. Null-conditionals let this run before any Activate has created the states.
    /// </summary>
    void IReportHook.Deactivate()
    {
      _reportState?.QueryFromLayout();
      _layoutState?.ApplyToLayout();
    }

    /// <summary>
    /// A single instance created once; both static methods above install and remove this same
    /// object.
    /// </summary>
    public static IReportHook Current { get; } = new ReportHook();

    /// <summary>
    /// When the caller passes None, the type is taken from the current selection. If that is still
    /// None, the selected element's type-name string is matched instead. Anything unrecognised gets
    /// the generic Resources.Element caption.
    /// </summary>
    string IReportHook.GetHumanReadableTypeString(LayoutElementType type)
    {
      if (type == LayoutElementType.None)
        type = Element.GetSelectedElementType();
      switch (type)
      {
        case LayoutElementType.ReportSection:
          return ReportSection.CaptionElement;
        case LayoutElementType.ReportHeader:
          return ReportHeader.CaptionElement;
        case LayoutElementType.ReportFooter:
          return ReportFooter.CaptionElement;
        case LayoutElementType.ReportPageHeader:
          return ReportPageHeader.CaptionElement;
        case LayoutElementType.ReportPageFooter:
          return ReportPageFooter.CaptionElement;
        case LayoutElementType.ReportGroupHeader:
          return ReportGroupHeader.CaptionElement;
        case LayoutElementType.ReportGroupFooter:
          return ReportGroupFooter.CaptionElement;
        case LayoutElementType.ReportDetails:
          return ReportDetails.CaptionElement;
        case LayoutElementType.ReportLayoutPageSection:
          return ReportLayoutPageSection.CaptionElement;
        case LayoutElementType.None:
          // Fallback matching by full type name for selections whose LayoutElementType could not
          // be resolved.
          switch (Element.GetSelectedTypeString())
          {
            case "ArcGIS.Desktop.Internal.Reports.ReportSection":
              return ReportSection.CaptionElement;
            case "ArcGIS.Desktop.Internal.Reports.ReportHeader":
              return ReportHeader.CaptionElement;
            case "ArcGIS.Desktop.Internal.Reports.ReportFooter":
              return ReportFooter.CaptionElement;
            case "ArcGIS.Desktop.Internal.Reports.ReportPageHeader":
              return ReportPageHeader.CaptionElement;
            case "ArcGIS.Desktop.Internal.Reports.ReportPageFooter":
              return ReportPageFooter.CaptionElement;
            case "ArcGIS.Desktop.Internal.Reports.ReportGroupHeader":
              return ReportGroupHeader.CaptionElement;
            case "ArcGIS.Desktop.Internal.Reports.ReportGroupFooter":
              return ReportGroupFooter.CaptionElement;
            case "ArcGIS.Desktop.Internal.Reports.ReportDetails":
              return ReportDetails.CaptionElement;
            case "ArcGIS.Desktop.Internal.Reports.ReportLayoutPageSection":
              return ReportLayoutPageSection.CaptionElement;
            default:
              return Resources.Element;
          }

        default:
          return Resources.Element;
      }
    }

    ObservableCollection<SubElement> IReportHook.GetSelectedSubElements(
      string selectedTypeString,
      HashSet<string> enabledTypes,
      HashSet<SubStyle> enabledSubStyles)
    {
      // empty so the Selection View pane remains empty.
      return null;
    }

    /// <summary>
    /// Uses exact GetType() comparisons, so a subclass of any listed section type does not match
    /// these branches. MapFrame, ChartFrame and text elements are then tested by kind. The method
    /// returns null when nothing matches.
    /// </summary>
    string IReportHook.ContextMenuOverride(Element element)
    {
      Type type = element.GetType();
      if (type == typeof(ArcGIS.Desktop.Reports.ReportSection))
        return (element as ArcGIS.Desktop.Reports.ReportSection).ContextMenuId;

      if (type == typeof(ArcGIS.Desktop.Reports.ReportHeader))
        return ReportHeader.ContextMenuId;

      if (type == typeof(ArcGIS.Desktop.Reports.ReportFooter))
        return ReportFooter.ContextMenuId;

      if (type == typeof(ArcGIS.Desktop.Reports.ReportPageHeader))
        return ReportPageHeader.ContextMenuId;

      if (type == typeof(ArcGIS.Desktop.Reports.ReportPageFooter))
        return ReportPageFooter.ContextMenuId;

      if (type == typeof(ArcGIS.Desktop.Reports.ReportGroupHeader))
        return ReportGroupHeader.ContextMenuId;

      if (type == typeof(ArcGIS.Desktop.Reports.ReportGroupFooter))
        return ReportGroupFooter.ContextMenuId;

      if (type == typeof(ArcGIS.Desktop.Reports.ReportDetails))
        return ReportDetails.ContextMenuId;

      if (type == typeof(ArcGIS.Desktop.Reports.ReportRelateSection))
        return ReportRelateSection.ContextMenuId;

      if (type == typeof(ArcGIS.Desktop.Reports.ReportLayoutPageSection))
        return (element as ArcGIS.Desktop.Reports.ReportLayoutPageSection).ContextMenuId;

      // A map frame inside a details, group header or group footer section gets the dynamic menu.
      // Any other section, or having no active report, gives the static menu.
      if (element is MapFrame)
      {
        var report = ArcGIS.Desktop.Reports.Report.Active;
        var reportSectionElement = report?.FindContainerReportSectionElement(element);
        if (reportSectionElement is ReportDetails || reportSectionElement is ReportGroupHeader || reportSectionElement is ReportGroupFooter)
          return "esri_report_mapFrameDynamicContextMenu";
        return "esri_report_mapFrameStaticContextMenu";
      }

      if (element is ChartFrame)
        return "esri_reports_chartFrameContextMenu";

      if (Element.IsTextElement(element))
        return "esri_reports_textElementContextMenu";

      return null;
    }

    /// <summary>
    /// Returns true only while no report section element is selected.
    /// </summary>
    bool IReportHook.HasElementDockPaneSelection()
    {
      return !ReportSectionElement.IsReportSectionElementSelected();
    }

    string IReportHook.GetNoElementSelectedText()
    {
      return ReportRes.NoElementSelected;
    }

    bool IReportHook.HasReportTextChange()
    {
      return ReportUtilities.HasEditingElementFieldProperties();
    }

    /// <summary>
    /// False when there is no active report or active section, or when the active section is the
    /// top-level ReportSection. Otherwise either the report element clipboard format or ordinary
    /// layout elements allow paste.
    /// </summary>
    bool IReportHook.CanPaste
    {
      get
      {
        var report = Report.Active;
        if (report?.ActiveSection == null || report.ActiveSection is ReportSection) return false;
        return (Clipboard.ContainsData("ArcGIS Report Element")) || ClipboardUtil.CanPasteElements;
      }
    }

    /// <summary>
    /// Returns a completed task without changing anything when elements is null, the target group
    /// name is missing, or the batch is rejected. Otherwise it runs a PasteElementsOperation
    /// through the layout's OperationManager.
    /// </summary>
    Task IReportHook.Paste(Layout layout, string srcUri, WKSEnvelope srcExtent, int srcUnitID, CIMElement[] elements, string groupElementName)
    {
      if (elements == null)
        return Task.CompletedTask;//Nothing to do.
      else if (string.IsNullOrEmpty(groupElementName))
        return Task.CompletedTask;//Only support Paste into a report section.

      // One section element or unsupported element anywhere in the array rejects the whole batch;
      // no partial paste is attempted.
      if (elements.Where(e => e is CIMReportSectionElement || !ReportExtensions.IsSupportedReportElement(e)).FirstOrDefault() != null)
        return Task.CompletedTask;//Nothing to do this layout doesn't support this element.

      return layout.OperationManager.DoAsync(new PasteElementsOperation(layout, srcUri, srcExtent, srcUnitID, elements, groupElementName));//From a Paste clipboard command
    }
  }

  /// <summary>
  /// Holds four tool ids copied to and from the static NewElementToolBase properties, so two
  /// instances can hold the layout's and the report's choices separately.
  /// </summary>
  internal class ReportLayoutState
  {
    public string LastLineTool { get; set; }
    public string LastPolygonTool { get; set; }
    public string LastTextTool { get; set; }
    public string LastMapFrameTool { get; set; }

    /// <summary>
    /// Query the current state of the layout.
    /// </summary>
    public void QueryFromLayout()
    {
      LastLineTool = NewElementToolBase.LastLineTool;
      LastPolygonTool = NewElementToolBase.LastPolygonTool;
      LastTextTool = NewElementToolBase.LastTextTool;
      LastMapFrameTool = NewElementToolBase.LastMapFrameTool;
    }

    /// <summary>
    /// persist the report/this state on the layout
    /// </summary>
    public void ApplyToLayout()
    {
      NewElementToolBase.LastLineTool = LastLineTool;
      NewElementToolBase.LastPolygonTool = LastPolygonTool;
      NewElementToolBase.LastTextTool = LastTextTool;
      NewElementToolBase.LastMapFrameTool = LastMapFrameTool;
    }
  }

  /// <summary>
  /// Snapshot of one report section and its page, taken so the report can be put back as it was.
  /// Both the constructor and Restore must run on the worker thread.
  /// </summary>
  internal struct RestoreReportInfo
  {
    private Report Report;
    public string ReportSectionName;
    public ICIMPayload ReportSectionPayload;
    public ICIMPayload PagePayload;
    public double ReportHeight;
    public bool HeightChanged;

    public RestoreReportInfo(Report report, string reportSectionName, bool heightChanged)
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();//Must be called on the worker thread

      this.Report = report;
      this.ReportSectionName = reportSectionName;

      try
      {
        // Only this query is guarded. On failure the section payload stays null and the exception
        // goes to BlindCatchHandler; the page serialization and height read below are not wrapped.
        var elements = LayoutsModule.ElementService.QueryElements(Project.Current.GetID(), report.URI, new[] { this.ReportSectionName }, SerializationFlags.complete);
        this.ReportSectionPayload = elements?.FirstOrDefault();
      }
      catch (Exception e)
      {
        this.ReportSectionPayload = null;//Unlikely, but ignore.
        ReportUtilities.BlindCatchHandler(e);
      }

      // The page is serialized in IL format and handed back unchanged to RestoreReport.
      this.PagePayload = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(report.Layout.Page, CIMPayloadFormat.IL);
      this.ReportHeight = report.PageHeight;
      this.HeightChanged = heightChanged;
    }

    public void Restore()
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();//Must be called on the worker thread

      //In this instance if the call fails just ignore it. Go back and restore the report as best we can
      //But do not throw an exception.
      var restoreInfo = this;//Need a copy of 'this' due to closure
      ReportUtilities.BlindCatchHandler(() =>
      {
        ReportsModule.ReportService.RestoreReport(restoreInfo.Report.Layout.ProjectID, restoreInfo.Report.URI, restoreInfo.ReportSectionName, restoreInfo.ReportSectionPayload, restoreInfo.PagePayload);
        // Sync notifications fire only when the height changed: first the new page height, then a
        // placement change for the restored section. Both run inside the same blind catch as
        // RestoreReport.
        if (restoreInfo.HeightChanged)
        {
          (ReportsModule.Current as IReportSync).OnReportPageHeightChanged(restoreInfo.Report.Layout.ProjectID, restoreInfo.Report.URI, restoreInfo.ReportHeight);
          (LayoutsModule.Current as IElementSync).OnElementPlacementChanged(restoreInfo.Report.Layout.ProjectID, restoreInfo.Report.URI, new[] { restoreInfo.ReportSectionName }, true);
        }
      });
    }
  }

  /// <summary>
  /// The old name is read at construction, so the operation must be built before any rename. Do
  /// runs SetName directly on the worker thread, DoAsync queues the same call, Redo repeats Do, and
  /// Undo writes _oldName back.
  /// </summary>
  internal class RenameReportOperation : Operation
  {
    protected Report _report;
    protected string _oldName;
    protected string _newName;
    protected int _projectId;

    public RenameReportOperation(int projectID, Report report, string newName)
    {
      _report = report;
      _oldName = _report.Name;
      _newName = newName;
      _projectId = projectID;
    }

    public override string Name
    {
      get
      {
        return String.Format(ReportRes.OperationRenameReport);
      }
    }

    public override string Category
    {
      get
      {
        return ReportRes.OperationsCategoryReport;
      }
    }

    protected override Task DoAsync()
    {
      return QueuedTask.Run(() =>
      {
        ReportsModule.ReportService.SetName(_projectId, this._report.URI, _newName);
      });
    }

    protected override bool Do()
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();//Must be called on the worker thread

      ReportsModule.ReportService.SetName(_projectId, this._report.URI, _newName);
      return true;
    }

    protected override Task RedoAsync()
    {
      return DoAsync();
    }

    protected override Task UndoAsync()
    {
      return QueuedTask.Run(() =>
      {
        ReportsModule.ReportService.SetName(_projectId, this._report.URI, _oldName);
      });
    }
  }

  /// <summary>
  /// Same pattern as renaming: _oldHeight comes from report.PageHeight at construction. Undo sets
  /// that height back, while Do, DoAsync and Redo set _newHeight.
  /// </summary>
  internal class ChangeReportPageHeightOperation : Operation
  {
    protected Report _report;
    protected double _oldHeight;
    protected double _newHeight;
    protected int _projectId;

    public ChangeReportPageHeightOperation(int projectID, Report report, double newHeight)
    {
      _report = report;
      _oldHeight = _report.PageHeight;
      _newHeight = newHeight;
      _projectId = projectID;
    }

    public override string Name
    {
      get
      {
        return String.Format(ReportRes.OperationChangeReportPageSize);
      }
    }

    public override string Category
    {
      get
      {
        return ReportRes.OperationsCategoryReport;
      }
    }

    protected override Task DoAsync()
    {
      return QueuedTask.Run(() =>
      {
        ReportsModule.ReportService.SetPageHeight(_projectId, this._report.URI, _newHeight);
      });
    }

    protected override bool Do()
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();//Must be called on the worker thread

      ReportsModule.ReportService.SetPageHeight(_projectId, this._report.URI, _newHeight);
      return true;
    }

    protected override Task RedoAsync()
    {
      return DoAsync();
    }

    protected override Task UndoAsync()
    {
      return QueuedTask.Run(() =>
      {
        ReportsModule.ReportService.SetPageHeight(_projectId, this._report.URI, _oldHeight);
      });
    }
  }

  /// <summary>
  /// Changes the definition query of one section's data source. The section and its old query are
  /// resolved in the constructor, so undo restores what was current when the operation was built.
  /// </summary>
  internal class ReportChangeDefQueryOperation : Operation
  {
    protected Report _report;
    protected int _projectId;
    protected string _oldQuery = String.Empty;
    protected string _newQuery = String.Empty;
    protected string _sectionName = String.Empty;

    public ReportChangeDefQueryOperation(int projectID, Report report, string newQuery, string sectionName = null)
    {
      _report = report;
      _sectionName = sectionName;
      ReportDataSource dataSource = null;
      // Without a section name, the report's own report element is used and its name is recorded.
      // If no such element exists, _sectionName stays null and _oldQuery stays empty.
      if (string.IsNullOrEmpty(_sectionName))
      {
        var report_section = _report.FindReportElement();
        dataSource = report_section?.DataSource;
        _sectionName = report_section?.Name;
      }
      else
      {
        // Only a ReportSection or a ReportRelateSection supplies a data source. For any other
        // element, or an unknown name, _oldQuery remains empty, so undo would set an empty query
        // on that section.
        var element = _report.Layout.FindElement(_sectionName);
        if (element is ReportSection)
          dataSource = (element as ReportSection).DataSource;
        else if (element is ReportRelateSection)
          dataSource = (element as ReportRelateSection).DataSource;
      }
      // Example: if a section currently filters "POP > 1000" and newQuery is "POP > 5000", undo
      // later sets "POP > 1000" again.
      if (dataSource != null)
        _oldQuery = dataSource.DefinitionQuery;
      _newQuery = newQuery;
      _projectId = projectID;
    }

    public override string Name
    {
      get
      {
        return String.Format(ReportRes.OperationChangeDefQuery);
      }
    }

    public override string Category
    {
      get
      {
        return ReportRes.OperationsCategoryReport;
      }
    }

    /// <summary>
    /// The queued lambda returns InternalDo's bool, but DoAsync exposes it only as a Task, so a
    /// false result is not visible to the caller.
    /// </summary>
    protected override Task DoAsync()
    {
      return QueuedTask.Run(() =>
      {
        return InternalDo();
      });
    }

    protected override bool Do()
    {
      return InternalDo();
    }

    protected override Task RedoAsync()
    {
      return DoAsync();
    }

    protected override Task UndoAsync()
    {
      return QueuedTask.Run(() =>
      {
        InternalUndo();
      });
    }

    /// <summary>
    /// Sets the query and then refreshes the report's TOCs. Any exception is passed to
    /// BlindCatchHandler and the method returns false instead of throwing; the refresh is skipped
    /// when SetDefinitionQuery fails.
    /// </summary>
    private bool InternalDo()
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();//Must be called on the worker thread

      try
      {
        ReportsModule.ReportService.SetDefinitionQuery(_projectId, this._report.URI, _newQuery, _sectionName);
        _report.RefreshTOCs();
        return true;
      }
      catch (Exception e)
      {
        ReportUtilities.BlindCatchHandler(e);
      }
      return false;
    }

    /// <summary>
    /// Restores _oldQuery and refreshes the TOCs; failures are swallowed by BlindCatchHandler
    /// rather than surfacing from UndoAsync.
    /// </summary>
    private void InternalUndo()
    {
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();//Must be called on the worker thread

      ReportUtilities.BlindCatchHandler(() =>
      {
        ReportsModule.ReportService.SetDefinitionQuery(_projectId, this._report.URI, _oldQuery, _sectionName);
        _report.RefreshTOCs();
      });
    }
  }
}
