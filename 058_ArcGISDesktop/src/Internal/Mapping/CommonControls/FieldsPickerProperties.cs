using System.Collections.Generic;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
  /// <summary>
  /// What a fields picker offers and what was picked: the layer or table (or data connection) the
  /// fields come from, which of them are shown (types, hidden and raster attribute table fields,
  /// names to leave out, extra entries such as expressions, the None entry) and how (names or
  /// aliases), and the field the user picked.
  /// </summary>
  public class FieldsPickerProperties : PropertyChangedBase
  {
    private MapMember _layerOrTable;
    private string _selectedFieldName;
    private FieldDescription _selectedFieldDescription;
    private esriFieldType? _selectedFieldType;
    private List<esriFieldType> _fieldTypesToDisplay;
    private List<string> _fieldNamesToIgnore;
    private List<string> _additionalValues;
    private bool _useFieldAliases;
    private bool _showNone;

    public FieldsPickerProperties(MapMember layerOrTable, bool useFieldAliases = false, bool showNone = false, CIMDataConnection dataConnection = null)
    {
      _layerOrTable = layerOrTable;
      _useFieldAliases = useFieldAliases;
      _showNone = showNone;
      DataConnection = dataConnection;
    }

    /// <summary>
    /// A picker of given fields (a knowledge graph type's properties), with no layer or table.
    /// </summary>
    public FieldsPickerProperties(FieldDescription[] fields)
    {
      Fields = fields;
    }

    /// <summary>The fields offered where they are given rather than read from the layer or table.</summary>
    public FieldDescription[] Fields { get; }

    /// <summary>
    /// The entry the picker shows for no field.
    /// </summary>
    public static string NoneString => LocalResources.CommonControls.None;

    public MapMember LayerOrTable
    {
      get => _layerOrTable;
      set => SetProperty(ref _layerOrTable, value);
    }

    /// <summary>
    /// The source of the fields where it is not a map member (a report's data source).
    /// </summary>
    public CIMDataConnection DataConnection { get; }

    /// <summary>
    /// The renderer of the layer whose fields are offered (the layer's own, its clusters', ...).
    /// </summary>
    public RendererTarget TargetToQueryFields { get; set; }

    public string SelectedFieldName
    {
      get => _selectedFieldName;
      set => SetProperty(ref _selectedFieldName, value);
    }

    /// <summary>
    /// The picked field, as the picker found it among the source's fields.
    /// </summary>
    public FieldDescription SelectedFieldDescription
    {
      get => _selectedFieldDescription;
      set => SetProperty(ref _selectedFieldDescription, value);
    }

    public esriFieldType? SelectedFieldType
    {
      get => _selectedFieldType;
      set => SetProperty(ref _selectedFieldType, value);
    }

    /// <summary>
    /// The field types offered; null offers every type.
    /// </summary>
    public List<esriFieldType> FieldTypesToDisplay
    {
      get => _fieldTypesToDisplay;
      set => SetProperty(ref _fieldTypesToDisplay, value);
    }

    public List<string> FieldNamesToIgnore
    {
      get => _fieldNamesToIgnore;
      set => SetProperty(ref _fieldNamesToIgnore, value);
    }

    /// <summary>
    /// Entries offered besides the fields (expressions, for example); before the fields unless
    /// <see cref="AddAdditionalValuesToEnd"/> is set.
    /// </summary>
    public List<string> AdditionalValues
    {
      get => _additionalValues;
      set => SetProperty(ref _additionalValues, value);
    }

    public bool AddAdditionalValuesToEnd { get; set; }

    public bool UseFieldAliases
    {
      get => _useFieldAliases;
      set => SetProperty(ref _useFieldAliases, value);
    }

    /// <summary>
    /// The picker offers <see cref="NoneString"/> for no field.
    /// </summary>
    public bool ShowNone
    {
      get => _showNone;
      set => SetProperty(ref _showNone, value);
    }

    public bool ShowHiddenFields { get; set; }

    public bool ShowRasterAttributeTableFields { get; set; }

    /// <summary>A cluster renderer's picker offers its aggregate fields by the type of their statistic's result.</summary>
    public bool UseAggregateFieldTypesForDisplay { get; set; }

    /// <summary>The statistics of the aggregate fields offered; null offers every statistic.</summary>
    public List<esriDataStatType> StatisticTypesToDisplay { get; set; }

    public string AutomationTooltip { get; set; }
  }
}
