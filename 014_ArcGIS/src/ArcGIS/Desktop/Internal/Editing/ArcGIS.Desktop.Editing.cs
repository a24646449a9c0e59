namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// Simple command operations that can be applied to a TableControl.
  /// </summary>
  public interface ITableOperations
  {
    /// <summary>
    /// The MapMember associated with the TableControl
    /// </summary>
    ArcGIS.Desktop.Mapping.MapMember MapMember { get; }

    /// <summary>
    /// Indicates if the control is ready for operations or not.
    /// For example, returns false while a render is going on and True otherwise
    /// </summary>
    bool IsReady { get; }

    #region Row Retrieval

    /// <summary>
    /// The object id of the curent, active row
    /// </summary>
    /// <remarks>Null when there is not valid active index</remarks>
    long? ActiveObjectId { get; }

    /// <summary>
    /// The active row index of the table. Zero-based.
    /// </summary>
    int ActiveRowIndex { get; }

    /// <summary>
    /// True if the number of rows in the table is known.
    /// </summary>
    bool IsRowCountKnown { get; }

    /// <summary>
    /// The number of rows in the table.
    /// </summary>
    long RowCount { get; }

    /// <summary>
    /// The number of rows per page. Zero if tables are not paged.
    /// </summary>
    long RowsPerPage { get; }

    /// <summary>
    /// Return the number of rows in the active table. Safe to call on the UI thread.
    /// </summary>
    System.Threading.Tasks.Task<long> GetRowCountAsync();

    /// <summary>
    /// Return the object identifier for the row at the specified index.
    /// </summary>
    /// <param name="rowIndex"></param>
    /// <returns></returns>
    System.Threading.Tasks.Task<long> GetObjectIdAsync(int rowIndex);

    /// <summary>
    /// Return the row index for the row with the specified ObjectID.
    /// </summary>
    /// <param name="activePageSearch">If true, only search for the object in the active table page</param>
    /// <returns>Zero-based row index. -1 if not found.</returns>
    System.Threading.Tasks.Task<int> GetRowIndexAsync(long objectId, bool activePageSearch);

    /// <summary>
    /// Return the row index for the row with the specified ObjectID.
    /// </summary>
    /// <param name="activePageSearch">If true, only search for the object in the active table page</param>
    /// <returns>Zero-based row index. -1 if not found.</returns>
    int GetRowIndex(long objectId, bool activePageSearch);

    /// <summary>
    /// Gets a list of the ObjectIDs for the rows in the active page, in order respecting current search/sort/filter.
    /// </summary>
    /// <returns></returns>
    System.Collections.Generic.IReadOnlyList<long> GetActivePageObjectIds();

    /// <summary>
    /// Gets a list of the ObjectIDs for the rows in the whole table, in order respecting current search/sort/filter.
    /// </summary>
    /// <returns></returns>
    System.Collections.Generic.IReadOnlyList<long> GetAllObjectIds();

    /// <summary>
    /// Move the view ports such that the row and cell are in view, with the row below the floating header as required.
    /// </summary>
    /// <param name="rowIndex">If negative, no row scroll is performed.</param>
    /// <param name="fieldIndex">If negative, no column scroll is performed</param>
    /// <returns>Task that can be awaited to ensure there are visible row view ports (after data is available)
    /// when the returned task completes</returns>
    System.Threading.Tasks.Task BringIntoView(int rowIndex, int fieldIndex = -1);

    #endregion Row Retrieval

    #region Selection

    /// <summary>
    /// Returns a list of selected object ids.
    /// </summary>
    /// <returns></returns>
    System.Collections.Generic.IReadOnlyList<long> GetSelectedObjectIds();

    /// <summary>
    /// Returns a list of selected row indexes.
    /// </summary>
    /// <returns></returns>
    System.Collections.Generic.IReadOnlyList<long> GetSelectedRowIndexes();

    /// <summary>
    /// Select a single row/object by its id
    /// </summary>
    /// <param name="id">Either the row index or object id</param>
    /// <param name="idIsObjectId">true if id is an object id, false if id is a row index</param>
    /// <returns></returns>
    void Select(long id, bool idIsObjectId);

    /// <summary>
    /// Select multiple rows/objects by their ids
    /// </summary>
    /// <param name="ids">One or more row indices or object ids</param>
    /// <param name="idsAreObjectIds">true if ids are object ids, false if ids are row indexes</param>
    /// <returns></returns>
    void Select(System.Collections.Generic.IEnumerable<long> ids, bool idsAreObjectIds);

    /// <summary>
    /// True if the Select(ids) method may be called
    /// </summary>
    bool CanSelect { get; }

    /// <summary>
    /// Select all rows
    /// </summary>
    void SelectAll();

    /// <summary>
    /// True if SelectAll is available
    /// </summary>
    bool CanSelectAll { get; }

    /// <summary>
    /// Switch the current selection for all rows
    /// </summary>
    void SwitchSelection();

    /// <summary>
    /// True if SwitchSelection is available
    /// </summary>
    bool CanSwitchSelection { get; }

    /// <summary>
    /// Clear the current selection
    /// </summary>
    void ClearSelection();

    /// <summary>
    /// True if ClearSelection is available
    /// </summary>
    bool CanClearSelection { get; }

    /// <summary>
    /// Toggle selection of the active row
    /// </summary>
    void ToggleRowSelection();

    /// <summary>
    /// True if ToggleRowSelection is available
    /// </summary>
    bool CanToggleRowSelection { get; }

    /// <summary>
    /// Zoom to the shape of the selected rows
    /// </summary>
    void ZoomToSelected();

    /// <summary>
    /// True if ZoomToSelected is available
    /// </summary>
    bool CanZoomToSelected { get; }

    /// <summary>
    /// Pan to the shape of the selected rows
    /// </summary>
    void PanToSelected();

    /// <summary>
    /// True if PanToSelected is available
    /// </summary>
    bool CanPanToSelected { get; }

    /// <summary>
    /// Delete the selected rows
    /// </summary>
    void DeleteSelected();

    /// <summary>
    /// True if DeleteSelected is available
    /// </summary>
    bool CanDeleteSelected { get; }

    #endregion Selection

    #region Highlights

    /// <summary>
    /// Get the object ids of the highlighted rows.
    /// </summary>
    System.Collections.Generic.IReadOnlyList<long> GetHighlightedObjectIds();

    /// <summary>
    /// True if GetHighlightedObjectIds may be called
    /// </summary>
    bool CanGetHighlightedObjectIds { get; }

    /// <summary>
    /// Highlight a single row/object by its id
    /// </summary>
    /// <param name="id">Either the row index or object id</param>
    /// <param name="idIsObjectId">true if id is an object id, false if id is a row index</param>
    /// <returns></returns>
    System.Threading.Tasks.Task Highlight(long id, bool idIsObjectId);

    /// <summary>
    /// Highlight multiple rows/objects by their ids
    /// </summary>
    /// <param name="ids">One or more row indices or object ids</param>
    /// <param name="idsAreObjectIds">true if ids are object ids, false if ids are row indexes</param>
    /// <returns></returns>
    System.Threading.Tasks.Task Highlight(System.Collections.Generic.IEnumerable<long> ids, bool idsAreObjectIds);

    /// <summary>
    /// True if Highlight(ids) method may be called
    /// </summary>
    bool CanHighlight { get; }

    /// <summary>
    /// Clear the current highlights
    /// </summary>
    void ClearHighlighted();

    /// <summary>
    /// True if ClearHighlighted may be called
    /// </summary>
    bool CanClearHighlighted { get; }

    /// <summary>
    /// Switch the current highlights for all rows
    /// </summary>
    void SwitchHighlight();

    /// <summary>
    /// True if SwitchHighlight may be called
    /// </summary>
    bool CanSwitchHighlight { get; }

    /// <summary>
    /// Toggle highlight of the active row
    /// </summary>
    void ToggleRowHighlight();

    /// <summary>
    /// True if ToggleRowHighlight may be called
    /// </summary>
    bool CanToggleRowHighlight { get; }

    /// <summary>
    /// Zoom to the shape of the highlighted rows
    /// </summary>
    void ZoomToHighlighted();

    /// <summary>
    /// True if ZoomToHighlighted may be called
    /// </summary>
    bool CanZoomToHighlighted { get; }

    /// <summary>
    /// Pan to the shape of the highlighted rows
    /// </summary>
    void PanToHighlighted();

    /// <summary>
    /// True if PanToHighlighted may be called
    /// </summary>
    bool CanPanToHighlighted { get; }

    /// <summary>
    /// Delete the highlighted rows
    /// </summary>
    void DeleteHighlighted();
    /// <summary>
    /// True if DeleteHighlighted may be called.
    /// </summary>
    bool CanDeleteHighlighted { get; }

    #endregion Highlights

    #region Field Commands

    /// <summary>
    /// Gets the index of the field with active cell
    /// </summary>
    /// <returns>Returns -1 if there is no active cell</returns>
    int ActiveFieldIndex { get; }

    /// <summary>
    /// Sets the active cell field index
    /// </summary>
    /// <param name="fieldIndex"></param>
    void SetActiveField(int fieldIndex);

    /// <summary>
    /// Sets the active cell to the field name indicated
    /// </summary>
    /// <param name="fieldName"></param>
    void SetActiveField(string fieldName);

    /// <summary>
    /// Control the selection of columns.
    /// </summary>
    /// <remarks>All other columns will be deselected.</remarks>
    void SetSelectedFields(System.Collections.Generic.List<string> fieldNames);

    /// <summary>
    /// Gets a list of the selected field names.
    /// </summary>
    /// <returns></returns>
    System.Collections.Generic.IReadOnlyList<string> GetSelectedFields();

    /// <summary>
    /// Hides the selected fields.
    /// </summary>
    void HideSelectedFields();

    /// <summary>
    /// True if HideSelectedFields() may be called.
    /// </summary>
    bool CanHideSelectedFields { get; }

    /// <summary>
    /// Sets the specified fields as hidden (all other fields are shown).
    /// </summary>
    /// <param name="fieldNames"></param>
    void SetHiddenFields(System.Collections.Generic.List<string> fieldNames);

    /// <summary>
    /// Gets the hidden field names.
    /// </summary>
    /// <returns></returns>
    System.Collections.Generic.IReadOnlyList<string> GetHiddenFields();

    /// <summary>
    /// Unhides all fields.
    /// </summary>
    void ShowAllFields();

    /// <summary>
    /// True if ShowAllFields may be called.
    /// </summary>
    bool CanShowAllFields { get; }

    /// <summary>
    /// Freezes the specified fields.
    /// </summary>
    /// <param name="fieldNames"></param>
    /// <returns>A task that is completed when the SetFrozenFields SDK method call completes. When is it completed is asynchronous.</returns>
    System.Threading.Tasks.Task SetFrozenFieldsAsync(System.Collections.Generic.List<string> fieldNames);

    /// <summary>
    /// Gets a list of the frozen field names.
    /// </summary>
    /// <returns></returns>
    System.Collections.Generic.IReadOnlyList<string> GetFrozenFields();

    /// <summary>
    /// Unfreezes all fields.
    /// </summary>
    /// <returns>A task that is completed when the SetFrozenFields SDK method call completes. When is it completed is asynchronous.</returns>
    System.Threading.Tasks.Task ClearAllFrozenFieldsAsync();

    /// <summary>
    /// Sets the fields order, if the specified field name list does not contain all fields, the remaining fields will appear at the end in no particular order.
    /// </summary>
    /// <param name="fieldNames"></param>
    /// <returns>A task that is completed when the SetFieldsOrderAsync SDK method call completes. When is it completed is asynchronous.</returns>
    System.Threading.Tasks.Task SetFieldOrderAsync(System.Collections.Generic.List<string> fieldNames);

    /// <summary>
    /// Reset the field ordering to the default
    /// </summary>
    void ResetFieldOrder();

    /// <summary>
    /// True if ResetFieldOrder may be called.
    /// </summary>
    bool CanResetFieldOrder { get; }

    /// <summary>
    /// Add a new field by launching the Add Field dialog
    /// </summary>
    void AddField();

    /// <summary>
    /// True if AddField may be called.
    /// </summary>
    bool CanAddField { get; }

    /// <summary>
    /// Delete the active field of the underlying table
    /// </summary>
    void DeleteField();

    /// <summary>
    /// True if DeleteField may be called.
    /// </summary>
    bool CanDeleteField { get; }

    /// <summary>
    /// Shows the field alias instead of field names in the attribute table.
    /// </summary>
    /// <remarks>
    /// But be careful if "ShowSubtypeDomainDescriptions" is set to True.
    /// Both operations cannot be performed. In this case, for the subtypes field, 
    /// the values of the subtype (not the alias) are displayed instead of the domain descriptions 
    /// of the subtype field.
    /// </remarks>
    bool ShowFieldAlias { get; set; }

    /// <summary>
    /// If <see cref="ShowFieldAlias"/> is true, then switch to show field name instead of alias name. If <see cref="ShowFieldAlias"/> is false, then switch to show alias.
    /// </summary>
    void ToggleFieldAlias();

    /// <summary>
    /// True if ToggleFieldAlias may be called.
    /// </summary>
    bool CanToggleFieldAlias { get; }

    /// <summary>
    /// Sort the rows of the table using the active field in ascending order.
    /// </summary>
    /// <returns></returns>
    void SortAscending();

    /// <summary>
    /// True if SortAscending may be called
    /// </summary>
    bool CanSortAscending { get; }

    /// <summary>
    /// Sort the rows of the table using the active field in descending order.
    /// </summary>
    void SortDescending();

    /// <summary>
    /// True if SortDescending may be called
    /// </summary>
    bool CanSortDescending { get; }

    /// <summary>
    /// Sort the attribute table using the provided field information. Before the call is made to bring up Table Properties panel - Sort tab so that the user can edit the sort fields
    /// </summary>
    void CustomSort();

    /// <summary>
    /// True if CustomSort may be called
    /// </summary>
    bool CanCustomSort { get; }

    /// <summary>
    /// Sort the rows of the table using the sort fields given.
    /// </summary>
    /// <param name="sortFields">Dictionary of key = field name, value = sort info.</param>
    /// <returns></returns>
    System.Threading.Tasks.Task<bool> SortAsync(System.Collections.Generic.IReadOnlyDictionary<string, ArcGIS.Core.CIM.FieldSortInfo> sortFields);

    /// <summary>
    /// Gets a list of field descriptions.
    /// </summary>
    /// <returns></returns>
    System.Collections.Generic.IReadOnlyList<ArcGIS.Desktop.Mapping.FieldDescription> GetFields();

    /// <summary>
    /// Gets the field description for the field with the specified index.
    /// </summary>
    /// <param name="index">The index of the field to get, this is one-based.</param>
    /// <returns>The field desciption of the selected field</returns>
    ArcGIS.Desktop.Mapping.FieldDescription GetField(int index);

    /// <summary>
    /// Gets the field index for the field name.
    /// </summary>
    /// <remarks>
    /// The result is the one-based field index displayed in the Attribute Table.
    /// </remarks>
    /// <see cref="ArcGIS.Core.Data.Table.FindField"/>
    int GetFieldIndex(string fieldName);

    /// <summary>
    /// Shows the coded value descriptions for the subtypes field and the coded 
    /// value descriptions of the field for each subtype.
    /// </summary>
    /// <remarks>
    /// The property "ShowFieldAlias" should be False before.
    /// </remarks>
    bool ShowSubtypeDomainDescriptions { get; set; }

    /// <summary>
    /// Toggle "ShowSubtypeDomainDescriptions". If <see cref="ShowSubtypeDomainDescriptions"/> is true, then switch to show field name instead of coded descriptions. If it it is false, then switch to show coded descriptions.
    /// </summary>
    System.Threading.Tasks.Task ToggleSubtypeDomainDescriptionsAsync();

    /// <summary>
    /// True if ToggleSubtypeDomainDescriptions may be called
    /// </summary>
    bool CanToggleSubtypeDomainDescriptions { get; }

    #endregion Field Commands

    #region View Commands

    /// <summary>
    /// Gets the zoom percentage, such as 100 for 100pct.
    /// </summary>
    /// <returns>The zoom ratio in pct.</returns>
    int ZoomLevel { get; }

    /// <summary>
    /// Sets the zoom percentage, such as 100 for 100pct
    /// </summary>
    /// <param name="zoomLevel"></param>
    void SetZoomLevel(int zoomLevel);

    /// <summary>
    /// Gets the view mode (show or hide the selected records)
    /// </summary>
    /// <returns></returns>
    ArcGIS.Desktop.Mapping.TableViewMode ViewMode { get; }

    /// <summary>
    /// Sets the view mode (show or hide the selected records)
    /// </summary>
    /// <returns>A task that is completed when the SetViewMode command completes. Use the Task to extend the work/result.</returns>
    System.Threading.Tasks.Task SetViewMode(ArcGIS.Desktop.Mapping.TableViewMode viewMode);

    /// <summary>
    /// Sync with the snapshot. Update the visible viewports and raise TableReset
    /// </summary>
    void Refresh();

    /// <summary>
    /// True if the Refresh function is to be allowed.
    /// </summary>
    bool CanRefresh { get; }

    /// <summary>
    /// Export on the visible rows to a new table. Uses ExportTableTool implementation
    /// with all visible rows and the output table name specified by the user.
    /// </summary>
    void Export();

    /// <summary>
    /// True if the Export function is to be allowed.
    /// </summary>
    bool CanExport { get; }

    /// <summary>
    /// Activate the Go To control
    /// </summary>
    void GoTo();

    /// <summary>
    /// True if the GoTo function is to be allowed.
    /// </summary>
    bool CanGoTo { get; }

    /// <summary>
    /// Activate the Find control
    /// </summary>
    void Find();

    /// <summary>
    /// True if the Find function is to be allowed.
    /// </summary>
    bool CanFind { get; }

    /// <summary>
    /// Activate the Find and Replace control
    /// </summary>
    void FindAndReplace();

    /// <summary>
    /// True if the Find and Replace function is to be allowed.
    /// </summary>
    bool CanFindAndReplace { get; }

    #endregion View Commands
  }
}
namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// External Table ViewState is currently incomplete, so this interface is used for link between external table code
  /// and the Pro app code
  /// </summary>
  public interface IExternalTablePane
  {
    /// <summary>
    /// Gets or sets the label.
    /// </summary>
    /// <value>The label.</value>
    string Caption { get; set; }

    /// <summary>
    /// Gets the table view.
    /// </summary>
    /// <value>The table view.</value>
    TableView TableView { get; }

    /// <summary>
    /// Gets the view state wrapper.
    /// </summary>
    /// <value>The view state wrapper.</value>
    ArcGIS.Core.CIM.CIMExternalTableView ViewState { get; }
  }

  /// <summary>
  /// TablePane is currently incomplete, so this interface is used for link between Table code
  /// and the Pro app code
  /// </summary>
  public interface ITablePaneEx
  {
    /// <summary>
    /// Gets or sets the label.
    /// </summary>
    /// <value>The label.</value>
    string Caption { get; set; }

    /// <summary>
    /// Gets the table view.
    /// </summary>
    /// <value>The table view.</value>
    TableView TableView { get; }

    /// <summary>
    /// Gets the view state wrapper.
    /// </summary>
    /// <value>The view state wrapper.</value>
    ArcGIS.Core.CIM.CIMTableView ViewState { get; }
  }
}
namespace ArcGIS.Desktop.Mapping.Events
{
  /// <summary>
  /// Represents the sketch operation that changed the sketch
  /// </summary>
  public enum SketchOperationType
  {
    /// <summary>
    /// Added one or more vertex to the end of the sketch
    /// </summary>
    AddVertex = 1,
    /// <summary>
    /// Inserted one or more vertex at locationss in the existing parts
    /// </summary>
    InsertVertex = 2,
    /// <summary>
    /// Moved one or more existing vertex
    /// </summary>
    MoveVertices = 3,
    /// <summary>
    /// Removed one or more existing vertex from the sketch
    /// </summary>
    RemoveVertices = 4,
    /// <summary>
    /// Finished the current part, another part may be added, making this sketch a MultiPart with more than one part.
    /// </summary>
    FinishPart = 5,
    /// <summary>
    /// The sketch was changed in another way not represented by the other options.
    /// </summary>
    Other = -1
  }
}

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// Location where to display sketch tip / widget control box
  /// </summary>
  public enum SketchTipControlPosition
  {
    /// <summary>
    /// Lower right
    /// </summary>
    LowerRight, 
    /// <summary>
    /// Upper right
    /// </summary>
    UpperRight, 
    /// <summary>
    /// Center
    /// </summary>
    Center, 
    /// <summary>
    /// Lower left
    /// </summary>
    LowerLeft, 
    /// <summary>
    /// Upper left
    /// </summary>
    UpperLeft 
  };
}

