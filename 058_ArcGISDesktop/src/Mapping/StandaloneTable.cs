using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using XmlUtil = ArcGIS.Core.Internal.CIM.XmlUtil;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A table of a map that is not drawn: its rows are viewed and edited in a table pane.</summary>
  public partial class StandaloneTable : MapMember, IDisplayTable
  {
    private string _definitionQuery = string.Empty;
    private bool _isEditable = true;
    private bool _isSelectable = true;

    internal StandaloneTable() { }

    /// <summary>The composite layer that holds the table, or its map where no layer does.</summary>
    public IStandaloneTableContainer Parent =>
      Map?.GetLayersAsFlattenedList().OfType<CompositeLayerWithTables>().FirstOrDefault(c => c.StandaloneTables.Contains(this)) as IStandaloneTableContainer ?? Map;

    /// <summary>The where clause that limits the rows the table shows.</summary>
    public string DefinitionQuery => _definitionQuery;

    /// <summary>The definition query in force as a filter (its expression is <see cref="DefinitionQuery"/>); null when there is none.</summary>
    public CIMDefinitionFilter DefinitionFilter =>
      string.IsNullOrEmpty(_definitionQuery) ? null : new CIMDefinitionFilter { DefinitionExpression = _definitionQuery };

    protected internal override void Initialize(ILayerPropertySet properties, ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)
    {
      base.Initialize(properties, managedProperties, creating, fireAny);
      TrySetProperty(properties, LayerProperty.DefinitionQuery, ref _definitionQuery, !creating, () => DefinitionQuery);
      TrySetProperty(properties, LayerProperty.Editability, ref _isEditable, !creating, () => IsEditable);
      TrySetProperty(properties, LayerProperty.Selectability, ref _isSelectable, !creating, () => IsSelectable);
    }

    protected internal override bool CanSetProperty(LayerProperty prop) =>
      prop == LayerProperty.Editability || prop == LayerProperty.Selectability || base.CanSetProperty(prop);

    protected internal override void SyncProperty(LayerProperty prop, object value)
    {
      if ((prop == LayerProperty.Editability || prop == LayerProperty.Selectability) && value != null)
      {
        if (prop == LayerProperty.Editability)
          SetProperty(ref _isEditable, System.Convert.ToBoolean(value), nameof(IsEditable));
        else
          SetProperty(ref _isSelectable, System.Convert.ToBoolean(value), nameof(IsSelectable));
        return;
      }
      if (prop != LayerProperty.DefinitionQuery)
      {
        base.SyncProperty(prop, value);
        return;
      }
      _definitionQuery = value as string ?? string.Empty;
      NotifyPropertyChanged(nameof(DefinitionQuery));
      NotifyPropertyChanged(nameof(DefinitionFilter));
    }

    protected internal override object GetProperty(LayerProperty prop) =>
      prop == LayerProperty.DefinitionQuery ? _definitionQuery : prop == LayerProperty.Editability ? _isEditable :
      prop == LayerProperty.Selectability ? _isSelectable : base.GetProperty(prop);

    /// <summary>The map or composite layer that holds the table.</summary>
    public IStandaloneTableContainer Container { get; internal set; }

    /// <summary>The table's CIM definition as the engine holds it now.</summary>
    public CIMStandaloneTable GetDefinition()
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      ICIMPayload[] payloads = MappingModule.Current.MapAuthoringService.QueryStandaloneTableDefinitions(ProjectID, new[] { URI }, CIMPayloadFormat.XML);
      string xml = payloads?.FirstOrDefault()?.GetXMLString();
      return string.IsNullOrEmpty(xml) ? null : XmlUtil.DeserializeCIMObject(xml) as CIMStandaloneTable;
    }

    /// <summary>Hands the engine a new CIM definition of the table.</summary>
    public void SetDefinition(CIMStandaloneTable definition)
    {
      global::ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();
      MappingModule.Current.MapAuthoringService.UpdateStandaloneTableDefinitions(ProjectID, new[] { Map?.URI }, new[] { URI },
        MappingModule.MakePayloads(definition, CIMPayloadFormat.XML));
    }

    /// <summary>The table as the engine opened it (with the table's joins).</summary>
    public Table GetTable() => GetTableFromEngine();

    /// <summary>The table's rows that are selected in its map.</summary>
    public Selection GetSelection() => GetSelectionFromEngine();

    /// <summary>The number of the table's rows that are selected in its map.</summary>
    public int SelectionCount => (int)(GetSelection()?.GetCount() ?? 0);

    /// <summary>How the table shows each of its fields.</summary>
    public System.Collections.Generic.List<FieldDescription> GetFieldDescriptions() => GetFieldDescriptionsFromEngine(true);

    /// <summary>Clears the selection of the table's rows.</summary>
    public void ClearSelection() => ClearSelectionInEngine();

    /// <summary>Whether the table's rows can be edited.</summary>
    public bool IsEditable => _isEditable;

    /// <summary>Whether the table's rows can be selected.</summary>
    public bool IsSelectable => _isSelectable;

    /// <summary>Whether the table's rows can be edited now: the table is editable and its data source is open.</summary>
    public bool CanEditData() => IsEditable && ConnectionStatus == ConnectionStatus.Connected;

    /// <summary>Makes the table editable or not in the engine, which then reports the change.</summary>
    public void SetEditable(bool isEditable) => Map.UpdateMapMember(new MapMember[] { this }, LayerProperty.Editability, new object[] { isEditable });

    /// <summary>Makes the table selectable or not in the engine, which then reports the change.</summary>
    public void SetSelectable(bool isSelectable) => Map.UpdateMapMember(new MapMember[] { this }, LayerProperty.Selectability, new object[] { isSelectable });

    /// <summary>The field whose value names a row, from the table's definition.</summary>
    public string DisplayField => GetDefinition()?.DisplayField;

    /// <summary>The expression that names a row, from the table's definition.</summary>
    public CIMExpressionInfo DisplayExpressionInfo => GetDefinition()?.DisplayExpressionInfo;

    /// <summary>Whether selecting rows also selects their related rows, from the table's definition.</summary>
    public bool IsSelectRelatedData => GetDefinition()?.SelectRelatedData ?? false;

    public void SetDisplayField(string displayField) => UpdateDefinition(definition => definition.DisplayField = displayField);

    public void SetDisplayExpressionInfo(CIMExpressionInfo displayExpressionInfo) => UpdateDefinition(definition => definition.DisplayExpressionInfo = displayExpressionInfo);

    public void SetSelectRelatedData(bool selectRelatedData) => UpdateDefinition(definition => definition.SelectRelatedData = selectRelatedData);

    public void SetFieldDescriptions(System.Collections.Generic.List<FieldDescription> updatedDescriptions) =>
      UpdateDefinition(definition => definition.FieldDescriptions = updatedDescriptions?.ConvertAll(description => description.CIMFieldDescription).ToArray());

    /// <summary>Searches the table for the rows that meet both the filter and its definition query; a view's time, range and floor are refused.</summary>
    public RowCursor Search(QueryFilter queryFilter = null, TimeRange time = null, RangeExtent range = null, CIMFloorFilterSettings floor = null) =>
      SearchEx(queryFilter, time, range, floor);

    /// <summary>As <see cref="Search"/>, with the cursor recycling its row or not.</summary>
    public RowCursor SearchEx(QueryFilter queryFilter = null, TimeRange time = null, RangeExtent range = null, CIMFloorFilterSettings floor = null, bool useRecyclingCursor = true)
    {
      RefuseViewLimits(time, range, floor);
      return SearchWithinDefinitionQuery(queryFilter, _definitionQuery, useRecyclingCursor);
    }

    /// <summary>Combines the rows found with the table's selection in its map.</summary>
    public Selection Select(QueryFilter queryFilter = null, SelectionCombinationMethod method = SelectionCombinationMethod.New, TimeRange time = null, RangeExtent range = null, CIMFloorFilterSettings floor = null) =>
      SelectRows(SearchEx(queryFilter, time, range, floor, false), method);

    /// <summary>The display field's value of each row, in the order of the IDs.</summary>
    public System.Collections.Generic.List<string> GetDisplayExpressions(System.Collections.Generic.IEnumerable<long> oids) => GetDisplayValues(oids, DisplayField);

    private void UpdateDefinition(System.Action<CIMStandaloneTable> change)
    {
      CIMStandaloneTable definition = GetDefinition();
      if (definition == null)
        return;
      change(definition);
      SetDefinition(definition);
    }
  }
}
