/*
 * Works out the placement edits caused by resizing a report section and defines undoable
 * operations that add, remove, update and move report groups. GetReportSectionHeightChangedItems
 * queries current placements and the page, then returns before/after pairs without applying them.
 * Each operation runs its InternalDo on the QueuedTask thread for Do and Redo, and InternalUndo
 * there for Undo. The add and remove operations snapshot the report section and page payloads
 * before the first change, and undo writes those snapshots back. Change notifications go out
 * through ReportSectionChangedEvent, scheduled onto the UI thread without being awaited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts.Controls;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Reports.LocalResources;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Reports;
using ArcGIS.Desktop.Reports.Events;
using Project = ArcGIS.Desktop.Core.Project;
using ServiceContracts;

namespace ArcGIS.Desktop.Internal.Reports
{
  /// <summary>
  /// Pairs an element name with its placement before and after an edit. Both placements must be
  /// assigned before any Changed property is read, because each property compares one field of
  /// OldPlacement with the same field of NewPlacement.
  /// </summary>
  internal class ElementPlacementChange
  {
    public string ElementName;
    public ServiceContracts.Placement OldPlacement;
    public ServiceContracts.Placement NewPlacement;

    /// <summary>
    /// Exact inequality with no tolerance, so any difference in height counts as a change.
    /// </summary>
    public bool HeightChanged
    {
      get { return NewPlacement.height != OldPlacement.height; }
    }

    /// <summary>
    /// True when either coordinate differs. SizeChanged combines height and width in the same way.
    /// </summary>
    public bool PositionChanged
    {
      get { return XChanged || YChanged; }
    }

    public bool RotationChanged
    {
      get { return NewPlacement.rotation != OldPlacement.rotation; }
    }

    public bool SizeChanged
    {
      get { return HeightChanged || WidthChanged; }
    }

    public bool WidthChanged
    {
      get { return NewPlacement.width != OldPlacement.width; }
    }

    public bool XChanged
    {
      get { return NewPlacement.x != OldPlacement.x; }
    }

    public bool YChanged
    {
      get { return NewPlacement.y != OldPlacement.y; }
    }

    /// <summary>
    /// Returns null if any argument is null or if the layout holds no ReportSectionElement at all;
    /// in the second case the overlay change already built is dropped. Otherwise the first item
    /// holds the overlay resize plus a shift for every qualifying element, and the second holds the
    /// page change or null. The shift is the new height minus the old height: a section going from
    /// 1.0 to 1.5 moves each qualifying element by 0.5 and grows a visible page by 0.5. A shrinking
    /// section gives a negative shift.
    /// </summary>
    internal static Tuple<List<ElementPlacementChange>, CIMDefinitionChange> GetReportSectionHeightChangedItems(
      ArcGIS.Desktop.Layouts.Layout layout, ReportSectionElement reportSection, ElementPlacementChange reportSectionChange)
    {
      // Creation of final result changes:
      // 1) The OverlayElement of the ReportSection and the ReportElements below the ReportSection will change
      // 2) The ReportsPage will change.

      // This method has to run from the correct thread.
      Interop.ThrowOnWrongThread();

      if (layout == null ||
          reportSection == null ||
          reportSectionChange == null)
        return null;

      List<ElementPlacementChange> result = new List<ElementPlacementChange>();
      // The overlay keeps its queried placement except for height, which is taken from the
      // section's new placement.
      if (reportSection.OverlayElement != null)
      {
        // Add a change for the OverlayElement.
        // It is always a size change - we need to update its height.
        ElementPlacementChange change = new ElementPlacementChange();
        change.ElementName = reportSection.OverlayElement.Name;
        change.OldPlacement =
          LayoutsModule.ElementService.QueryElementPlacement(layout.ProjectID, layout.URI, reportSection.OverlayElement.Name, ServiceContracts.ElementPlacementOptions.Simple, 0);
        // sizeChanged is set on the old placement before it is cloned, so the flag is set before
        // the copy is made.
        change.OldPlacement.sizeChanged = true;

        // Clone the old placement and take the height of the new placement.
        change.NewPlacement = change.OldPlacement.Clone();
        change.NewPlacement.height = reportSectionChange.NewPlacement.height;
        result.Add(change);
      }

      // Add changes for all the elements below the selected ReportSection
      IEnumerable<ReportSectionElement> allReportSectionElements =
        layout.GetFlattenedElements().OfType<ReportSectionElement>();
      // OfType never yields null, so only the Any check can end the method here.
      if (allReportSectionElements == null || !allReportSectionElements.Any())
        return null;
      foreach (ReportSectionElement element in allReportSectionElements)
      {
        // Exclude this section
        if (element.Name == reportSection.Name)
          continue;
        // Also exclude containers.

        if (element is ReportSection || element is ReportPageSection)
          continue;

        ServiceContracts.Placement placement = LayoutsModule.ElementService.QueryElementPlacement(layout.ProjectID, layout.URI, element.Name, ServiceContracts.ElementPlacementOptions.Simple, 0);

        // Add a change for each element below the ReportSection that we are going to change.
        if (placement.y >= reportSectionChange.OldPlacement.y)
        {
          ElementPlacementChange change = new ElementPlacementChange
          {
            ElementName = element.Name,
            OldPlacement = placement,
            NewPlacement = ReportUtilities.GetMovePlacement(placement,
                                                            reportSectionChange.NewPlacement.height -
                                                            reportSectionChange.OldPlacement.height)
          };
          result.Add(change);
        }
      }

      // If the ReportSection has IsVisible == TRUE, then we need to change the Report Page height.
      CIMDefinitionChange reportsPageChange = null;
      // The page changes only for a visible section. A hidden section or a missing page leaves
      // reportsPageChange null, so callers must accept a null second item.
      if (reportSection.IsVisible)
      {
        CIMPage page = layout.GetPage();
        if (page != null)
        {
          // The old payload is serialized before Height is altered, so the two payloads form a
          // matching before/after pair of the same page object.
          reportsPageChange = new CIMDefinitionChange
          {
            OldDefinitionPayload = LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(page, CIMPayloadFormat.Regular)
          };
          page.Height += reportSectionChange.NewPlacement.height - reportSectionChange.OldPlacement.height;
          reportsPageChange.NewDefinitionPayload =
            LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(page, CIMPayloadFormat.Regular);
        }
      }

      return new Tuple<List<ElementPlacementChange>, CIMDefinitionChange>(result, reportsPageChange);
    }
  }

  /// <summary>
  /// Holds the serialized definition of an object before and after a change.
  /// </summary>
  internal class CIMDefinitionChange
  {
    public ICIMPayload OldDefinitionPayload;
    public ICIMPayload NewDefinitionPayload;
  }

  #region Undo Redo Operations

  #region AddGroup

  /// <summary>
  /// Adds a group on one field to a report. Undo restores the section and page payloads that
  /// Initialize captured, and removes the element names returned by AddGroup.
  /// </summary>
  internal class AddGroupReportOperation : Operation
  {
    private Report _report;
    private string _fieldName;
    private string _parentGroupFieldName;
    private bool _sortAscending;
    private bool _caseSensitiveSort;
    private string _reportSectionName;
    /// <summary>
    /// Filled by each AddGroup call and used both for the change events and for undo.
    /// </summary>
    private string[] _addedGroupElementNames;
    private ICIMPayload _oldPagePayload;
    private ICIMPayload _oldReportSectionPayload;
    /// <summary>
    /// Set on the first Initialize call so later redos keep the snapshot taken before the first
    /// add.
    /// </summary>
    private bool _initialized;
    private string _containerSectionName;

    /// <summary>
    /// containerSectionName selects the section that receives the group. A null value is passed
    /// unchanged to FindContainerReportSection and AddGroup.
    /// </summary>
    public AddGroupReportOperation(Report report, string fieldName, bool sortAscending, bool caseSensitiveSort,
                                   string parentGroupFieldName, string containerSectionName = null)
    {
      _report = report;
      _parentGroupFieldName = parentGroupFieldName;
      _sortAscending = sortAscending;
      _caseSensitiveSort = caseSensitiveSort;
      _fieldName = fieldName;
      _initialized = false;
      _containerSectionName = containerSectionName;
    }

    #region Operation Members

    public override string Name
    {
      get { return string.Format(ReportRes.AddGroupReportOperationNameFmt, _fieldName); }
    }

    public override string Category
    {
      get { return ReportRes.OperationsCategoryReport; }
    }

    protected override Task DoAsync()
    {
      return QueuedTask.Run(() => InternalDo());
    }

    /// <summary>
    /// Calls InternalDo on the current thread, so a caller of Do must already be on the thread that
    /// ThrowOnWrongThread expects.
    /// </summary>
    protected override bool Do()
    {
      return InternalDo();
    }

    /// <summary>
    /// Redo repeats the full add, so AddGroup runs again and replaces _addedGroupElementNames with
    /// the names from that call.
    /// </summary>
    protected override Task RedoAsync()
    {
      return DoAsync();
    }

    protected override Task UndoAsync()
    {
      return QueuedTask.Run(() => InternalUndo());
    }

    #endregion

    #region Private Methods

    private bool InternalDo()
    {
      Interop.ThrowOnWrongThread();
      // Runs before AddGroup so the snapshot reflects the report as it was before the group
      // existed.
      Initialize();

      try
      {
        _addedGroupElementNames = ReportsModule.ReportService.AddGroup(_report.Layout.ProjectID, _report.URI,
                                                                       _fieldName, _sortAscending, _caseSensitiveSort,
                                                                       _parentGroupFieldName, _containerSectionName,
                                                                       _report.IsTemplate);

        // The lambda reads _addedGroupElementNames when the UI thread runs it. Elements that
        // FindElement does not return as ReportSectionElement are published with a null section
        // but still with their name.
        Utilities.NonAwaitScheduleUIThread(() =>
                                           {
                                             foreach (
                                               string addedGroupElementName in
                                                 _addedGroupElementNames)
                                             {
                                               var changedTableFrame =
                                                 _report.Layout.FindElement(addedGroupElementName) as
                                                   ReportSectionElement;
                                               ReportSectionChangedEvent.Publish(
                                                 new ReportSectionChangedEventArgs(_report, changedTableFrame,
                                                                                   addedGroupElementName,
                                                                                   ReportEventHint.GroupAdded));
                                             }
                                           });

        // Returns true once the events are scheduled, which may be before they have been
        // published.
        return true;
      }
      catch (Exception e)
      {
        // Any failure in AddGroup or in scheduling is passed to BlindCatchHandler and reported as
        // false.
        e.BlindCatchHandler();
      }

      return false;
    }

    private void InternalUndo()
    {
      Interop.ThrowOnWrongThread();
      // Writes back the pre-add section and page payloads and passes the added element names. The
      // final argument is false here and true in RemoveGroupReportOperation's undo.
      Action undoAction = () =>
                          {
                            ReportsModule.ReportService.UpdateReportSection(_report.Layout.ProjectID, _report.URI,
                                                                             _reportSectionName, _oldReportSectionPayload,
                                                                             _oldPagePayload, _addedGroupElementNames,
                                                                             false);

                            Utilities.NonAwaitScheduleUIThread(() =>
                                                               {
                                                                 foreach (
                                                                   string addedGroupElementName in
                                                                     _addedGroupElementNames)
                                                                 {
                                                                   var changedTableFrame =
                                                                     _report.Layout.FindElement(
                                                                       addedGroupElementName) as
                                                                       ReportSectionElement;
                                                                   ReportSectionChangedEvent.Publish(
                                                                     new ReportSectionChangedEventArgs(_report,
                                                                                                       changedTableFrame,
                                                                                                       addedGroupElementName,
                                                                                                       ReportEventHint
                                                                                                         .GroupRemoved));
                                                                 }
                                                               });
                          };

      // The undo steps are wrapped in an action and handed to BlindCatchHandler instead of being
      // called directly.
      undoAction.BlindCatchHandler();
    }

    /// <summary>
    /// _initialized is set before any query, so a failure part-way through is not retried. Fields
    /// assigned before the failure keep their values.
    /// </summary>
    private void Initialize()
    {
      if (_initialized)
        return;

      try
      {
        _initialized = true;
        var selectedTableFrame = _report.FindContainerReportSection(_containerSectionName);
        // Null when no container section is found, and that null name is then used for the payload
        // query.
        _reportSectionName = selectedTableFrame?.Name;
        // Asks for one element with complete serialization and keeps the first payload, or null.
        // The project ID here comes from the current project, while AddGroup uses the layout's
        // ProjectID.
        _oldReportSectionPayload =
          LayoutsModule.ElementService.QueryElements(Project.Current.GetID(), _report.URI,
                                                     new[] { _reportSectionName },
                                                     ServiceContracts.SerializationFlags.complete)?.
                        FirstOrDefault();

        _oldPagePayload =
          LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(_report.Layout.Page, CIMPayloadFormat.Regular);
      }
      catch (Exception ex)
      {
        ex.BlindCatchHandler();
      }
    }

    #endregion
  }

  #endregion

  #region RemoveGroupReportOperation

  /// <summary>
  /// Removes the groups for one or more field names. Undo restores the snapshotted section and page
  /// and reports the removed elements as added again.
  /// </summary>
  internal class RemoveGroupReportOperation : Operation
  {
    private Report _report;
    private string[] _groupFieldNames;
    private string _reportSectionName;
    private string[] _removedGroupElementNames;
    private ICIMPayload _oldPagePayload;
    private ICIMPayload _oldReportSectionPayload;
    private bool _initialized;
    private string[] _parentSectionNames;

    public RemoveGroupReportOperation(Report report,
                                      string[] groupFieldNames,
                                      string[] parentSectionNames = null)
    {
      _report = report;
      _groupFieldNames = groupFieldNames;
      _parentSectionNames = parentSectionNames;
      _initialized = false;
    }

    #region Operation Members

    public override string Name
    {
      get
      {
        // Uses the shared multiple-fields text for any count other than one, including an empty
        // array.
        return _groupFieldNames.Length != 1
                 ? string.Format(ReportRes.RemoveGroupReportOperationNameFmt, ArcGIS.Desktop.Internal.Layouts.Properties.Resources.MultipleTableFrameFields)
                 : string.Format(ReportRes.RemoveGroupReportOperationNameFmt, _groupFieldNames[0]);
      }
    }

    public override string Category
    {
      get { return ReportRes.OperationsCategoryReport; }
    }

    protected override Task DoAsync()
    {
      return QueuedTask.Run(() => InternalDo());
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
      return QueuedTask.Run(() => InternalUndo());
    }

    #endregion

    #region Private Methods
    private bool InternalDo()
    {
      Interop.ThrowOnWrongThread();

      // Unlike AddGroupReportOperation, a failed Initialize stops the operation before RemoveGroup
      // is called.
      if (!Initialize())
        return false;

      try
      {
        ReportsModule.ReportService.RemoveGroup(_report.Layout.ProjectID, _report.URI, _groupFieldNames, _parentSectionNames, true);

        // The published names are the ones collected in Initialize before the first removal, not
        // values returned by RemoveGroup.
        Utilities.NonAwaitScheduleUIThread(() =>
                                           {
                                             foreach (string removedGroupElementName in _removedGroupElementNames)
                                             {
                                               var changedTableFrame = _report.Layout.FindElement(removedGroupElementName) as ReportSectionElement;
                                               ReportSectionChangedEvent.Publish(new ReportSectionChangedEventArgs(_report, changedTableFrame, removedGroupElementName,
                                                                                                                   ReportEventHint.GroupRemoved));
                                             }
                                           });

        return true;
      }
      catch (Exception e)
      {
        e.BlindCatchHandler();
      }

      return false;
    }

    private void InternalUndo()
    {
      Interop.ThrowOnWrongThread();

      // Passes the removed names with a final argument of true so UpdateReportSection restores
      // them together with the section and page payloads.
      Action undoAction = () =>
                          {
                            ReportsModule.ReportService.UpdateReportSection(_report.Layout.ProjectID, _report.URI,
                                                                             _reportSectionName,
                                                                             _oldReportSectionPayload, _oldPagePayload,
                                                                             _removedGroupElementNames, true);
                            Utilities.NonAwaitScheduleUIThread(() =>
                                                               {
                                                                 foreach (
                                                                   string removedGroupElementName in
                                                                     _removedGroupElementNames)
                                                                 {
                                                                   var changedTableFrame =
                                                                     _report.Layout.FindElement(
                                                                       removedGroupElementName) as ReportSectionElement;
                                                                   ReportSectionChangedEvent.Publish(
                                                                     new ReportSectionChangedEventArgs(_report,
                                                                                                       changedTableFrame,
                                                                                                       removedGroupElementName,
                                                                                                       ReportEventHint
                                                                                                         .GroupAdded));
                                                                 }
                                                               });
                          };
      undoAction.BlindCatchHandler();
    }

    /// <summary>
    /// _initialized is set only after every capture succeeds. An exception leaves it false, so the
    /// next Do retries and returns false again if it fails. After success, later calls return true
    /// without querying again.
    /// </summary>
    private bool Initialize()
    {
      if (_initialized == false)
      {
        try
        {
          ReportSection selectedTableFrame = _report.ReportSection;
          // With parent names, the section to snapshot comes from the first name only, while group
          // elements are collected from every parent that resolves to a ReportSectionElement.
          // Example: parents A and B with field Region snapshot A and collect the Region group
          // elements of both A and B. Unresolved names are skipped.
          if ((_parentSectionNames?.Count() ?? 0) > 0)
          {
            selectedTableFrame = _report.FindContainerReportSection(_parentSectionNames[0]);

            List<string> groupElementNames = new List<string>();
            for (int i = 0; i < _parentSectionNames.Count(); i++)
            {
              var changedTableFrame = _report.Layout.FindElement(_parentSectionNames[i]) as ReportSectionElement;
              if (changedTableFrame == null) continue;

              groupElementNames.AddRange(changedTableFrame.Elements.Where(e => IsRemoveGroupSection(e))
                                                                   .Select(ge => ge.Name));
            }

            _removedGroupElementNames = groupElementNames.ToArray();
          }
          else
          {
            // Without parent names, only direct elements of the report's main section are
            // examined. The result is null if the report has no section.
            _removedGroupElementNames =
              selectedTableFrame?.Elements.Where(e => IsRemoveGroupSection(e)).Select(ge => ge.Name)
                                                             .ToArray();
          }

          _reportSectionName = selectedTableFrame?.Name;
          _oldReportSectionPayload =
            LayoutsModule.ElementService.QueryElements(Project.Current.GetID(), _report.URI,
                                                       new[] { _reportSectionName },
                                                       ServiceContracts.SerializationFlags.complete)?.
                          FirstOrDefault();

          _oldPagePayload =
            LayoutsModule.InternalCoreModule.CIMPayloadUtil.Serialize(_report.Layout.Page, CIMPayloadFormat.Regular);

          _initialized = true;
        }
        catch (Exception e)
        {
          e.BlindCatchHandler();
        }
      }

      return _initialized;
    }

    /// <summary>
    /// True when the element is a group element for any requested field. FirstOrDefault returns the
    /// matching field name, so a match on a null or blank name counts as no match.
    /// </summary>
    private bool IsRemoveGroupSection(ArcGIS.Desktop.Layouts.Element element)
    {
      return !string.IsNullOrWhiteSpace(_groupFieldNames.FirstOrDefault(name => element.IsGroupElement(name)));
    }

    #endregion
  }

  #endregion

  #region UpdateGroupFieldOperation

  /// <summary>
  /// Replaces the definition of one group field in a data source section. The old name identifies
  /// the field going forward, and undo writes back the original definition under the new field's
  /// name.
  /// </summary>
  internal class UpdateGroupFieldOperation : Operation
  {
    protected string _newFieldXml = string.Empty;
    protected Report _report;
    protected string _dataSourceSectionName;
    protected string _oldGroupName;
    protected CIMReportField _originalField;
    protected CIMReportField _newField;
    protected int _projectId;
    protected bool _initialized;

    public UpdateGroupFieldOperation(int projectID, Report report, string dataSourceSectionName,
                                     string oldGroupName, CIMReportField newField)
    {
      _report = report;
      _dataSourceSectionName = dataSourceSectionName;
      _initialized = false;
      _oldGroupName = oldGroupName;
      _newField = newField;
      _projectId = projectID;
    }

    #region Operation Members

    public override string Name
    {
      get { return string.Format(ReportRes.OperationChangeReportFields); }
    }

    public override string Category
    {
      get { return ReportRes.OperationsCategoryReport; }
    }

    protected override Task DoAsync()
    {
      return QueuedTask.Run(() => InternalDo());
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
      return QueuedTask.Run(() => InternalUndo());
    }

    #endregion

    #region Private methods
    /// <summary>
    /// _initialized is set first, so only the first call can return false. A later call returns
    /// true even when the section was missing the first time.
    /// </summary>
    private bool Initialize()
    {
      if (!_initialized)
      {
        _initialized = true;
        // Serialized once, so every redo sends the same XML even if _newField is changed
        // afterwards.
        _newFieldXml = _newField.SerializeCartoXObject();
        var dataSourceSection = _report.FindElement(_dataSourceSectionName) as ReportSectionElement;
        if (dataSourceSection == null)
          return false;

        List<CIMReportField> dataSectionCIMReportFields = null;

        // Only ReportSection and ReportRelateSection supply fields. Any other section type leaves
        // _originalField null, which makes undo do nothing and return false.
        if (dataSourceSection is ReportSection)
        {
          dataSectionCIMReportFields = ((ReportSection) dataSourceSection).GetCIMReportFields();
        }

        if (dataSourceSection is ReportRelateSection)
        {
          dataSectionCIMReportFields =
            ((ReportRelateSection) dataSourceSection).GetCIMReportFields();
        }

        if (dataSectionCIMReportFields != null)
        {
          // The original field is the first one whose Name equals the old group name. It stays
          // null if none matches.
          _originalField = dataSectionCIMReportFields.FirstOrDefault(f => f.Name == _oldGroupName);
        }
      }

      return true;
    }

    private bool InternalDo()
    {
      Interop.ThrowOnWrongThread();

      try
      {
        if (!Initialize())
          return false;

        // The field is addressed by its old name. After this call the group carries _newField's
        // name, which is why the header lookup below uses the new name.
        ReportsModule.ReportService.UpdateGroupField(_projectId, _report.URI, _oldGroupName, _newFieldXml,
                                                     _dataSourceSectionName);

        var dataSourceElement = _report.FindElement(_dataSourceSectionName);
        (ReportGroupHeader groupHeader, ReportGroupFooter groupFooter) fieldSections = (null, null);
        ReportSection dataSourceSection = dataSourceElement as ReportSection;
        if (dataSourceSection != null)
        {
          fieldSections = dataSourceSection.FindGroupSections(_newField.Name);
        }
        else
        {
          ReportRelateSection dataSourceRelateSection = dataSourceElement as ReportRelateSection;
          if (dataSourceRelateSection != null)
          {
            fieldSections = dataSourceRelateSection.FindGroupSections(_newField.Name);
          }
        }

        // Only the group header is announced. The footer returned by FindGroupSections is not
        // used.
        if (fieldSections.groupHeader != null)
        {
          Utilities.NonAwaitScheduleUIThread(() =>
          {
            ReportSectionChangedEvent.Publish(new
                ReportSectionChangedEventArgs(_report, fieldSections.groupHeader,
                    fieldSections.groupHeader.Name,
                    ReportEventHint.GroupUpdated));
          });
        }

        return true;
      }
      catch (Exception e)
      {
        e.BlindCatchHandler();
      }

      return false;
    }

    /// <summary>
    /// Reverses the change by addressing the field by its new name and sending the original XML.
    /// The header is then looked up again by the old name. UndoAsync discards the returned flag.
    /// </summary>
    private bool InternalUndo()
    {
      Interop.ThrowOnWrongThread();

      try
      {
        //undo the change
        if (_originalField != null)
        {
          var fieldXml = _originalField.SerializeCartoXObject();
          ReportsModule.ReportService.UpdateGroupField(_projectId, _report.URI, _newField.Name, fieldXml,
                                                       _dataSourceSectionName);

          var dataSElement = _report.FindElement(_dataSourceSectionName);
          (ReportGroupHeader groupHeader, ReportGroupFooter groupFooter) fieldSections = (null, null);
          ReportSection dataSourceSection = dataSElement as ReportSection;
          if (dataSourceSection != null)
          {
            fieldSections = dataSourceSection.FindGroupSections(_oldGroupName);
          }
          else
          {
            ReportRelateSection dataSourceRelateSection = dataSElement as ReportRelateSection;
            if (dataSourceRelateSection != null)
            {
              fieldSections = dataSourceRelateSection.FindGroupSections(_oldGroupName);
            }
          }

          if (fieldSections.groupHeader != null)
          {
            Utilities.NonAwaitScheduleUIThread(() =>
            {
              ReportSectionChangedEvent.Publish(new
                  ReportSectionChangedEventArgs(_report, fieldSections.groupHeader,
                      fieldSections.groupHeader.Name,
                      ReportEventHint.GroupUpdated));
            });
          }

          return true;
        }
      }
      catch (Exception e)
      {
        e.BlindCatchHandler();
      }

      return false;
    }

    #endregion
  }

  #endregion


  #region Move group section operation

  /// <summary>
  /// Moves a group section one step up or down within its container. No state is snapshotted and no
  /// change event is published.
  /// </summary>
  internal class MoveGroupSectionOperation : Operation
  {
    private Report _report;
    private string _groupFieldName;
    private bool _moveUp;
    private string _groupSectionContainerName;

    public MoveGroupSectionOperation(Report report, string groupFieldName, bool moveUp, string groupSectionContainerName)
    {
      _report = report;
      _groupFieldName = groupFieldName;
      _moveUp = moveUp;
      _groupSectionContainerName = groupSectionContainerName;
    }

    #region Operation Members

    public override string Name
    {
      get { return string.Format(ArcGIS.Desktop.Internal.Layouts.Properties.Resources.OperationMoveElements, _groupFieldName); }
    }

    public override string Category
    {
      get { return ReportRes.OperationsCategoryReport; }
    }

    protected override Task DoAsync()
    {
      return QueuedTask.Run(() => InternalDo());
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
      return QueuedTask.Run(() => InternalUndo());
    }

    #endregion

    #region Private Methods

    private bool InternalDo()
    {
      Interop.ThrowOnWrongThread();
      try
      {
        // The container name selects the section where the group is moved. It is passed unchanged
        // to the service.
        ReportsModule.ReportService.MoveGroupSection(_report.Layout.ProjectID, _report.URI, _groupFieldName, _moveUp, _groupSectionContainerName);
        return true;
      }
      catch (Exception e)
      {
        e.BlindCatchHandler();
      }
      return false;
    }

    private void InternalUndo()
    {
      Interop.ThrowOnWrongThread();
      Action undoAction = () =>
      {
        // Undo relies on a single step in the opposite direction reversing the move, with the same
        // field and container.
        ReportsModule.ReportService.MoveGroupSection(_report.Layout.ProjectID, _report.URI, _groupFieldName, !_moveUp, _groupSectionContainerName);
      };
      undoAction.BlindCatchHandler();
    }

    #endregion
  }

  #endregion

  #endregion

}