namespace ArcGIS.Desktop.Internal.Editing.Events
{
  /// <summary>
  /// 3D-specific interactions.
  /// </summary>
  public enum Editor3DEvent
  {
    /// <summary>
    /// Event fires when 3D transforms are requested.
    /// </summary>
    Begin,

    /// <summary>
    /// Event fires when user position is changed.
    /// </summary>
    Position3D,

    /// <summary>
    /// Event fires when 3D transforms are complete.
    /// </summary>
    End
  }
}

namespace ArcGIS.Desktop.Internal.Editing.Attributes
{
  /// <summary>
  /// Additional capabilities of an Attribute Inspector.
  /// </summary>
  public interface IInspectorAdvanced
  {
    /// <summary>
    /// True if the inspector can be loaded from a template.
    /// </summary>
    bool SupportsTemplates { get; }

    /// <summary>
    /// Loads the inspector from the active template.
    /// </summary>
    /// <param name="onlyShowPrompts">If true, only the prompted attributes are shown.</param>
    System.Threading.Tasks.Task LoadFromTemplateAsync(bool onlyShowPrompts);

    /// <summary>
    /// True if the inspector can be loaded for a merge.
    /// </summary>
    bool SupportsMerge { get; }

    /// <summary>
    /// Loads the inspector for a merge.
    /// </summary>
    /// <param name="isMergingIntoNewFeature">True if the merge creates a new feature.</param>
    System.Threading.Tasks.Task LoadFromMergeAsync(bool isMergingIntoNewFeature);

