using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Reports;

namespace ArcGIS.Desktop.Internal.Reports
{
  /// <summary>
  /// Update-elements operation for a report map frame: besides the map frame element it writes the
  /// frame's CIMReportMapFrameElementProperties (spatial series and highlight flag) in the active
  /// section, keeping serialized before and after states for undo.
  /// </summary>
  internal class ReportUpdateMapFrameElementOperation : UpdateElementsOperation
  {
    private ArcGIS.Desktop.Reports.Report _report;
    private ArcGIS.Desktop.Reports.ReportSectionElement _section;
    private CIMSpatialMapSeries _spatialMapSeries;
    private bool _highlightFeatures;
    private bool _initialized;
    private ReportFieldChanges _newFieldChanges;
    private ReportFieldChanges _oldFieldChanges;

    public ReportUpdateMapFrameElementOperation(Layout layout, string[] names, CIMElement[] cimElements, CIMSpatialMapSeries spatialMapSeries,
      bool highlightFeatures, string description = null, bool showProgress = true)
      : base(layout, names, cimElements, description, showProgress, true)
    {
      _report = layout.FindReport();
      _section = _report?.ActiveSection;
      _spatialMapSeries = spatialMapSeries;
      _highlightFeatures = highlightFeatures;
    }

    protected override bool DoInternal()
    {
      Initialize();
      var result = base.DoInternal();
      _newFieldChanges?.ApplyChanges(_report.Layout.ProjectID, _report.URI);
      return result;
    }

    protected override void UndoInternal()
    {
      base.UndoInternal();
      _oldFieldChanges?.ApplyChanges(_report.Layout.ProjectID, _report.URI);
    }

    /// <summary>
    /// Runs once, so redo reuses the same snapshots. The frame's entry in the section is replaced by
    /// one carrying the new series and highlight flag, or added when the section has none.
    /// </summary>
    private void Initialize()
    {
      if (_initialized)
        return;
      _initialized = true;

      var elementName = _oldNames?.FirstOrDefault();
      if (_report == null || _section == null || string.IsNullOrEmpty(elementName))
        return;

      var fieldProps = _section.GetCIMReportElementFieldProperties();
      var oldFieldProps = fieldProps.ToList();

      var existing = fieldProps.OfType<CIMReportMapFrameElementProperties>().FirstOrDefault(f => f.Element == elementName);
      var mapFrameProps = existing?.Clone() ?? new CIMReportMapFrameElementProperties { Element = elementName };
      mapFrameProps.SpatialMapSeries = _spatialMapSeries;
      mapFrameProps.HighlightFeatures = _highlightFeatures;
      if (existing != null)
        fieldProps[fieldProps.IndexOf(existing)] = mapFrameProps;
      else
        fieldProps.Add(mapFrameProps);

      _newFieldChanges = new ReportFieldChanges();
      _oldFieldChanges = new ReportFieldChanges();
      _newFieldChanges.AddSectionChange(_section.Name, ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(fieldProps.ToArray()));
      _oldFieldChanges.AddSectionChange(_section.Name, ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(oldFieldProps.ToArray()));
    }
  }
}
