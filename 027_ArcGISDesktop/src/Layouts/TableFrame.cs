/*
 * Binds a layout table frame to a map layer or standalone table through the MapMemberURI stored in
 * its CIMTableFrame definition, loads that member's field descriptions, and works out which fields
 * the frame shows and which it does not. The CIM element is the shared state: field edits change
 * its Fields array and are then committed through an UpdateElementsOperation so they can be
 * undone, after which the layout's part selection is reset. Init must finish its awaits before
 * MapMember, Map, FieldDescriptions and UnusedFieldNames hold values. Until then the lookup
 * helpers return null or fall back to raw names. Several static helpers read the active map view
 * or contents pane selection, and methods that call LayoutUtil.EnsureCIMThread expect to run on
 * the CIM thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xaml;
using System.Threading.Tasks;

using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Mapping;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Layouts.Events;
using ServiceContracts;

using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Table;

using ArcGIS.Desktop.Internal.Layouts.Controls;
using ArcGIS.Desktop.Internal.Layouts.Operations;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Internal.Mapping;

using ArcGIS.Desktop.Framework.Utilities;
using Properties = ArcGIS.Desktop.Internal.Layouts.Properties;

namespace ArcGIS.Desktop.Layouts
{
  public sealed partial class TableFrame : MapSurround
  {

	/// <summary>
	/// Only table frame style items can be applied, and a null item is rejected rather than
	/// throwing.
	/// </summary>
	public override bool CanApplyStyle(StyleItem styleItem)
    {
        if (styleItem == null)
          return false;

        return styleItem.ItemType == StyleItemType.TableFrame;
    }

    /// <summary>
    /// Must run on the CIM thread; passing null writes a null MapMemberURI, which unbinds the frame
    /// through the same named update as any other change.
    /// </summary>
    internal void SetMapMember(MapMember mapMember)
    {
      LayoutUtil.EnsureCIMThread();
      ElementUtil.UpdateElement(_host, Name,
        Properties.Resources.OperationUpdateTableFrames,
        (cimElement) =>
        {
          (cimElement as CIMTableFrame).MapMemberURI = mapMember?.URI;
        });
    }

    /// <summary>
    /// Text returned by GetTypeString; Init assigns the same value again.
    /// </summary>
    string _type = "ArcGIS.Desktop.Layouts.TableFrame";
    internal TableFrame(IElementContainer container, Layout layout)
                          : base(container, layout)
    {
      // Table frames cannot be rotated, so rotation is switched off as soon as the element is
      // built.
      IsRotationDisabled = true;
    }
    ~TableFrame()
    {
    }

    /// <summary>
    /// The frame counts as fixed only when the definition is a CIMTableFrame whose fitting strategy
    /// is OverridePartialFields; any other element gives false.
    /// </summary>
    internal override bool HasFixedFrame
    {
      get
      {
        var cimStandTable = CIMElement as CIMTableFrame;
        if (cimStandTable == null)
          return false;

        else return cimStandTable.FittingStrategy == TableFrameFittingStrategy.OverridePartialFields;
      }
    }

    /// <summary>
    /// Because this is async void, the caller cannot await it, and the member-derived properties
    /// fill in later. A failed member lookup is swallowed, and if MapMember stays null the map and
    /// field data are skipped. The ToolTip notification is raised at the end either way so bound
    /// views re-read it.
    /// </summary>
    internal override async void Init(CIMElement cimElement)
    {
      base.Init(cimElement);
      ElementType = LayoutElementType.Table;
      _type = "ArcGIS.Desktop.Layouts.TableFrame";
      ImagePath = "TableOpen16";

      try
      {
              MapMember = await LayoutsModule.MappingInternal.GetMapMemberAsync(CIMTableFrame?.MapMemberURI);
      }
      catch (Exception) { }
      if (MapMember != null)
      {             
        Map = MapMember?.Map;
        if (MapMember != null)
          FieldDescriptions = await (MapMember as IInternalMapMember).GetFieldDescriptions();
        // Runs after FieldDescriptions is set, because the query returns null while descriptions
        // are missing.
        UnusedFieldNames = QueryUnusedFieldNamesAsync();
      }
      NotifyPropertyChanged("ToolTip");
    }

    internal MapMember MapMember { get; private set; }
    internal Map Map { get; private set; }
    /// <summary>
    /// Puts the Table or Layer label and the member's name into the tooltip format; any other
    /// member, or none yet, gives an empty string.
    /// </summary>
    internal override string ToolTip
    {
      get
      {
        var layerOrStandaloneTable = MapMember;
	if (layerOrStandaloneTable is StandaloneTable)
          return string.Format(Properties.Resources.TableFrameTip, Properties.Resources.Table, layerOrStandaloneTable.Name);
        if (layerOrStandaloneTable is Layer)
          return string.Format(Properties.Resources.TableFrameTip, Properties.Resources.Layer, layerOrStandaloneTable.Name);
        return "";
      }
    }

    internal override string Category
    {
      get { return Properties.Resources.CategoryTable; }
    }

    internal override bool SupportsExpander
    {
      get
      {
        return true;
      }
    }
    internal override string GetTypeString()
    {
      return _type;
    }

    internal CIMTableFrame CIMTableFrame { get { return CIMElement as CIMTableFrame; } }

    #region Common
    /// <summary>
    /// Clears the contents pane selection first, so a member that is neither a layer nor a
    /// standalone table leaves nothing selected.
    /// </summary>
    internal void Select()
    {
      LayoutsModule.MappingInternal.ActiveTOC.ClearSelection();
      if (MapMember is Layer)
      {
         LayoutsModule.MappingInternal.ActiveTOC.SelectLayers(new Layer[] { MapMember as Layer }, false);
      }
      else if (MapMember is StandaloneTable)
      {
         LayoutsModule.MappingInternal.ActiveTOC.SelectStandaloneTables(new StandaloneTable[] { MapMember as StandaloneTable });
      }
    }
    #endregion //Common


    #region MapMemberField Helpers
    /// <summary>
    /// Geometry and blob fields cannot appear as table columns; every other type is allowed.
    /// </summary>
    private bool IsSupported(FieldType fieldType)
    {
      switch (fieldType)
      {
        case FieldType.Geometry:
        case FieldType.Blob:
          return false;
      }
      return true;
    }
    internal FieldDescription[] FieldDescriptions { get; private set; }
    internal string[] UnusedFieldNames { get; private set; }
    /// <summary>
    /// Runs synchronously despite its name. It keeps visible, supported fields whose exact,
    /// case-sensitive name is not already in the frame's Fields, then sorts them. Example: A
    /// visible, Shape geometry, B hidden, C visible, with C already shown, gives ["A"].
    /// </summary>
    private string[] QueryUnusedFieldNamesAsync()
    {
      if (Map == null || MapMember == null || CIMTableFrame == null || FieldDescriptions == null)
        return null;

      var usedFieldNames = CIMTableFrame?.Fields;      
      var unusedFieldNames = new List<string>();

      foreach (var fieldDesc in FieldDescriptions)
      {
        if (!fieldDesc.IsVisible)
          continue;
        if (!IsSupported(fieldDesc.Type))
          continue;
        if (usedFieldNames != null && usedFieldNames.Any(f => f.Name == fieldDesc.Name))
          continue;
        unusedFieldNames.Add(fieldDesc.Name);
      }
      unusedFieldNames.Sort();

      return unusedFieldNames.ToArray();
    }
     
     /// <summary>
     /// Returns the frame's field names sorted, not in display order, and null when the definition
     /// has no Fields array.
     /// </summary>
     internal string[] UsedFieldNames
    {
      get
      {
        var usedFields = CIMTableFrame?.Fields;             
        if (usedFields == null)
          return null;

        var usedFieldNames = new List<string>();        
        foreach (var used in CIMTableFrame?.Fields)
          usedFieldNames.Add(used.Name);

        usedFieldNames.Sort();

        return usedFieldNames.ToArray(); 
      }
    }


    /// <summary>
    /// Returns the first field whose name matches exactly, or null when none matches.
    /// </summary>
    internal CIMTableFrameField GetTableFrameField(string name)
    {
      // could return null if there are no fields
      var cimTableFrame = CIMElement as CIMTableFrame;
      var fields = cimTableFrame.Fields;
      if (fields == null)
        return null;

      return fields.FirstOrDefault(f => f.Name == name);
    }

    /// <summary>
    /// Returns null for an empty name or before Init has loaded descriptions; names are compared
    /// case-sensitively.
    /// </summary>
    internal FieldDescription GetFieldDescription(string name)
    {
      if (string.IsNullOrEmpty(name))
        return null;

      var fieldDesciptions = FieldDescriptions;
      if (fieldDesciptions == null)
        return null;

      return fieldDesciptions.FirstOrDefault(fieldDesc => fieldDesc.Name == name);
    }

    /// <summary>
    /// A field name starting with "&lt;dyn" (case-sensitive) is a dynamic-text expression rather
    /// than a table field; null gives false.
    /// </summary>
    internal static bool IsExpression(string fieldName)
    {
      return fieldName?.StartsWith("<dyn") ?? false;
    }

    /// <summary>
    /// An expression's title comes from its exTitle token, and a plain field uses its description
    /// alias. Example: field POP with alias Population gives "Population"; with no alias, or before
    /// descriptions load, it gives "POP".
    /// </summary>
    internal string FindAlias(string fieldName)
    {
      string fieldAlias = null;
      if (IsExpression(fieldName))
      {
        fieldAlias = DynamicTextUtil.ParseToken(fieldName, "exTitle");
      }
      else
      {
        fieldAlias = FieldDescriptions?.FirstOrDefault(fd => fd.Name == fieldName)?.Alias;
      }

      if (!string.IsNullOrEmpty(fieldAlias))
        return fieldAlias;
      return fieldName;
    }

    /// <summary>
    /// Does nothing unless the host is a Layout with selected element parts. Otherwise it drops
    /// every field selected as a part, commits the change as one undoable operation, and reselects
    /// either the last remaining field or the whole frame.
    /// </summary>
    internal async Task RemovePartSelectionAsync()
    {
      var host = _host as Layout;
      if (host == null || !(host.SelectedElementParts?.Any() ?? false))
        return;

      var cimTableFrame = CIMElement as CIMTableFrame;
      var cimFieldsToKeep = new List<CIMTableFrameField>();
      if (cimTableFrame != null)
      {
        if (cimTableFrame.Fields?.Any() ?? false)
        {
          foreach (var field in cimTableFrame.Fields)
          {
            if (!host.IsElementPartSelected(this, field))
              cimFieldsToKeep.Add(field);
          }
        }
      }
      if (cimTableFrame != null)
        cimTableFrame.Fields = cimFieldsToKeep?.ToArray();

      var names = new string[] { Name };
      var elements = new CIMElement[] { cimTableFrame };
      var op = new UpdateElementsOperation(_host, names, elements, Properties.Resources.OperationRemoveTableFrameFields, false, true);
      await (_host as IElementContainerInternal).OperationManager.DoAsync(op);
      // Reads the definition again after the operation, so the new selection is based on the
      // fields as they now stand.
      cimTableFrame = CIMElement as CIMTableFrame;

      // Selection notifications are held back while the selection is cleared and rebuilt, and
      // released when the using block ends.
      using (new AutoSuspendNotification(host.SuspendSelection))
      {
        host.ClearSelection();
        if (cimTableFrame?.Fields?.Any() ?? false)
          host.SelectElementPart(this, cimTableFrame?.Fields?.LastOrDefault(), true, true);
        else
          host.SelectElement(this);
      }
    }

    /// <summary>
    /// Runs on the queued CIM task. It appends a visible field built from the frame's default field
    /// and commits through an undoable operation. A definition with no Fields array is first given
    /// an empty one.
    /// </summary>
    internal async Task AddFieldAsync(string fieldName, bool skipNameLookup = false)
    {      
      await QueuedTask.Run(() =>
      {
        if (CIMTableFrame == null)
          return;

        if (CIMTableFrame.Fields == null)
          CIMTableFrame.Fields = new CIMTableFrameField[0];

        var fields = CIMTableFrame.Fields;
        // Copies into an array one slot longer. For example, three fields give a length of 4 with
        // the new field at index 3, so it lands last.
        var temp = new CIMTableFrameField[fields.Length + 1];
        Array.Copy(fields, temp, fields.Length);
        temp[fields.Length] = GetDefaultTableFrameField(CIMTableFrame);
        temp[fields.Length].Name = fieldName;        
        temp[fields.Length].IsVisible = true;
        CIMTableFrame.Fields = temp;
        // Set before the operation is built, so the committed definition includes the expanded
        // state.
        this.CIMTableFrame.Expanded = true;
        var op = new UpdateElementsOperation(_host, new[] {Name}, new CIMElement[] { CIMTableFrame },  Properties.Resources.OperationAddTableFrameField, false, true);
        (this._host as IElementContainerInternal).OperationManager.Do(op);

        // select the tableframe geometry or the field
        if (_host is Layout layout)
        {
          // Selects the field just added, which is the last entry in the array.
          layout.SelectElementPart(this, CIMTableFrame?.Fields?.LastOrDefault(), true, true);
        }
      });
    }


    /// <summary>
    /// Null when there is no active map view or it has no map.
    /// </summary>
    internal static string SelectedMapURI => LayoutsModule.MappingInternal.ActiveMapView?.Map?.URI;

    /// <summary>Whether the map member has attributes to show in a table (a feature layer or a standalone table).</summary>
    internal static bool CheckMapMember(MapMember mapMember) => mapMember is IDisplayTable;
    /// <summary>
    /// An exactly-one layer selection takes precedence; otherwise an exactly-one standalone table
    /// selection is used. The pick is returned only if it is an IDisplayTable. Example: two layers
    /// and one table selected resolves to the table.
    /// </summary>
    internal static MapMember SelectedLayerOrTable
    {
      get
      {
        MapMember selected = null;
        // is exlusive selected layer or standalone table
        if (LayoutsModule.MappingInternal.ActiveTOC.SelectedLayers.Count == 1)
          selected = LayoutsModule.MappingInternal.ActiveTOC.SelectedLayers[0];

        else if (LayoutsModule.MappingInternal.ActiveTOC.SelectedStandaloneTables.Count == 1)
          selected = LayoutsModule.MappingInternal.ActiveTOC.SelectedStandaloneTables[0];

        if (CheckMapMember(selected))
          return selected;
        return null;
      }
    }

    /// <summary>
    /// Same rule as SelectedLayerOrTable, but standalone tables are never considered.
    /// </summary>
    internal static MapMember SelectedLayer
    {
      get
      {
        MapMember selected = null;
        // is exlusive selected layer
        if (LayoutsModule.MappingInternal.ActiveTOC.SelectedLayers.Count == 1)
          selected = LayoutsModule.MappingInternal.ActiveTOC.SelectedLayers[0];

        if (CheckMapMember(selected))
          return selected;
        return null;
      }
    }


    /// <summary>
    /// Non-null only when exactly one layout element is selected and it is a TableFrame.
    /// </summary>
    internal static TableFrame SelectedTableFrame
    {
      get
      {
        var selected = ElementUtil.SelectedElements;
        return selected?.Count() == 1 ? selected?.FirstOrDefault() as TableFrame : null;       
      }
    }

    /// <summary>
    /// Uses the named map frame's map, or else the active map's, and finds the layer or standalone
    /// table by URI. It blocks on the field description task and returns null if any lookup fails.
    /// </summary>
    internal static string[] GetDefaultFieldNames(Layout layout, string mapFrameName, string layerOrTableUri)
    {
      LayoutUtil.EnsureCIMThread();
      var map = (layout.FindElement(mapFrameName) as MapFrame)?.Map ?? LayoutsModule.MappingInternal.ActiveMapView?.Map;
      if (string.IsNullOrEmpty(map?.URI))
        return null;

      var assoc = map.FindLayer(layerOrTableUri, true) ?? (IInternalMapMember)map.FindStandaloneTable(layerOrTableUri);
      if (assoc == null)
        return null;
      var fieldDescriptions = assoc.GetFieldDescriptions().Result;
      if (fieldDescriptions == null)
        return null;
      var fieldNames = new List<string>();

      int count = 0;
      foreach (var fieldDesc in fieldDescriptions)
      {
        // Relies on the FieldType enum's order: only visible fields whose type is ordered at or
        // before Date are taken, and collection stops after ten.
        if (fieldDesc.IsVisible && fieldDesc.Type <= FieldType.Date)
        {
          fieldNames.Add(fieldDesc.Name);
          count++;
          // Add a max of 10 fields
          if (count >= 10)
            break;
        }
      }
      return fieldNames.ToArray();      
    }

    /// <summary>
    /// Maps each requested name to the current field name, matching either name or alias, first
    /// exactly and then ignoring case. Unmatched names are dropped and input order is kept.
    /// Example: "population" matching field POP's alias Population yields "POP".
    /// </summary>
    internal static string[] ValidateFieldNames(Layout layout, string mapFrameName, 
                                                string layerOrTableUri, string[] fieldNames)
    {
      LayoutUtil.EnsureCIMThread();
      var map = (layout.FindElement(mapFrameName) as MapFrame)?.Map ?? LayoutsModule.MappingInternal.ActiveMapView?.Map;
      if (string.IsNullOrEmpty(map?.URI))
        return null;

      var assoc = map.FindLayer(layerOrTableUri, true) ?? (IInternalMapMember)map.FindStandaloneTable(layerOrTableUri);
      if (assoc == null)
        return null;

      var fieldDescriptions = assoc.GetFieldDescriptions().Result;
      if (fieldDescriptions == null)
        return null;

      var validatedFieldNames = new List<string>();
      
      foreach (var fieldName in fieldNames)
      {
        //check if the field name still matches
        var fieldDesc = fieldDescriptions.FirstOrDefault(fd => (fd.Name == fieldName) || 
                                                               (fd.Alias == fieldName) || 
                                                               (fd.Name.ToLower() == fieldName.ToLower()) || 
                                                               (fd.Alias.ToLower() == fieldName.ToLower()));
        if (fieldDesc != null)
          validatedFieldNames.Add(fieldDesc.Name);
      }
      return validatedFieldNames.ToArray();
    }
    #endregion
   
	  /// <summary>
	  /// Returns a clone of the frame's stored default field, so setting Name and IsVisible on the
	  /// result leaves the stored default unchanged. If there is none, it returns a blank field.
	  /// </summary>
	  internal static CIMTableFrameField GetDefaultTableFrameField(CIMTableFrame cimTableFrame)
    {
      LayoutUtil.EnsureCIMThread();
      // Use the cimTableFrameign default if it exists; otherwise return an empty default
      if (cimTableFrame?.DefaultTableFrameField != null)
        return Util.Clone(cimTableFrame.DefaultTableFrameField);
     
      return new CIMTableFrameField();
    }

    internal override bool CanSaveAsStyle => true;

    /// <summary>
    /// The saved style keeps the rest of a cloned definition but drops the field list and custom
    /// where clause; a non-table clone is returned as null.
    /// </summary>
    protected override async Task<object> GetStyleAsync()
    {
      var clone = await Util.CloneAsync(this.CIMElement) as CIMTableFrame;
      if (clone != null)
      {
        clone.CustomWhereClause = null;
        clone.Fields = null;
      }
      return clone;
    }
    /// <summary>
    /// Marks styles saved from this element as table frame styles, the same type CanApplyStyle
    /// accepts.
    /// </summary>
    protected override StyleItemType GetStyleType()
    {
      return StyleItemType.TableFrame;
    }
  }
}