    /// <summary>
    /// True if the inspector supports prompted attributes.
    /// </summary>
    bool SupportsPromptAttributes { get; }

    /// <summary>
    /// Gets or sets whether relationships are hidden for the layer.
    /// </summary>
    bool HideRelationshipsForLayer { get; set; }
  }

  /// <summary>
  /// Describes the context in which Attribute Inspector is used.
  /// </summary>
  public enum InspectorContext
  {
    /// <summary>
    /// Context to show that an Attribute Inspector is for a selected/existing feature.
    /// </summary>
    Attributes,

    /// <summary>
    /// Context to show that an Attribute Inspector is for the active template.
    /// </summary>
    ActiveTemplate,

    /// <summary>
    /// Context to show that an Attribute Inspector is for a template in the palette, with the purpose of setting its properties.
    /// </summary>
    TemplateProperties,

    /// <summary>
    /// Context to show that an Attribute Inspector is for the feature to be merged into.
    /// </summary>
    MergeExistingFeature,

    /// <summary>
    /// Context to show that an Attribute Inspector is for the template for the feature to be merged into.
    /// This feature has not been created yet, but it allows editing its attributes.
    /// </summary>
    MergeNewFeature
  }
}

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// Enumeration used to describe sketch modes.
  /// </summary>
  public enum SketchMode
  {
    /// <summary>
    /// Constrains the sketch to a line, which may be straight or curved. 
    /// </summary>
    Line,
    /// <summary>
    /// Constrains the sketch to a circular curve, arc is drawn from the start to the current cursor location.
    /// </summary>
    Arc,
    /// <summary>
    /// Constrains the sketch to a circular curve, arc is drawn from the previous point in the sketch to the current cursor location.
    /// </summary>
    EndPointArc,
    /// <summary>
    /// Constrains the sketch to a circular curve, arc is drawn from the last segment in the line with a corresponding change in direction.
    /// </summary>
    TangentArc,
    /// <summary>
    /// Constrains the sketch to a curve, curve is drawn from the previous point in the sketch to the current cursor location.
    /// </summary>
    Bezier,
    /// <summary>
    /// Sketch can be traced along existing feature geometry.
    /// </summary>
    Trace,
    /// <summary>
    /// Constrains the sketch to a "right" perpendicular angle to the previous segment.
    /// </summary>
    RightLine,
    /// <summary>
    /// Constrains the sketch to the midpoint between two vertices. Available for active layers containing point features.
    /// </summary>
    Midpoint,
    /// <summary>
    /// Sketch follows the movement of the mouse, freehand drawing.
    /// </summary>
    Stream,
    /// <summary>
    /// Sketch is constrained to existing lines or arcs
    /// </summary>
    Move,
    /// <summary>
    /// Sketch is constrained to circular arcs about a point
    /// </summary>
    Rotate,
    /// <summary>
    /// Sketch is constrained to existing colinear lines
    /// </summary>
    Scale,
    /// <summary>
    /// Sketch is constrained to existing vertices (Editor mode)
    /// </summary>
    VertexMove,
    /// <summary>
    /// Sketch is used by Vertex Insert tool (Editor mode)
    /// </summary>
    VertexInsert,
    /// <summary>
    /// Sketch is used by Vertex Delete tool (Editor mode)
    /// </summary>
    VertexDelete,
    /// <summary>
    /// Sketch uses distance and direction from previous point (Geometry mode)
    /// </summary>
    DistanceDistance,
    /// <summary>
    /// Sketch uses direction from current point to intersection with a feature (Geometry Mode)
    /// </summary>
    Intersection,
    /// <summary>
    /// Sketch uses direction and distance from previous point to intersection with an existing feature (Geometry Mode)
    /// </summary>
    DirectionDistance,
    /// <summary>
    /// Sketch uses direction and distance from third point to intersection with two directions (Geometry Mode)
    /// </summary>
    DirectionDirection
  }
}

