/*
 * Updates report layout elements and keeps the report's element field properties and field lists
 * consistent with the edit. Initialize runs once, on the first Do. A rename only rewrites element
 * names in the field properties of the containing sections. Any other edit replaces each edited
 * element's field property in its parent section and adds the fields the data source lacks. Both
 * paths store before and after XML in two ReportFieldChanges objects; Do applies the after set
 * once the base update returns, and Undo reapplies the before set after the base undo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Reports;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Reports.Dialogs;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Layouts;

namespace ArcGIS.Desktop.Internal.Reports
{
  internal class ReportUpdateElementsOperation : UpdateElementsOperation
  {
    private ArcGIS.Desktop.Reports.Report _report;
    /// <summary>
    /// The editing properties that ReportUtilities left pending; the constructor consumes and
    /// clears them.
    /// </summary>
    private ReportElementEditingFieldProperties _editingElementFieldProperties;
    /// <summary>
    /// Keeps the snapshots from the first Do, so a redo does not rebuild them.
    /// </summary>
    private bool _initialized = false;
    private ReportFieldChanges _newFieldChanges;
    private ReportFieldChanges _oldFieldChanges;

    public ReportUpdateElementsOperation(Layout layout, string[] names, CIMElement[] cimElements, string description = null, bool showProgress = true)
      : base(layout, names, cimElements, description, showProgress, true)
    {
      _report = layout.FindReport();
      _editingElementFieldProperties = ReportUtilities.GetEditingElementFieldProperties();
      if (_editingElementFieldProperties != null)
        ReportUtilities.SetEditingElementFieldProperties(null);
    }

    /// <summary>
    /// True only when both name arrays are non-empty, have equal length and differ at some index.
    /// Example: old A,B and new A,C give true; arrays of unequal length give false.
    /// </summary>
    public bool IsRename
    {
      get
      {              
        bool hasOldNames = _oldNames?.Length > 0;
        bool hasNewNames = _newNames?.Length > 0;

        if (hasOldNames && hasNewNames && _oldNames.Length == _newNames.Length)
        {
          for (int i = 0; i < _oldNames.Length; i++)
          {
            if (_oldNames[i] != _newNames[i])
              return true;
          }
        }
        return false;
      }
    }

    /// <summary>
    /// Initialize runs before the base update. The after state is then applied synchronously, so
    /// this must run on the worker thread.
    /// </summary>
    protected override bool DoInternal()
    {    
      Initialize();
      var result = base.DoInternal();

      _newFieldChanges?.ApplyChanges(_report.Layout.ProjectID, _report.URI);

      return result;
    }

    protected override void UndoInternal()
    {
      // Undo reverses the order of Do: the elements first, then the field state.
      base.UndoInternal();

      _oldFieldChanges?.ApplyChanges(_report.Layout.ProjectID, _report.URI);
    }

#region Private and Helper Methods

    private void Initialize()
    {
      if (_initialized)
        return;
      _initialized = true;

      // A rename takes over the whole initialization, so field property edits are not processed on
      // a rename.
      if (InitializeForNameChange())
        return;

      if (_editingElementFieldProperties == null || _editingElementFieldProperties.FieldProperties == null)
      {
        // Without pending properties, the elements' report text is scanned, with no original field
        // name.
        _editingElementFieldProperties = new ReportElementEditingFieldProperties(
            ReportDynamicText.CheckForReportText(_report, _cimElements), null);
      }

      if (_editingElementFieldProperties?.FieldProperties != null)
      {
        // The starting fields come from the active section's data source. Templates use the active
        // data source section's CIM report fields instead.
        List<CIMReportField> reportFields1 = _report.ActiveSectionDataSource?.Fields?.ToList();
        if (_report.IsTemplate)
        {
          var activeReportSectionElement = _report.ActiveDataSourceSection;
          if (activeReportSectionElement is ReportSection)
            reportFields1 = ((ReportSection)activeReportSectionElement).GetCIMReportFields();

          if (activeReportSectionElement is ReportRelateSection)
            reportFields1 = ((ReportRelateSection)activeReportSectionElement).GetCIMReportFields();
        }
        List<CIMReportField> oldReportFields = reportFields1 ?? new List<CIMReportField>();
        // This is a copy, so the fields added below leave the before list unchanged.
        var newReportFields = oldReportFields.ToList();

        bool addFields1 = false;

        var oldSectionFieldMap = new Dictionary<string, List<CIMReportElementFieldProperties>>();
        var newSectionFieldMap = new Dictionary<string, List<CIMReportElementFieldProperties>>();

        foreach (var elementProperties in _editingElementFieldProperties.FieldProperties)
        {
          var parentSection = elementProperties.ParentSection;
          if (parentSection == null)
            continue;

          List<CIMReportElementFieldProperties> sectionFieldPropsList = null;
          // Each section is read only once, and later elements in the same section edit the same
          // list. The before copy is shallow, which is enough because entries are removed and
          // added rather than changed.
          if (newSectionFieldMap.TryGetValue(parentSection.Name, out sectionFieldPropsList) == false)
          {
            sectionFieldPropsList = parentSection.GetCIMReportElementFieldProperties();

            oldSectionFieldMap[parentSection.Name] = sectionFieldPropsList.ToList();
            newSectionFieldMap[parentSection.Name] = sectionFieldPropsList;
          }

          // The entry to replace is matched by element name and, case-insensitively, by field
          // name. The original field name is used when one is given, otherwise the new field name.
          string replaceFieldName = String.IsNullOrEmpty(_editingElementFieldProperties.OriginalFieldName) ?
            elementProperties.FieldProperties.Field : _editingElementFieldProperties.OriginalFieldName;
          var existingFieldProps = sectionFieldPropsList.FirstOrDefault(f => f.Element == elementProperties.Element.Name &&
                                  String.Equals(f.Field, replaceFieldName, StringComparison.OrdinalIgnoreCase));

          if (existingFieldProps != null)
            sectionFieldPropsList.Remove(existingFieldProps);          

          sectionFieldPropsList.Add(elementProperties.FieldProperties);
        }

        if (newSectionFieldMap.Count > 0)
        {
          _newFieldChanges = new ReportFieldChanges();
          _oldFieldChanges = new ReportFieldChanges();

          List<ArcGIS.Desktop.Mapping.FieldDescription> allFieldDescriptions = null;
          // Any field named by a section's properties but missing from the field list is appended
          // when the report describes it or is a template. Example: with three existing fields,
          // the new one gets order 3.
          foreach (var sectionFieldMap in newSectionFieldMap)
          {
            foreach (var property in sectionFieldMap.Value)
            {
              var dsField = newReportFields.Find(f => f.Name == property.Field);
              if (dsField == null)
              {
                if (allFieldDescriptions == null)
                  allFieldDescriptions = _report.GetFieldDescriptions()?.ToList();

                var fieldDescription = allFieldDescriptions?.FirstOrDefault(fd => fd.Name == property.Field);
                if (fieldDescription != null || _report.IsTemplate)
                {
                  addFields1 = true;
                  var newRptField = new CIMReportField()
                  {
                    Name = property.Field,
                    IsVisible = true,
                    FieldOrder = newReportFields.Count
                  };
                  newReportFields.Add(newRptField);
                }
              }
            }

            _newFieldChanges.AddSectionChange(sectionFieldMap.Key, ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(sectionFieldMap.Value.ToArray()));
            _oldFieldChanges.AddSectionChange(sectionFieldMap.Key, ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(oldSectionFieldMap[sectionFieldMap.Key].ToArray()));
          }

          // The field list change is always recorded on the active data source section.
          if (addFields1)
          {
            var containerSectionElement = _report.ActiveDataSourceSection;
            _newFieldChanges.AddReportSectionChange(containerSectionElement.Name, ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(newReportFields.ToArray()));
            _oldFieldChanges.AddReportSectionChange(containerSectionElement.Name, ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(oldReportFields.ToArray()));
          }
        }
      }
    }

    private bool InitializeForNameChange()
    {
      // Returning false lets normal initialization run when this is not a rename or no report was
      // found.
      if (!IsRename || null == _report)
        return false;

      bool needProcess = false;

      var oldSectionFieldMap = new Dictionary<string, List<CIMReportElementFieldProperties>>();
      var newSectionFieldMap = new Dictionary<string, List<CIMReportElementFieldProperties>>();
      // _oldNames and _newNames are indexed by element position.
      for (int i = 0; i < _cimElements.Length; i++)
      {
        if (_oldNames[i] != _newNames[i])
        {
          var containerSectionElement = _report.FindContainerReportSectionElement(_oldNames[i]);
          if (containerSectionElement != null)
          {
            List<CIMReportElementFieldProperties> sectionFieldPropsList = null;
            if (newSectionFieldMap.TryGetValue(containerSectionElement.Name, out sectionFieldPropsList) == false)
            {
              sectionFieldPropsList = containerSectionElement.GetCIMReportElementFieldProperties();
              // This is a deep copy made by an XML round trip, because the renaming below changes
              // the shared entries in place and a shallow copy would change with them.
              oldSectionFieldMap[containerSectionElement.Name] = sectionFieldPropsList.Select(f => ArcGIS.Core.Internal.CIM.XmlUtil.FromXml<CIMReportElementFieldProperties>(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(f))).ToList();
              newSectionFieldMap[containerSectionElement.Name] = sectionFieldPropsList;
            }

            var elementPropsList = sectionFieldPropsList.Where(cfp => cfp.Element == _oldNames[i]);
            foreach (var elementProps in elementPropsList)
            {
              // Every entry for the old element name is renamed, whichever field it binds.
              elementProps.Element = _newNames[i];
              needProcess = true;
            }
          }
        }
      }
      if (needProcess)
      {
          _newFieldChanges = new ReportFieldChanges();
          _oldFieldChanges = new ReportFieldChanges();

        foreach (var sectionFieldMap in oldSectionFieldMap)
        {       
          _oldFieldChanges.AddSectionChange(sectionFieldMap.Key, ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(sectionFieldMap.Value.ToArray()));
          _newFieldChanges.AddSectionChange(sectionFieldMap.Key, ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(newSectionFieldMap[sectionFieldMap.Key].ToArray()));
        }
      }
      // Returns true for any rename so that Initialize stops, even when no entry matched and no
      // changes were recorded.
      return true;
    }

    #endregion
  }
}
