using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
  /// <summary>
  /// Where a row of the binning summary statistics grid comes from: the trailing row for adding a
  /// statistic, a default statistic of the feature table, or a statistic the user added.
  /// </summary>
  internal enum AggregateFieldItemType
  {
    Empty,
    FromFeatureTable,
    UserAdded
  }

  /// <summary>
  /// One row of the binning summary statistics grid: a source field, a statistic type and the
  /// name and alias of the result field. Changes are reported to the owning page.
  /// </summary>
  internal class AggregateFieldItemViewModel : PropertyChangedBase
  {
    private AggregateFieldItemType _fieldItemType = AggregateFieldItemType.Empty;
    private BulkObservableCollection<CIMAggregateField> _allSupportedFields = new BulkObservableCollection<CIMAggregateField>();
    private CIMAggregateField _selectedCIMAggregateField;
    private EsriDataStatTypeViewWrapper _selectedStatType;
    private string _selectedResultFieldName = string.Empty;
    private string _selectedResultFieldAlias = string.Empty;
    private string _validationMessage = string.Empty;
    private bool _isSelected;
    private BinningLayerSummaryStatsViewModel _page;

    /// <summary>
    /// The statistics a bin computes over a numeric field (the mode is left out: it is a
    /// statistic of categories).
    /// </summary>
    private readonly ObservableCollection<EsriDataStatTypeViewWrapper> _allSupportedStatTypes = new ObservableCollection<EsriDataStatTypeViewWrapper>()
    {
      new EsriDataStatTypeViewWrapper(esriDataStatType.esriDataStatSum, FeatureLayerAggregationType.Binning),
      new EsriDataStatTypeViewWrapper(esriDataStatType.esriDataStatMean, FeatureLayerAggregationType.Binning),
      new EsriDataStatTypeViewWrapper(esriDataStatType.esriDataStatMin, FeatureLayerAggregationType.Binning),
      new EsriDataStatTypeViewWrapper(esriDataStatType.esriDataStatMax, FeatureLayerAggregationType.Binning),
      new EsriDataStatTypeViewWrapper(esriDataStatType.esriDataStatCount, FeatureLayerAggregationType.Binning),
      new EsriDataStatTypeViewWrapper(esriDataStatType.esriDataStatStddev, FeatureLayerAggregationType.Binning),
      new EsriDataStatTypeViewWrapper(esriDataStatType.esriDataStatVariance, FeatureLayerAggregationType.Binning)
    };

    /// <summary>
    /// A row that InitializeAsync fills from a field of the layer definition.
    /// </summary>
    public AggregateFieldItemViewModel()
    {
    }

    /// <summary>
    /// The empty row: it offers the available fields and becomes a user-added row once a field is
    /// picked.
    /// </summary>
    public AggregateFieldItemViewModel(BulkObservableCollection<CIMAggregateField> availableFields, BinningLayerSummaryStatsViewModel page)
    {
      _page = page;
      _allSupportedFields = availableFields ?? new BulkObservableCollection<CIMAggregateField>();
    }

    internal Task InitializeAsync(CIMAggregateField field, BulkObservableCollection<CIMAggregateField> fields, AggregateFieldItemType fieldItemType, BinningLayerSummaryStatsViewModel page)
    {
      _page = page;
      _fieldItemType = fieldItemType;
      _allSupportedFields = fields ?? new BulkObservableCollection<CIMAggregateField>();
      // The row's source field is the entry of its choices with the same source name; the field
      // itself when the choices do not hold it.
      _selectedCIMAggregateField = _allSupportedFields.FirstOrDefault(val => val == field)
        ?? _allSupportedFields.FirstOrDefault(val => val.AggregatedFieldName == field.AggregatedFieldName) ?? field;
      _selectedStatType = _allSupportedStatTypes.FirstOrDefault(val => val.DataStatTypeInternal == field.StatisticType);
      _selectedResultFieldName = field.FieldName ?? string.Empty;
      _selectedResultFieldAlias = field.Alias ?? string.Empty;
      return Task.CompletedTask;
    }

    public AggregateFieldItemType FieldItemType
    {
      get { return _fieldItemType; }
      private set { SetProperty(ref _fieldItemType, value, () => FieldItemType); }
    }

    /// <summary>
    /// Default statistics keep their source field, statistic and name; only the alias is edited.
    /// </summary>
    public bool IsReadOnly => FieldItemType == AggregateFieldItemType.FromFeatureTable;

    public BulkObservableCollection<CIMAggregateField> AllSupportedFields
    {
      get { return _allSupportedFields; }
    }

    public ObservableCollection<EsriDataStatTypeViewWrapper> AllSupportedStatTypes
    {
      get { return _allSupportedStatTypes; }
    }

    internal void UpdateAllSupportedFields(BulkObservableCollection<CIMAggregateField> availableFields)
    {
      _allSupportedFields = availableFields ?? new BulkObservableCollection<CIMAggregateField>();
      NotifyPropertyChanged(() => AllSupportedFields);
    }

    public CIMAggregateField SelectedCIMAggregateField
    {
      get { return _selectedCIMAggregateField; }
      set
      {
        if (IsReadOnly || !SetProperty(ref _selectedCIMAggregateField, value, () => SelectedCIMAggregateField) || value == null)
          return;

        bool wasEmpty = FieldItemType == AggregateFieldItemType.Empty;
        if (wasEmpty)
        {
          // The empty row becomes a statistic of its own; it takes the first statistic type not
          // yet used on that field.
          FieldItemType = AggregateFieldItemType.UserAdded;
          NotifyPropertyChanged(() => IsReadOnly);
          var usedStatTypes = _page?.BinningFields.Where(val => val != this && val.FieldItemType != AggregateFieldItemType.Empty
                                                         && val.SelectedCIMAggregateField?.AggregatedFieldName == value.AggregatedFieldName)
                                                  .Select(val => val.SelectedStatType?.DataStatTypeInternal).ToList();
          _selectedStatType = _allSupportedStatTypes.FirstOrDefault(val => usedStatTypes == null || !usedStatTypes.Contains(val.DataStatTypeInternal))
                              ?? _allSupportedStatTypes.First();
          NotifyPropertyChanged(() => SelectedStatType);
        }

        UpdateResultField();
        if (wasEmpty)
          _page?.AddEmptyAggregateFieldItem(true);
        ItemChanged();
      }
    }

    public EsriDataStatTypeViewWrapper SelectedStatType
    {
      get { return _selectedStatType; }
      set
      {
        if (IsReadOnly || !SetProperty(ref _selectedStatType, value, () => SelectedStatType))
          return;
        if (FieldItemType == AggregateFieldItemType.Empty)
          return;
        UpdateResultField();
        ItemChanged();
      }
    }

    public string SelectedResultFieldName
    {
      get { return _selectedResultFieldName; }
      set
      {
        if (IsReadOnly || !SetProperty(ref _selectedResultFieldName, value, () => SelectedResultFieldName))
          return;
        ItemChanged();
      }
    }

    public string SelectedResultFieldAlias
    {
      get { return _selectedResultFieldAlias; }
      set
      {
        if (!SetProperty(ref _selectedResultFieldAlias, value, () => SelectedResultFieldAlias))
          return;
        ItemChanged();
      }
    }

    public bool IsSelected
    {
      get { return _isSelected; }
      set { SetProperty(ref _isSelected, value, () => IsSelected); }
    }

    /// <summary>
    /// The reason the row is invalid; empty when it is valid.
    /// </summary>
    public string ValidationMessage
    {
      get { return _validationMessage; }
      private set { SetProperty(ref _validationMessage, value, () => ValidationMessage); }
    }

    /// <summary>
    /// A row other than the empty one is invalid without a result field name, or when another row
    /// gives the same result field name or computes the same statistic of the same field.
    /// </summary>
    public bool HasValidationError
    {
      get
      {
        ValidationMessage = Validate();
        return !string.IsNullOrEmpty(ValidationMessage);
      }
    }

    private string Validate()
    {
      if (FieldItemType == AggregateFieldItemType.Empty)
        return string.Empty;
      if (string.IsNullOrWhiteSpace(SelectedResultFieldName))
        return LayerPropertyManagerRes.SummaryStatsGridWarning;
      if (_page == null)
        return string.Empty;

      var others = _page.BinningFields.Where(val => val != this && val.FieldItemType != AggregateFieldItemType.Empty);
      bool duplicate = others.Any(val => string.Equals(val.SelectedResultFieldName, SelectedResultFieldName, System.StringComparison.OrdinalIgnoreCase)
                                         || (val.SelectedCIMAggregateField?.AggregatedFieldName == SelectedCIMAggregateField?.AggregatedFieldName
                                             && val.SelectedStatType?.DataStatTypeInternal == SelectedStatType?.DataStatTypeInternal));
      return duplicate ? LayerPropertyManagerRes.SummaryStatsDuplicateWarning : string.Empty;
    }

    /// <summary>
    /// A user row's result field is named after its statistic and source field, e.g. Sum_POP, and
    /// its alias is the name.
    /// </summary>
    private void UpdateResultField()
    {
      if (SelectedCIMAggregateField == null || SelectedStatType == null)
        return;
      var statName = SelectedStatType.DataStatTypeInternal.ToString().Replace("esriDataStat", string.Empty);
      _selectedResultFieldName = statName + "_" + SelectedCIMAggregateField.AggregatedFieldName;
      _selectedResultFieldAlias = _selectedResultFieldName;
      NotifyPropertyChanged(() => SelectedResultFieldName);
      NotifyPropertyChanged(() => SelectedResultFieldAlias);
    }

    private void ItemChanged()
    {
      if (_page == null)
        return;
      _page.RefreshEmptyAggregateFieldItem();
      _page.CheckForInvalidEntries();
      _page.SetModified();
    }
  }
}