namespace ArcGIS.Desktop.Internal.Editing.MapTool
{
  /// <summary>
  /// Enumeration used to describe sketch modes.
  /// </summary>
  public enum SketchMode
  {
    /// <summary>
    /// Constrains the sketch to a line, which may be straight or curved. 
    /// </summary>
    Line,
    /// <summary>
    /// Constrains the sketch to a circular curve, arc is drawn from the start to the current cursor location.
    /// </summary>
    Arc,
    /// <summary>
    /// Constrains the sketch to a circular curve, arc is drawn from the previous point in the sketch to the current cursor location.
    /// </summary>
    EndPointArc,
    /// <summary>
    /// Constrains the sketch to a circular curve, arc is drawn from the last segment in the line with a corresponding change in direction.
    /// </summary>
    TangentArc,
    /// <summary>
    /// Constrains the sketch to a curve, curve is drawn from the previous point in the sketch to the current cursor location.
    /// </summary>
    Bezier,
    /// <summary>
    /// Sketch can be traced along existing feature geometry.
    /// </summary>
    Trace,
    /// <summary>
    /// Constrains the sketch to a "right" perpendicular angle to the previous segment.
    /// </summary>
    RightLine,
    /// <summary>
    /// Constrains the sketch to the midpoint between two vertices. Available for active layers containing point features.
    /// </summary>
    Midpoint,
    /// <summary>
    /// Sketch follows the movement of the mouse, freehand drawing.
    /// </summary>
    Stream,
    /// <summary>
    /// Sketch is constrained to existing lines or arcs
    /// </summary>
    Move,
    /// <summary>
    /// Sketch is constrained to circular arcs about a point
    /// </summary>
    Rotate,
    /// <summary>
    /// Sketch is constrained to existing colinear lines
    /// </summary>
    Scale,
    /// <summary>
    /// Sketch is constrained to existing vertices (Editor mode)
    /// </summary>
    VertexMove,
    /// <summary>
    /// Sketch is used by Vertex Insert tool (Editor mode)
    /// </summary>
    VertexInsert,
    /// <summary>
    /// Sketch is used by Vertex Delete tool (Editor mode)
    /// </summary>
    VertexDelete,
    /// <summary>
    /// Sketch uses distance and direction from previous point (Geometry mode)
    /// </summary>
    DistanceDistance,
    /// <summary>
    /// Sketch uses direction from current point to intersection with a feature (Geometry Mode)
    /// </summary>
    Intersection,
    /// <summary>
    /// Sketch uses direction and distance from previous point to intersection with an existing feature (Geometry Mode)
    /// </summary>
    DirectionDistance,
    /// <summary>
    /// Sketch uses direction and distance from third point to intersection with two directions (Geometry Mode)
    /// </summary>
    DirectionDirection
  }
}

