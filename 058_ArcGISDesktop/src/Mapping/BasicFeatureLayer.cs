using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>
  /// A layer that draws features of a feature class: whether its features can be edited and
  /// selected, and their geometry type, as the engine reports them.
  /// </summary>
  public abstract partial class BasicFeatureLayer : Layer, IDisplayTable
  {
    private bool _isEditable = true;
    private bool _isSelectable = true;
    private mitaDorType _shapeType = mitaDorType.mitaDorNull;
    private string _definitionQuery = string.Empty;

    internal BasicFeatureLayer() { }

    /// <summary>Whether the layer's features can be edited.</summary>
    public bool IsEditable
    {
      get => _isEditable;
      internal set => SetProperty(ref _isEditable, value, nameof(IsEditable));
    }

    /// <summary>Whether the attributes of the layer's features can be edited now: the layer is editable and its data source is open.</summary>
    public bool CanEditData() => IsEditable && ConnectionStatus == ConnectionStatus.Connected;

    /// <summary>Whether the layer's features can be selected.</summary>
    public bool IsSelectable
    {
      get => _isSelectable;
      internal set => SetProperty(ref _isSelectable, value, nameof(IsSelectable));
    }

    /// <summary>The geometry type of the layer's features.</summary>
    public mitaDorType ShapeType => _shapeType;

    /// <summary>The table the layer draws, as the engine opened it (with the layer's joins).</summary>
    public Table GetTable() => GetTableFromEngine();

    /// <summary>The layer's features that are selected in its map.</summary>
    public Selection GetSelection() => GetSelectionFromEngine();

    /// <summary>The number of the layer's features that are selected in its map.</summary>
    public int SelectionCount => (int)(GetSelection()?.GetCount() ?? 0);

    /// <summary>How the layer shows each of its fields.</summary>
    public System.Collections.Generic.List<FieldDescription> GetFieldDescriptions() => GetFieldDescriptionsFromEngine(false);

    /// <summary>Clears the selection of the layer's features.</summary>
    public void ClearSelection() => ClearSelectionInEngine();

    /// <summary>The where clause that limits the features the layer draws and searches.</summary>
    public string DefinitionQuery => _definitionQuery;

    /// <summary>
    /// Searches the layer's table for the rows that meet both the filter and the layer's
    /// definition query.
    /// </summary>
    public RowCursor Search(QueryFilter queryFilter = null, bool useRecyclingCursor = true)
    {
      Table table = GetTable();
      if (table == null)
        return null;
      if (string.IsNullOrEmpty(_definitionQuery))
        return table.Search(queryFilter, useRecyclingCursor);
      queryFilter ??= new QueryFilter();
      string whereClause = queryFilter.WhereClause;
      queryFilter.WhereClause = string.IsNullOrWhiteSpace(whereClause) ? _definitionQuery : $"({_definitionQuery}) AND ({whereClause})";
      try
      {
        return table.Search(queryFilter, useRecyclingCursor);
      }
      finally
      {
        queryFilter.WhereClause = whereClause;
      }
    }

    protected internal override void Initialize(ILayerPropertySet properties, ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)
    {
      base.Initialize(properties, managedProperties, creating, fireAny);
      TrySetProperty(properties, LayerProperty.Editability, ref _isEditable, !creating, () => IsEditable);
      TrySetProperty(properties, LayerProperty.Selectability, ref _isSelectable, !creating, () => IsSelectable);
      TrySetProperty(properties, LayerProperty.ShapeType, ref _shapeType, false);
      TrySetProperty(properties, LayerProperty.DefinitionQuery, ref _definitionQuery, !creating, () => DefinitionQuery);
    }

    protected internal override bool CanSetProperty(LayerProperty prop)
    {
      switch (prop)
      {
        case LayerProperty.Editability:
        case LayerProperty.Selectability:
          return true;
      }
      return base.CanSetProperty(prop);
    }

    protected internal override void SyncProperty(LayerProperty prop, object value)
    {
      switch (prop)
      {
        case LayerProperty.Editability:
          if (value != null) IsEditable = System.Convert.ToBoolean(value);
          break;
        case LayerProperty.Selectability:
          if (value != null) IsSelectable = System.Convert.ToBoolean(value);
          break;
        case LayerProperty.ShapeType:
          if (value != null) _shapeType = (mitaDorType)System.Convert.ToInt32(value);
          break;
        case LayerProperty.DefinitionQuery:
          _definitionQuery = value as string ?? string.Empty;
          NotifyPropertyChanged(nameof(DefinitionQuery));
          break;
        default:
          base.SyncProperty(prop, value);
          break;
      }
    }

    protected internal override object GetProperty(LayerProperty prop)
    {
      switch (prop)
      {
        case LayerProperty.Editability:
          return _isEditable;
        case LayerProperty.Selectability:
          return _isSelectable;
        case LayerProperty.ShapeType:
          return _shapeType;
        case LayerProperty.DefinitionQuery:
          return _definitionQuery;
      }
      return base.GetProperty(prop);
    }

    /// <summary>The field whose value names a feature, from the layer's definition.</summary>
    public string DisplayField => FeatureTableDefinition()?.DisplayField;

    /// <summary>The expression that names a feature, from the layer's definition.</summary>
    public CIMExpressionInfo DisplayExpressionInfo => FeatureTableDefinition()?.DisplayExpressionInfo;

    /// <summary>Whether selecting features also selects their related rows, from the layer's definition.</summary>
    public bool IsSelectRelatedData => FeatureTableDefinition()?.SelectRelatedData ?? false;

    public void SetDisplayField(string displayField) => UpdateFeatureTableDefinition(table => table.DisplayField = displayField);

    public void SetDisplayExpressionInfo(CIMExpressionInfo displayExpressionInfo) => UpdateFeatureTableDefinition(table => table.DisplayExpressionInfo = displayExpressionInfo);

    public void SetSelectRelatedData(bool selectRelatedData) => UpdateFeatureTableDefinition(table => table.SelectRelatedData = selectRelatedData);

    public void SetFieldDescriptions(System.Collections.Generic.List<FieldDescription> updatedDescriptions) =>
      UpdateFeatureTableDefinition(table => table.FieldDescriptions = updatedDescriptions?.ConvertAll(description => description.CIMFieldDescription).ToArray());

    /// <summary>Makes the layer's features editable or not in the engine, which then reports the change.</summary>
    public void SetEditable(bool isEditable) => SetProperty(LayerProperty.Editability, isEditable);

    /// <summary>Makes the layer's features selectable or not in the engine, which then reports the change.</summary>
    public void SetSelectable(bool isSelectable) => SetProperty(LayerProperty.Selectability, isSelectable);

    /// <summary>Searches as <see cref="Search(QueryFilter, bool)"/>; a view's time, range and floor are refused.</summary>
    public RowCursor SearchEx(QueryFilter queryFilter = null, TimeRange time = null, RangeExtent range = null, CIMFloorFilterSettings floor = null, bool useRecyclingCursor = true)
    {
      RefuseViewLimits(time, range, floor);
      return Search(queryFilter, useRecyclingCursor);
    }

    RowCursor IDisplayTable.Search(QueryFilter queryFilter, TimeRange time, RangeExtent range, CIMFloorFilterSettings floor) => SearchEx(queryFilter, time, range, floor);

    /// <summary>Combines the features found with the layer's selection in its map.</summary>
    public Selection Select(QueryFilter queryFilter = null, SelectionCombinationMethod method = SelectionCombinationMethod.New, TimeRange time = null, RangeExtent range = null, CIMFloorFilterSettings floor = null) =>
      SelectRows(SearchEx(queryFilter, time, range, floor, false), method);

    /// <summary>Makes the selection's features the layer's selection in its map; the other layers' selections stay.</summary>
    public void SetSelection(Selection selection) => SetSelectedIDsInEngine(selection == null ? null : System.Linq.Enumerable.ToArray(selection.GetObjectIDs()));

    /// <summary>The display field's value of each feature, in the order of the IDs.</summary>
    public System.Collections.Generic.List<string> GetDisplayExpressions(System.Collections.Generic.IEnumerable<long> oids) => GetDisplayValues(oids, DisplayField);

    private CIMFeatureTable FeatureTableDefinition() => (GetDefinition() as CIMBasicFeatureLayer)?.FeatureTable;

    private void UpdateFeatureTableDefinition(System.Action<CIMFeatureTable> change)
    {
      if (GetDefinition() is not CIMBasicFeatureLayer definition || definition.FeatureTable == null)
        return;
      change(definition.FeatureTable);
      SetDefinition(definition);
    }
  }

  /// <summary>A layer that draws the features of one feature class.</summary>
  public partial class FeatureLayer : BasicFeatureLayer
  {
    private bool _featureClassHasM;

    internal FeatureLayer() { }

    /// <summary>Whether the layer's feature class stores M values.</summary>
    internal bool FeatureClassHasM => _featureClassHasM;

    protected internal override void Initialize(ILayerPropertySet properties, ManagedLayerProperties managedProperties, bool creating = true, bool fireAny = false)
    {
      base.Initialize(properties, managedProperties, creating, fireAny);
      TrySetProperty(properties, LayerProperty.FeatureClassHasM, ref _featureClassHasM, false);
    }

    protected internal override void SyncProperty(LayerProperty prop, object value)
    {
      if (prop == LayerProperty.FeatureClassHasM)
      {
        if (value != null) _featureClassHasM = System.Convert.ToBoolean(value);
        return;
      }
      base.SyncProperty(prop, value);
    }

    protected internal override object GetProperty(LayerProperty prop)
    {
      return prop == LayerProperty.FeatureClassHasM ? _featureClassHasM : base.GetProperty(prop);
    }

    /// <summary>Whether the features can be drawn in an order set by a field.</summary>
    public virtual bool GetIsFeatureDrawOrderSupported() => true;

    /// <summary>The feature class the layer draws; null when its table is not a feature class.</summary>
    public FeatureClass GetFeatureClass()
    {
      Table table = GetTable();
      if (table is FeatureClass featureClass)
        return featureClass;
      table?.Dispose();
      return null;
    }

    /// <summary>How the layer aggregates its features, read from its definition's feature reduction.</summary>
    public FeatureLayerAggregationType AggregationType
    {
      get
      {
        switch ((GetDefinition() as CIMGeoFeatureLayerBase)?.FeatureReduction)
        {
          case CIMClusteringFeatureReduction:
            return FeatureLayerAggregationType.Clustering;
          case CIMBinningFeatureReduction binning:
            return binning.ClientSideBinning ? FeatureLayerAggregationType.ClientSideBinning : FeatureLayerAggregationType.Binning;
          default:
            return FeatureLayerAggregationType.None;
        }
      }
    }

    /// <summary>The renderer of the layer's definition.</summary>
    public CIMRenderer GetRenderer() => (GetDefinition() as CIMFeatureLayer)?.Renderer;

    /// <summary>Draws the layer with the renderer (set in the layer's definition).</summary>
    public void SetRenderer(CIMRenderer renderer)
    {
      if (GetDefinition() is not CIMFeatureLayer definition)
        return;
      definition.Renderer = renderer;
      SetDefinition(definition);
    }
  }
}
