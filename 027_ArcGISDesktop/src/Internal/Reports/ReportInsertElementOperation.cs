/*
 * Inserts layout elements into a report and keeps the report's field lists in step with them. The
 * first constructor consumes the field properties that ReportUtilities left pending, or builds map
 * frame properties. Initialize runs once, on the first Do. It resolves the target section and its
 * data source, adds any missing data source fields, and records before and after XML of the
 * section's field list and element field properties in two ReportFieldChanges objects. Do applies
 * the after set once the base insert finishes; Undo reverses the insert and then reapplies the
 * before set.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Reports;
using ArcGIS.Desktop.Internal.Reports.Dialogs;
using ArcGIS.Desktop.Internal.Layouts;
using System;
using System.Linq;
using ArcGIS.Desktop.Internal.Mapping;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Reports
{
  internal partial class ReportInsertElementOperation : InsertElementsOperation
  {
    /// <summary>
    /// Set by the first Initialize, so a redo reuses the snapshots taken on the first Do instead of
    /// rebuilding them from sections that have already changed.
    /// </summary>
    private bool _initialized;
    private ArcGIS.Desktop.Reports.Report _report;
    /// <summary>
    /// Field properties to register in the target section for the inserted elements.
    /// </summary>
    private List<CIMReportElementFieldProperties> _elementFieldProperties = null;
    /// <summary>
    /// _newFieldChanges holds the state applied by Do and _oldFieldChanges the state restored by
    /// Undo. Both stay null when Initialize finds nothing to change, and Do and Undo then skip
    /// them.
    /// </summary>
    private ReportFieldChanges _newFieldChanges;
    private ReportFieldChanges _oldFieldChanges;
    /// <summary>
    /// The section chosen together with the pending field properties. When it is null, the active
    /// section decides the target.
    /// </summary>
    private ReportSectionElement _reportSectionInsert;

    public ReportInsertElementOperation(Layout layout, CIMElement[] cimElements, string groupElementName = null)
      : base(layout, cimElements, groupElementName, null, showProgressDialog: true)
    {
      _report = layout.FindReport();
      if (_elementFieldProperties == null)
        _elementFieldProperties = new List<CIMReportElementFieldProperties>();

      // Item1 holds the pending field properties and Item2 the section to insert into.
      var elementFieldPropsReportSections = ReportUtilities.GetNewElementFieldProperties();

      var reportElementFieldProperties = elementFieldPropsReportSections.Item1;
      var reportSectionElementInsert = elementFieldPropsReportSections.Item2;
      _reportSectionInsert = reportSectionElementInsert;

      if (reportElementFieldProperties != null)
      {
        // The pending values are cleared so that only this operation consumes them and the next
        // insert does not pick them up.
        ReportUtilities.SetEditingElementFieldProperties(null);
        ReportUtilities.SetNewElementFieldProperties(null, null);

        // An expression replaces the single pending property with the fields that the first
        // element's expression refers to, and each of those is tagged with that element's name.
        if (reportElementFieldProperties.Field == Layouts.Properties.Resources.ExpressionOption)
        {
          var expressionFieldsProperties = ReportDynamicText.GetReportExpressionFields(
            _report, cimElements?.FirstOrDefault());
          if (expressionFieldsProperties?.Count > 0)
          {
            foreach (var expressionFieldsProperty in expressionFieldsProperties)
            {
              expressionFieldsProperty.Element = cimElements?.FirstOrDefault()?.Name;
              _elementFieldProperties.Add(expressionFieldsProperty);
            }
          }
        }
        else
        {
          // A plain field property is tied to the first element by name.
          reportElementFieldProperties.Element = cimElements?.FirstOrDefault()?.Name;
          _elementFieldProperties.Add(reportElementFieldProperties);
          return;
        }
      }
      else
      {
        //Add the map surround properties for mapframes
        if (cimElements?.FirstOrDefault() is CIMMapFrame mapFrame)
        {
          // Map frames get spatial map series properties only in group header, group footer and
          // details sections; other sections add no properties.
          if (_report?.ActiveSection is ReportGroupHeader || _report?.ActiveSection is ReportGroupFooter ||
            _report?.ActiveSection is ReportDetails)
          {
            // The series is tied to the frame by name, rounds the scale to 1000 and uses a 10
            // percent margin.
            var spatialMapSeries = new CIMSpatialMapSeries()
            {
              Enabled = true,
              MapFrameName = mapFrame.Name,
              ScaleRounding = 1000,
              Margin = 10,
              MarginType = ArcGIS.Core.Geometry.UnitType.Percent
            };

            reportElementFieldProperties = new CIMReportMapFrameElementProperties()
            {
              Element = mapFrame.Name,
              SpatialMapSeries = spatialMapSeries
            };

            _elementFieldProperties.Add(reportElementFieldProperties);
          }
        }
      }    
    }

    /// <summary>
    /// Takes no pending field properties and no insert section, so Initialize targets the active
    /// report section.
    /// </summary>
    public ReportInsertElementOperation(Layout layout, CIMGraphic[] cimGraphics, string[] proposedNames,
      string groupElementName = null, string operationName = null)
      : base(layout, cimGraphics, proposedNames, null, groupElementName, operationName)
    {
      _report = layout.FindReport();
      if (_elementFieldProperties == null)
        _elementFieldProperties = new List<CIMReportElementFieldProperties>();
    }

    /// <summary>
    /// Initialize runs before the base insert. The after state is then applied synchronously, so
    /// this must run on the worker thread.
    /// </summary>
    protected override void InternalDo()
    {
      Initialize();
      base.InternalDo();
      _newFieldChanges?.ApplyChanges(_report.Layout.ProjectID, _report.URI);
    }

    /// <summary>
    /// The elements are removed first; then the before field state is restored on the worker
    /// thread.
    /// </summary>
    protected override async Task UndoAsync()
    {
      await base.UndoAsync();

      if (_oldFieldChanges != null)
        await _oldFieldChanges.ApplyChangesAsync(_report.Layout.ProjectID, _report.URI);
    }

    /// <summary>
    /// Each object is created only when it is missing, so a report section change and a section
    /// change can land in the same pair.
    /// </summary>
    private void CreateFieldChangeObjects()
    {
      if(_newFieldChanges == null)
        _newFieldChanges = new ReportFieldChanges();
      if(_oldFieldChanges == null)
        _oldFieldChanges = new ReportFieldChanges();
    }

    private void Initialize()
    {
      if (_initialized)
        return;
      _initialized = true;

      // Without a group name, the element goes into the active report section, addressed by that
      // section's name.
      if (String.IsNullOrEmpty(_groupElementName))
      {
        var activeReportSection = (_container as Layout).FindReport().ActiveSection;
        if (activeReportSection != null)
          _groupElementName = activeReportSection.Name;
      }

      if (_elementFieldProperties == null)
      {
        // When no properties were given, the elements' report text is scanned, and expression text
        // expands into the fields it references.
        var editProperties = ReportDynamicText.CheckForReportText(_report, _cimElements);
        if (editProperties != null && editProperties.Count > 0)
        {
          _elementFieldProperties = new List<CIMReportElementFieldProperties>();
          foreach (var editProperty in editProperties)
          {
            if (editProperty.FieldProperties.Field == Layouts.Properties.Resources.ExpressionOption)
            {
              var expressionFieldsProperties = ReportDynamicText.GetReportExpressionFields(
                _report, _cimElements?.FirstOrDefault());
              if (expressionFieldsProperties?.Count > 0)
              {
                _elementFieldProperties.AddRange(expressionFieldsProperties);
              }
            }
            else
            {
              _elementFieldProperties.Add(editProperty.FieldProperties);
            }
          }
        }
      }

      ReportSectionElement containerReportSectionElement = null;
      ReportDataSource reportDataSource = null;

      // The data source comes from the active section unless an insert section was given. In that
      // case it is the section's own data source or its parent's, with report sections checked
      // before relate sections.
      if (_reportSectionInsert == null)
      {
        containerReportSectionElement = _report.ActiveDataSourceSection;
        reportDataSource = _report.ActiveSectionDataSource;        
      }
      else
      {
        if (_reportSectionInsert is ReportSection)
        {
          containerReportSectionElement = _reportSectionInsert;
          reportDataSource = (_reportSectionInsert as ReportSection).DataSource;
        }
        else if (_reportSectionInsert.Parent is ReportSection)
        {
          containerReportSectionElement = _reportSectionInsert.Parent as ReportSection;
          reportDataSource = (_reportSectionInsert.Parent as ReportSection).DataSource;          
        }
        else if (_reportSectionInsert is ReportRelateSection)
        {
          containerReportSectionElement = _reportSectionInsert;
          reportDataSource = (_reportSectionInsert as ReportRelateSection).DataSource;
        }
        else if(_reportSectionInsert.Parent is ReportRelateSection)
        {
          containerReportSectionElement = _reportSectionInsert.Parent as ReportRelateSection;
          reportDataSource = (_reportSectionInsert.Parent as ReportRelateSection).DataSource;
        }
      }
      
      var container = _container;

      // Fields are considered only when there are properties and a group name to place the element
      // under.
      if (_elementFieldProperties != null && _elementFieldProperties.Count > 0 && !string.IsNullOrEmpty(_groupElementName))
      {
        var addFields = new List<CIMReportField>();
        foreach (var fieldProps in _elementFieldProperties)
        {
          if (reportDataSource != null)
          {
            var existingField = reportDataSource.FindField(fieldProps.Field);
            // Fields already in the data source are skipped.
            if (existingField == null) // don't add if field already exists
            {
              FieldDescription[] fds = null;
              // Field descriptions come from the map member when there is one, otherwise from the
              // data connection.
              if (reportDataSource.MapMember != null)
                fds = FieldUtilities.GetFieldDescriptions(reportDataSource.MapMember, true, RendererTarget.None);
              else if (reportDataSource.DataConnection != null)
                fds = FieldUtilities.GetFieldDescriptions(reportDataSource.DataConnection);

              if(fds != null)
              {
                // Find the FieldDescription that matches the field we are adding.
                var fieldDescription = fds.FirstOrDefault(fd => fd.Name == fieldProps.Field);
                if (fieldDescription != null)
                {
                  var newReportField = reportDataSource.GetAddField(fieldProps.Field);
                  addFields.Add(newReportField);
                }
                else
                {
                  // Arcade expression fields still need to be added, they are not geodatabase fields.
                  if (fieldProps.Field?.Contains("expression/") ?? false)
                  {                   
                    // Expression fields are added hidden, with field order 0.
                    var newReportField = new CIMReportField()
                    {
                      Name = fieldProps.Field,
                      IsVisible = false,
                      FieldOrder = 0
                    };
                    addFields.Add(newReportField);
                  }
                }
              }
            }
          }
          else if(_report.IsTemplate && containerReportSectionElement != null)
          {
            // A template report with no data source but a known container section gets the field
            // as visible, without checking any field descriptions.
            var newReportField = new CIMReportField()
            {
              Name = fieldProps.Field,
              IsVisible = true,
              FieldOrder = 0
            };
            addFields.Add(newReportField);
          }
        }
        
        if (addFields.Count > 0)
        {
          var newReportFields = new List<CIMReportField>();
          // If the container is neither kind of section, the list stays empty. The before state is
          // then empty and the after state holds only the new fields.
          if (containerReportSectionElement is ReportSection)
          {
            newReportFields = (containerReportSectionElement as ReportSection).GetCIMReportFields();
          }
          if(containerReportSectionElement is ReportRelateSection)
          {
            newReportFields = (containerReportSectionElement as ReportRelateSection).GetCIMReportFields();
          }
          // The section's current field list is serialized as the before state first. AddRange
          // then changes that same list for the after state, so these steps must stay in this
          // order.
          CreateFieldChangeObjects();
          _oldFieldChanges.AddReportSectionChange(containerReportSectionElement.Name, ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(newReportFields.ToArray()));

          newReportFields.AddRange(addFields);
          _newFieldChanges.AddReportSectionChange(containerReportSectionElement.Name, ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(newReportFields.ToArray()));
        }
      }

      // The target is the explicit insert section if there is one; otherwise it is the report
      // section element containing the group element, which is found by name.
      var containerElement = _reportSectionInsert ?? ReportSectionElement.FindContainerReportSectionElement(container.FindElement(_groupElementName, true) as Element);

      // Insert the element field properties into the section that the element will be inserted into.
      if (containerElement != null)
      {
        // The before state is serialized before the new properties are appended to the same list.
        var currentSectionFieldProps = containerElement.GetCIMReportElementFieldProperties();
        CreateFieldChangeObjects();

        _oldFieldChanges.AddSectionChange(containerElement.Name, ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(currentSectionFieldProps.ToArray()));

        // Example: a section with two element properties and one new property yields a before XML
        // with two entries and an after XML with three.
        currentSectionFieldProps.AddRange(_elementFieldProperties);
        _newFieldChanges.AddSectionChange(containerElement.Name, ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(currentSectionFieldProps.ToArray()));
      }    
    }
  }
}