namespace ArcGIS.Desktop.Internal.Editing.ErrorInspector
{
  /// <summary>
  /// Contains the constants for the GP internal error inspector fields.
  /// </summary>
  internal static class GAITErrorInspectorFields
  {
    /// <summary>
    /// Only the string value identifies the field. The member name can be renamed without changing
    /// which field is matched.
    /// </summary>
    internal const string ErrorType = "ERRType";
    internal const string Reviewed = "IsReviewed";
    internal const string OriginalGeometry = "ORIG_GEOM";
    internal const string FID = "FID";
    /// <summary>
    /// This is upper case, unlike the "objectid" constants in the other inspector field classes.
    /// </summary>
    internal const string OBJECTID = "OBJECTID";
    internal const string MAGNITUDE = "MAGNITUDE";
    internal const string INSTANCE = "INSTANCE";
    internal const string COND_NUM = "COND_NUM";
    internal const string ATTRSCHEMA = "ATTRSCHEMA";
    internal const string RETAINIGN = "RETAINIGN";
    internal const string COR_TECH = "COR_TECH";
    internal const string COR_DATE = "COR_DATE";
    internal const string C_COMMENTS = "C_COMMENTS";
    internal const string VER_TECH = "VER_TECH";
    internal const string VER_DATE = "VER_DATE";
    internal const string V_COMMENTS = "V_COMMENTS";
    internal const string ORIG_FID = "ORIG_FID";
  }
}

namespace ArcGIS.Desktop.Internal.Editing.ErrorInspector
{
  /// <summary>
  /// Contains constants for geodatabase error inspector fields.
  /// </summary>
  internal static class GdbErrorInspectorFields
  {
    #region Constants
    /// <summary>
    /// The same "objectid" string appears in several inspector classes. GAITErrorInspectorFields
    /// uses "OBJECTID" instead, which matches only under case-insensitive comparison.
    /// </summary>
    internal const string ObjectID = "objectid";
    /// <summary>
    /// This is capitalised, unlike TopoInspectorFields.Geometry and
    /// UnplacedAnnotationInspectorFields.Shape ("shape").
    /// </summary>
    internal const string Geometry = "Shape";
    internal const string GeometryType = "VF_GeometryType";

    internal const string FeatureClassID = "featureclassid";
    internal const string Feature1 = "VF_Feature1";
    internal const string RuleType = "ruletype";
    internal const string Exception = "IsException";
    internal const string RuleID = "RuleID";

    internal const string Area = "AREA";

    internal const string CorrectionNotes = "CorrectionNotes";
    internal const string CorrectionTechnician = "CorrectionTechnician";
    internal const string VerificationNotes = "VerificationNotes";
    internal const string VerificationTechnician = "VerificationTechnician";

    internal const string ErrorStatus = "ErrorStatus";
    internal const string ErrorPhase = "ErrorPhase";
    internal const string Severity = "Severity";
    internal const string ErrorNumber = "ErrorNumber";
    internal const string ErrorMessage = "ErrorMessage";
    internal const string RuleName = "RuleName";
    internal const string RuleDescription = "RuleDescription";

    internal const string CreationDate = "CreationDate";
    internal const string Creator = "Creator";
    internal const string LastUpdate = "LastUpdate";
    internal const string UpdatedBy = "UpdatedBy";

    internal const string Category = "Category";
    internal const string CorrectionDate = "CorrectionDate";
    internal const string VerificationDate = "VerificationDate";
    #endregion Constants
  }
}

namespace ArcGIS.Desktop.Internal.Editing.ErrorInspector
{
  /// <summary>
  /// Contains constants for the indexes of the topology error inspector fields in the Table control.
  /// </summary>
  internal static class TableControl_TopoInspectorFieldIndexes
  {
    /// <summary>
    /// These indexes are one-based, matching the field indexing used by GetField and GetFieldIndex
    /// on ITableOperations. Index 1 is the first column.
    /// </summary>
    public const int ObjectIDIndex = 1;
    /// <summary>
    /// This value is tied to the column order of the topology error table. It must be updated
    /// whenever columns are inserted before it or reordered.
    /// </summary>
    public const int GeometryTypeIndex = 3;
    /// <summary>
    /// This assumes the same column order as GeometryTypeIndex. Index 5 is the fifth displayed
    /// field, counting from 1.
    /// </summary>
    public const int RuleTypeIndex = 5;
  }
}

namespace ArcGIS.Desktop.Internal.Editing.ErrorInspector
{
  /// <summary>
  /// The constants for each of the topology error inspector fields.
  /// </summary>
  internal static class TopoInspectorFields
  {
    /// <summary>
    /// The casing differs from GdbErrorInspectorFields (for example "shape" here and "Shape"
    /// there). Do not treat the constants from the two classes as interchangeable when comparing
    /// case-sensitively.
    /// </summary>
    internal const string ObjectID = "objectid";
    /// <summary>
    /// This is lower case, unlike GdbErrorInspectorFields.Geometry ("Shape").
    /// </summary>
    internal const string Geometry = "shape";
    internal const string GeometryType = "VF_GeometryType";
    internal const string Feature1 = "VF_Feature1";
    internal const string TopoRuleType = "toporuletype";
    internal const string Feature2 = "VF_Feature2";
    /// <summary>
    /// This is lower case, unlike GdbErrorInspectorFields.Exception ("IsException").
    /// </summary>
    internal const string Exception = "isexception";
    internal const string OriginClassID = "originclassid";
    internal const string OriginID = "originid";
    internal const string DestinationClassID = "destclassid";
    internal const string DestinationID = "destid";
    internal const string TopoRuleID = "toporuleid";
  }
}

namespace ArcGIS.Desktop.Internal.Editing.ErrorInspector
{
  /// <summary>
  /// Contains constants for utility network error inspector fields.
  /// </summary>
  internal static class UNErrorInspectorFields
  {
    #region Constants
    internal const string ObjectID = "objectid";
    internal const string SourceID = "sourceid";
    internal const string Guid = "guid";
    internal const string FeatureClassID = "featureclassid";

    internal const string NetworkSource = "VF_NetworkSource";
    internal const string FeatureGuid = "VF_FeatureGuid";

    internal const string ErrorNumber = "ErrorNumber";
    internal const string ErrorMessage = "ErrorMessage";

