using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
  /// <summary>
  /// A row that maps one field of a network source to a property; a pair of rows (First, Second)
  /// maps the from and to ends of an edge source.
  /// </summary>
  public abstract class FieldMappingNetworkSourceViewModelBase : DataSourceViewModelBase
  {
    private DataSourceFieldViewModel _dataSourceField;
    private bool _hasAtLeastMinimumCandidateDataSourceFieldItems;

    /// <summary>
    /// The unmapped entry and one field.
    /// </summary>
    internal const int MinimumCandidateDataSourceFieldItems = 2;

    protected FieldMappingNetworkSourceViewModelBase(DataSchemaSourceInfoPackage dataSchemaSourceInfoPackage, bool isEditable,
                                                     int fieldIndex = -1, PropertyPairedType propertyPairedType = PropertyPairedType.Distinct)
      : base(dataSchemaSourceInfoPackage)
    {
      IsEditable = isEditable;
      PropertyPairedType = propertyPairedType;
      DataSourceFields = new ObservableCollection<DataSourceFieldViewModel>(DataSourceFieldViewModel.QueryDataSourceFields(SchemaSourceItemStruct));
      // A field index outside the schema maps to no field.
      _dataSourceField = (fieldIndex >= 0 && fieldIndex + 1 < DataSourceFields.Count) ? DataSourceFields[fieldIndex + 1] : DataSourceFieldViewModel.UnmappedDataSourceField;
    }

    public bool IsEditable { get; }

    public bool IsInitialized { get; protected set; }

    public PropertyPairedType PropertyPairedType { get; }

    public bool IsSecondMappingOfPair => PropertyPairedType == PropertyPairedType.Second;

    public virtual string Name => NetworkSourceName;

    public ObservableCollection<DataSourceFieldViewModel> DataSourceFields { get; }

    public ICollectionView DataSourceFieldItemsView { get; protected set; }

    public bool HasAtLeastMinimumCandidateDataSourceFieldItems
    {
      get => _hasAtLeastMinimumCandidateDataSourceFieldItems;
      protected set => SetProperty(ref _hasAtLeastMinimumCandidateDataSourceFieldItems, value, () => HasAtLeastMinimumCandidateDataSourceFieldItems);
    }

    /// <summary>
    /// The mapped field; the unmapped entry when none is.
    /// </summary>
    public DataSourceFieldViewModel DataSourceField
    {
      get => _dataSourceField;
      set => SetProperty(ref _dataSourceField, value ?? DataSourceFieldViewModel.UnmappedDataSourceField, () => DataSourceField);
    }

    /// <summary>
    /// Builds the view of the candidate fields.
    /// </summary>
    public abstract void Initialize();

    internal abstract bool SourceFieldItem_Filter(object sourceFieldItem);

    /// <summary>
    /// Sources in the base order; the two rows of a pair, first before second.
    /// </summary>
    public static Comparer<FieldMappingNetworkSourceViewModelBase> DefaultSortComparerT => Comparer<FieldMappingNetworkSourceViewModelBase>.Create(Compare);

    public static int Compare(FieldMappingNetworkSourceViewModelBase x, FieldMappingNetworkSourceViewModelBase y)
    {
      var result = CompareBase(x, y);
      if (result != 0 || x == null || y == null)
        return result;
      return x.IsSecondMappingOfPair.CompareTo(y.IsSecondMappingOfPair);
    }
  }
}