    /// <summary>
    /// This group is upper case, while ErrorNumber and ErrorMessage above use mixed case. Keep each
    /// value exactly as written.
    /// </summary>
    internal const string ErrorCode = "ERRORCODE";
    internal const string IsRetired = "ISRETIRED";
    internal const string Status = "STATUS";

    internal const string FromNetworkSourceID = "FROMNETWORKSOURCEID";
    internal const string FromGlobalID = "FROMGLOBALID";
    internal const string FromTerminalID = "FROMTERMINALID";

    internal const string ToNetworkSourceID = "TONETWORKSOURCEID";
    internal const string ToGlobalID = "TOGLOBALID";
    internal const string ToTerminalID = "TOTERMINALID";

    internal const string AssociationType = "ASSOCIATIONTYPE";
    internal const string IsContentVisible = "ISCONTENTVISIBLE";
    internal const string PercentAlong = "PERCENTALONG";
    #endregion Constants
  }
}

namespace ArcGIS.Desktop.Internal.Editing.ErrorInspector
{
  /// <summary>
  /// Contains constants for used for linked unplaced annotation feature.
  /// </summary>
  internal static class UnplacedAnnotationInspectorFields
  {
    #region Constants
    /// <summary>
    /// All annotation field names here are lower case. Casing must be preserved if they are
    /// compared case-sensitively.
    /// </summary>
    internal const string AnnotationText = "textstring";
    internal const string AnnotationClassID = "annotationclassid";
    internal const string FeatureID = "featureid";
    internal const string ObjectID = "objectid";

    internal const string ZOrder = "zorder";
    internal const string Element = "element";
    internal const string SymbolID = "symbolid";

    internal const string FontName = "fontname";
    internal const string FontStyle = "fontstyle";
    internal const string FontSize = "fontsize";
    internal const string Underline = "underline";
    internal const string VerticalAlignment = "verticalalignment";
    internal const string HorizontalAlignment = "horizontalalignment";
    internal const string XOffset = "xoffset";
    internal const string YOffset = "yoffset";
    internal const string Angle = "angle";
    internal const string FontLeading = "fontleading";
    internal const string WordSpacing = "wordspacing";
    internal const string CharacterWidth = "characterwidth";
    internal const string CharacterSpacing = "characterspacing";
    internal const string FlipAngle = "flipangle";
    internal const string Override = "override";

    internal const string Shape = "shape";
    internal const string ShapeLength = "shape_length";
    internal const string ShapeArea = "shape_area";

    internal const string Bold = "bold";
    internal const string Italic = "italic";
    #endregion Constants
  }
}

namespace ArcGIS.Desktop.Internal.Editing
{
  /// <summary>
  /// This takes no arguments and returns true once the operation should stop, so it can be polled
  /// repeatedly during long work.
  /// </summary>
  internal delegate bool IsCancelled();
  /// <summary>
  /// This receives a single distance value and returns nothing.
  /// </summary>
  internal delegate void SetDistanceType(double d);

  /// <summary>
  /// Types of parcel class layers.
  /// </summary>
  public enum ParcelClassLayerType
  {
    /// <summary>
    /// The explicit values fix each member's number, so reordering or inserting members does not
    /// change the number of existing ones.
    /// </summary>
    Records = 0,
    Connections = 1,
    Points = 2,
  }

  /// <summary>
  /// Types of parcel type layers.
  /// </summary>
  public enum ParcelTypeLayerType
  {
    /// <summary>
    /// The explicit values keep each member's number stable. Historic kinds follow their current
    /// counterparts: HistoricPolygon = 2 and HistoricLine = 3.
    /// </summary>
    Polygon = 0,
    Line = 1,
    HistoricPolygon = 2,
    HistoricLine = 3,
  }

  /// <summary>
  /// When to show the geoprocessing input parameter HUD.
  /// </summary>
  internal enum ShowingHUDForSelectionType
  {
    /// <summary>
    /// Members have implicit values 0, 1 and 2 in declaration order. Inserting a member renumbers
    /// those after it.
    /// </summary>
    ShowAlways,
    ShowOnlyForSingleSelection,
    ShowForAnyNonEmptySelection,
  }

  /// <summary>
  /// Implicit values run 0 to 2. Add new members at the end so existing numbers stay put.
  /// </summary>
  internal enum SnapChipEventType
  {
    Activation,
    Visibility,
    Committed
  }

  /// <summary>
  /// This identifies which path requested the visibility change. The three Sketch members cover
  /// modified, finished and cancelled sketches; NonSketch covers every other caller.
  /// </summary>
  internal enum SnapChipSetVisibleCaller
  {
    NonSketch,
    SketchModified,
    SketchFinished,
    SketchCancelled
  }

  /// <summary>
  /// Flags to specify TableControl capabilities
  /// </summary>
  [global::System.Flags()]
  internal enum TableControlCoreCapability
  {
    /// <summary>
    /// Enable editing support. If this is false, all other flags are irrelevent
    /// </summary>
    Editing = 1,
    /// <summary>
    /// Enable the insert row command
    /// </summary>
    NewRow = 2,
    /// <summary>
    /// Enable edit selection
    /// </summary>    
    Selection = 4,
    /// <summary>
    /// Enable hiding of columns in the context menu
    /// </summary>
    HideColumns = 8,
    /// <summary>
    /// Freeze the display to a single instance. (No tabs shown)
    /// </summary>
    SingleInstance = 16,
    /// <summary>
    /// Freeze the columns in the context menu 
    /// </summary>
    FreezeColumns = 32,
    /// <summary>
    /// Show hyperlink text columns is links - in contrast to the default behavior of turning to buttons
    /// </summary>
    Hyperlinks = 64,
    /// <summary>
    /// All capabilities
    /// </summary>
    All = Editing | NewRow | Selection | HideColumns | SingleInstance | FreezeColumns | Hyperlinks,
  }

  /// <summary>
  /// Flags for refresh operation.
  /// </summary>
  [global::System.Flags()]
  internal enum TableRefreshRequest
  {
    /// <summary>
    /// No refresh requested
    /// </summary>
    None = 0,
    /// <summary>
    /// Copy the active table and associated information from the ActiveTable.
    /// </summary>
    Reconnect = 0x0001,
    /// <summary>
    /// Syncronize the TableControl displays with the ActiveTable. Update the visible viewports and raise TableReset
    /// </summary>
    Refresh = 0x0002,
    /// <summary>
    /// Purge any cached rows and reltavives from the active page, and call Refresh
    /// </summary>
    RefreshRows = 0x0004,
    /// <summary>
    /// Clear any cached row data, and sync the display viewport contents with the database.
    /// </summary>
    Reset = 0x0008,
  }

  /// <summary>
  /// Specification for the various different operations that may produce view data updates
  /// </summary>
  public enum TableViewDataArgs
  {
    /// <summary>
    /// Indicator for terminal operations (close, etc)
    /// </summary>
    Reset,
    /// <summary>
    /// Indicator a row sort order is changed
    /// </summary>
    Sort,
    /// <summary>
    /// Indicates the rows have been filtered
    /// </summary>
    Filter
  };

  /// <summary>
  /// Enumeration of value edit commands that may apply to the associated TableAdapater.
  /// </summary>
  public enum UIOperation
  {
    /// <summary>
    /// No operations
    /// </summary>
    Default = 0,
    /// <summary>
    /// Create features using defaults from inspector template
    /// </summary>
    CreateFeatures = 1,
    /// <summary>
    /// Create features by pasting feature(s) from clipboard
    /// </summary>
    PasteFeatures = 2,
    /// <summary>
    /// Conduct a vertical only duplication
    /// </summary>
    DuplicateVertical = 3,
    /// <summary>
    /// The explicit value 4 continues the numbered sequence, so operations keep their numbers if
    /// the members are reordered.
    /// </summary>
    Array = 4,
  }

  /// <summary>
  /// Each delta is paired with the unit in the field of the matching name (DistancesDelta with
  /// DistancesUnit, and so on). The unit and type codes are plain ints, so the compiler checks no
  /// enum range.
  /// </summary>
  public struct UpdateCOGOAttributesInfo
  {
    /// <summary>
    /// The delta fields are doubles, and the layout is sequential in declaration order by default.
    /// Moving fields changes the in-memory layout.
    /// </summary>
    public double DistancesDelta;
    public double DirectionsDelta;
    public double LateralOffsetDelta;

    public int DistancesUnit;
    public int DirectionsUnit;
    public int LateralOffsetUnit;

    /// <summary>
    /// Only distances and directions have an update-type code; the lateral offset has none.
    /// </summary>
    public int UpdateDistancesType;
    public int UpdateDirectionsType;
  }

}

namespace ServiceContracts
{
  #region ServiceContracts

  /// <summary>
  /// Values are implicit, starting at OK = 0 and ERROR = 1 and counting up in declaration order. A
  /// new code inserted mid-list shifts every later number, so append new codes at the end to keep
  /// values exchanged as integers stable.
  /// </summary>
  internal enum ErrorCodeType
  {
    /// <summary>
    /// OK is 0, so a zero-initialised ErrorCodeType reads as OK.
    /// </summary>
    OK,
    ERROR,
    TableNotEditable,
    WorkspaceNotEditable,
    TableNotExternEditable,
    TableEventSourceNotEditable,
    TableCantEditProjected,
    NetworkCantEditProjected,
    TableProjectionWarning,
    License,
    CoverageNotEditable,
    DimensionCantEditProjected,
    TimeLayerWarning,
    Offset3DWarning,
    LayerTypeNotSupported,
    WorkspaceReadonly,
    AnnotationNotSupported,
    DimensionNotSupported,
    GeometricNetworkNotSupported,
    UtilityNetworkDirectEditNotSupported,
    CadastralFabricNotSupported,
    RepresentationNotSupported,
    TableNotRegisteredAsVersioned,
    TableRegisteredAsVersioned,
    TableNotRegisteredAsVersionedWarning,
    TableNotFound,
    TableAlreadyLocked,
    RasterLayerNotEditable,
    RelQueryNotEditable,
    CadLayerNotEditable,
    CoverageAnnoLayerNotEditable,
    GDBRasterCatalogNotEditable,
    ImageServerLayerNotEditable,
    IMSSubFeatureLayerNotEditable,
    RasterBandNotEditable,
    RasterCatalogNotEditable,
    RelClassNotEditable,
    TinLayerNotEditable,
    TopologyNotLicensed,
    RelationshipNotLicensed,
    TiledServiceLayerNotEditable,
    ServiceNotEditable,
    UndoNotSupportedWarning,
    GeostatisticalLayerNotEditable,
    NetworkDatasetLayerNotEditable,
    DensitySymbolizedLayerNotEditable,
    KMLLayerNotEditable,
    LASLayerNotEditable,
    TableCompressed,
    TableIncompatibleVersionType,
    TopologyLayer,
    ViewNotEditable,
    TableNotRegisteredWithGeodatabase,
    ParcelDatasetNotSupported,
    ParcelDatasetVersionOlderThanClient,
    MobileGDBNotLicensed,
    VCSLayerElevationMismatchNotEditable,
    CogoEnabledWarning,
    FlowDirectionLayer,
    GraphicsLayerNotEditable,
    HistoricWorkspaceNotEditable,
    MissingParcelFabricUserTypeExtension,
    AnnotationNotUpgradedPro,
    DimensionNotUpgradedPro,
    DDDOFLNotSupported,
    MapUnknownCoordinateSystem,
    LayerUnknownCoordinateSystem,
  }

  /// <summary>
  /// This struct uses the default sequential layout, so field order is the marshalled order. Every
  /// field must stay in place and keep its attribute. Strings marshal as BSTR, bools as
  /// VARIANT_BOOL and object fields as VARIANT.
  /// </summary>
  internal struct AttributeInfo
  {
    /// <summary>
    /// BStr marshals the string as a length-prefixed COM string. A null reference marshals as a
    /// null BSTR.
    /// </summary>
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] public string fieldName;
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] public string fieldAlias;
    /// <summary>
    /// The struct does not state whether this index is zero- or one-based.
    /// </summary>
    public int fieldIndex;
    public ArcGIS.Core.CIM.esriFieldType fieldType;
    /// <summary>
    /// VariantBool is two bytes, with true as -1 and false as 0. Without the attribute, bool would
    /// marshal as a four-byte Win32 BOOL and shift every field after it.
    /// </summary>
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.VariantBool)] public bool isNullable;
    public int length;
    public int precision;
    /// <summary>
    /// UnmanagedType.Struct on an object field marshals it as a VARIANT, so the value may hold any
    /// VARIANT-compatible type, including null.
    /// </summary>
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] public object value;
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] public string formattedValue;
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.VariantBool)] public bool isFormatNone;
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.VariantBool)] public bool isHighPrecision;
    /// <summary>
    /// This is marshalled as a VARIANT, like value. A null default becomes an empty VARIANT.
    /// </summary>
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] public object defaultValue;
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.VariantBool)] public bool isValueOutOfRange;
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.VariantBool)] public bool hasSubtypes;
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.VariantBool)] public bool isSubtype;
    /// <summary>
    /// This is a plain int index, not a DomainInfo. It presumably relates to DomainInfo.domainID,
    /// but nothing here enforces that.
    /// </summary>
    public int domainIndex;
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.VariantBool)] public bool isRendererField;
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.VariantBool)] public bool isUniqueValueRenderedField;
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.VariantBool)] public bool isShapeField;
    public ArcGIS.Core.CIM.mitaDorType geomType;
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.VariantBool)] public bool isSystemField;
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.VariantBool)] public bool isEditable;
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.VariantBool)] public bool isHighlighted;
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.VariantBool)] public bool isVisible;
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.VariantBool)] public bool isBlank;
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.VariantBool)] public bool hasFormatter;
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.VariantBool)] public bool isJoined;
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.VariantBool)] public bool hasCalculationRule;
    /// <summary>
    /// Guid marshals as a 16-byte blittable value without an attribute.
    /// </summary>
    public global::System.Guid controlID;
    public int tableIndex;
    /// <summary>
    /// tableIndex and tableName together identify the source table, for example in a joined view
    /// where isJoined is true.
    /// </summary>
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] public string tableName;
  }

  /// <summary>
  /// Initial version of COGO implementation sharing
  /// </summary>
  /// 
  internal enum CircularArcDirectionMethod
  {
    /// <summary>
    /// Implicit values are Tangent = 0, Chord = 1 and Radial = 2. Keep this order if the values are
    /// exchanged as integers.
    /// </summary>
    Tangent,
    Chord,
    Radial
  }

  

  /// <summary>
  /// This uses sequential layout; field order defines the marshalled layout. Only the bool fields
  /// carry marshalling attributes, and the doubles, longs and ints are blittable.
  /// </summary>
  internal struct COGOFeatureInformation
  {
    /// <summary>
    /// The length is expressed in meters. The COGO values below carry no unit in their names, so
    /// LayerDistancePECode identifies which distance unit applies.
    /// </summary>
    public double GeometryLengthMeters;
    public double GeometryChordDirection;
    public double COGODistance;
    public double COGODirection;
    public double COGOArcLength;
    public double COGORadius;
    /// <summary>
    /// This is a second radius, alongside COGORadius, for geometry that has two. IsSpiral marks
    /// such features.
    /// </summary>
    public double COGORadius2;
    public long OID;//In SACR, this field is set to oid to update attribute after writing to disk
    public int LayerID;//Currently use layerID to indentify feature class for the ProjectionPE, SpatialReferencePE...
    public int LayerDistancePECode;//PE code depends on distance unit : could be US Survey FT or Meter
    /// <summary>
    /// This field and IsSpiral are VARIANT_BOOL (two bytes, true = -1). Removing the attribute
    /// would change the struct size and shift geometryHandle.
    /// </summary>
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.VariantBool)]
    public bool IsLayerCOGOEnabled;
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.VariantBool)]
    public bool IsSpiral;//Info related to updating COGO attributes
    /// <summary>
    /// This is a raw native pointer. The struct neither frees it nor tracks its lifetime, so its
    /// owner must keep it valid while the struct is in use.
    /// </summary>
    public global::System.IntPtr geometryHandle;
  }

  /// <summary>
  /// Domain Servive Contracts
  /// </summary>
  /// 
  internal enum DomainType
  {
    /// <summary>
    /// Implicit values are RangeDomain = 0, CodedValueDomain = 1 and UnknownDomain = 2.
    /// </summary>
    RangeDomain,
    CodedValueDomain,
    UnknownDomain
  }

  /// <summary>
  /// This uses sequential layout, so field order must stay as declared. min and max are VARIANTs;
  /// names and values are SAFEARRAYs.
  /// </summary>
  internal struct DomainInfo
  {
    public int domainID;
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] public string name;
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] public string description;
    public DomainType domainType;
    /// <summary>
    /// This is marshalled as a VARIANT and can hold whatever numeric or date type the domain uses.
    /// It may be empty when the domain is not a range.
    /// </summary>
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] public object min;
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] public object max;
    /// <summary>
    /// This is marshalled as a SAFEARRAY of BSTR; a null array marshals as a null SAFEARRAY.
    /// </summary>
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_BSTR)] public string[] names;
    /// <summary>
    /// This is marshalled as a SAFEARRAY of VARIANT, so the elements can be of mixed types.
    /// </summary>
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = global::System.Runtime.InteropServices.VarEnum.VT_VARIANT)] public object[] values;
  }

  /// <summary>
  /// All fields are blittable doubles plus one int, so this struct marshals with no attributes.
  /// Field order still defines the layout.
  /// </summary>
  internal struct Editing3DTransform
  {
    public double width;
    public double depth;
    public double height;
    public double tilt;
    public double roll;
    public double angle;
    public double x;
    public double y;
    public double z;
    /// <summary>
    /// This is the projection engine code for the coordinate system of x, y and z.
    /// </summary>
    public int peCode;
  }

  /// <summary>
  /// Code is a plain int rather than ErrorCodeType. Reason and Context marshal as BSTR and may be
  /// null.
  /// </summary>
  internal struct EditingFailureDetails
  {
    public int Code;
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] public string Reason;
    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] public string Context;
  }

  /// <summary>
  /// A service contract that provides wrapped editing tech via advanced geometry editing.  
  /// </summary>
  internal enum EditingGeomTransformationType
  {
    /// <summary>
    /// Implicit values start at identity = 0 and follow declaration order. Append new kinds at the
    /// end so existing numbers do not shift.
    /// </summary>
    identity,
    pointAtBeginningOfLine,
    pointAtEndOfLine,
    endVertices,
    interiorVertices,
    notBeginningOfLine,
    notEndOfLine,
    /// <summary>
    /// The inline note defines this as the union of endVertices and interiorVertices.
    /// </summary>
    allVertices, /*=endVertices+interiorVertices (include start and end in multipart),*/
    twoPointLines, /*Create 2pt line at start, end vertices of multipart*/
    boundary,
    twoPointBoundary,
    centroid,
    /// <summary>
    /// Per the inline note, this produces a point at a distance along the path.
    /// </summary>
    distanceAlongPath, /*Produce point feature at distance*/
    offsetLine,
    buffer,
    stamp,
    breakLineParts,
    pointAtEndOfEachPart,
    smooth,
    custom,
    breakLinePoints,
    trace,
    affine,
    faceTrace,
    offset,
    simplifyBreakParts,
    multipatchToLineSkeleton,
    connectionPoint,
    intersectionVertices,
    onePointLine,
    densify,
    generalize,
    cul_de_sac,
    /// <summary>
    /// The densify variants differ by the parameter that drives vertex spacing: distance, offset or
    /// angle.
    /// </summary>
    densifyDistance,
    densifyOffset,
    densifyAngle,
    threePointCircle,
    parcelSeed,
    /// <summary>
    /// The measure-related kinds start here and run through insertVertexAtM.
    /// </summary>
    setFromToMeasures,
    setMeasureAsDistance,
    dropMeasures,
    setDirectionAsM,
    calculateNaNMeasures,
    offsetMeasures,
    multiplyMeasures,
    insertVertexAtM,
    modifyLinePortion,
    boundaryPaths,
    pointsAlong,
  }

  /// <summary>
  /// This is three blittable doubles with no spatial reference. The caller must know which
  /// coordinate system x, y and z use.
  /// </summary>
  internal struct EditingPoint
  {
    public double x;
    public double y;
    public double z;
  }

  /// <summary>
  /// Arrange Service Contracts
  /// </summary>
  internal enum ArrangeMethod
  {
    /// <summary>
    /// Implicit values run 0 to 9 in declaration order. The align and distribute members are
    /// grouped, and new members should be appended to keep existing numbers.
    /// </summary>
    AlignLeft,
    AlignCenter,
    AlignRight,
    AlignTop,
    AlignMiddle,
    AlignBottom,
    /// <summary>
    /// The distribute members, from here through DistributeVerticalCenters, need several elements
    /// to have any effect. Their exact behaviour depends on the implementing code.
    /// </summary>
    DistributeHorizontally,
    DistributeVertically,
    DistributeHorizontalCenters,
    DistributeVerticalCenters,
  }
}
#endregion ServiceContracts
