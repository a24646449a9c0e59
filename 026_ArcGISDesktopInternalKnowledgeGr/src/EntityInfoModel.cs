using System.Collections.ObjectModel;
using System.Collections.Specialized;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// An entity of the load table: its name in the list, its type (named by a value, a column, an expression
  /// or a multiple type lookup), its properties and system properties (whose parent it becomes), and its
  /// spatial settings. The trailing placeholder row stands for no entity.
  /// </summary>
  public class EntityInfoModel : PropertyChangedBase, ISupportNameInfo
  {
    private readonly string _investigationCimPath;
    private readonly ObservableCollection<string> _reservedSystemPropertyNames;
    private string _name;
    private bool _isPlaceholder;
    private bool _isNewEntityType;
    private bool _hasError;
    private bool _showSystemProperties;
    private SpatialInfoModel _spatial;
    private ImportColumnInfoModel _defaultPropertySource;

    /// <summary>The placeholder row.</summary>
    public EntityInfoModel() : this(null, null)
    {
      _isPlaceholder = true;
    }

    public EntityInfoModel(string investigationCimPath, ObservableCollection<string> reservedSystemPropertyNames)
    {
      _investigationCimPath = investigationCimPath;
      _reservedSystemPropertyNames = reservedSystemPropertyNames ?? new ObservableCollection<string>();
      Type.PropertyChanged += (s, e) => Refresh();
      Properties.CollectionChanged += OwnProperties;
      SystemProperties.CollectionChanged += OwnProperties;
    }

    public string InvestigationCimPath => _investigationCimPath;
    public ObservableCollection<string> ReservedSystemPropertyNames => _reservedSystemPropertyNames;

    public ItemTypeInfoModel Type { get; } = new ItemTypeInfoModel();

    public ObservableCollection<PropertyInfoModel> Properties { get; } = new ObservableCollection<PropertyInfoModel>();

    public ObservableCollection<PropertyInfoModel> SystemProperties { get; } = new ObservableCollection<PropertyInfoModel>();

    public string Name
    {
      get => _name;
      set
      {
        _name = value;
        NotifyPropertyChanged(nameof(Name));
        NotifyPropertyChanged(nameof(NameFormatted));
        NotifyPropertyChanged(nameof(DetailedNameFormatted));
      }
    }

    /// <summary>A type the graph does not have yet is marked with a leading "*".</summary>
    public string NameFormatted => _isNewEntityType && !string.IsNullOrEmpty(_name) ? "*" + _name : _name;

    public string DetailedNameFormatted => string.IsNullOrEmpty(Type.Name) || Type.Name == _name ? NameFormatted : $"{NameFormatted} ({Type.Name})";

    /// <summary>The type name the mapping is made under: the lookup's default type for a multiple type lookup.</summary>
    public string FullName => Type.NameIsTypeLookup && !string.IsNullOrEmpty(Type.MultipleTypeLookup?.DefaultTypeName) ? Type.MultipleTypeLookup.DefaultTypeName : Type.Name;

    public bool IsPlaceholder
    {
      get => _isPlaceholder;
      set { SetProperty(ref _isPlaceholder, value); Refresh(); }
    }

    public bool IsNewEntityType
    {
      get => _isNewEntityType;
      set
      {
        SetProperty(ref _isNewEntityType, value);
        NotifyPropertyChanged(nameof(NameFormatted));
      }
    }

    public bool HasError
    {
      get => _hasError;
      private set => SetProperty(ref _hasError, value);
    }

    public bool ShowSystemProperties
    {
      get => _showSystemProperties;
      set => SetProperty(ref _showSystemProperties, value);
    }

    public SpatialInfoModel Spatial
    {
      get => _spatial;
      set => SetProperty(ref _spatial, value);
    }

    /// <summary>The column the entity was made from, whose values identify it.</summary>
    public ImportColumnInfoModel DefaultPropertySource
    {
      get => _defaultPropertySource;
      set => SetProperty(ref _defaultPropertySource, value);
    }

    /// <summary>
    /// Checks the entity again: a real entity needs a type name, an expression that parses and a valid type lookup.
    /// </summary>
    public void Refresh()
    {
      HasError = !_isPlaceholder && (string.IsNullOrEmpty(Type.Name) && !Type.NameIsTypeLookup
        || Type.NameIsExpression && Type.HasExpressionError
        || Type.NameIsTypeLookup && (Type.MultipleTypeLookup == null || Type.HasTypeLookupError));
      NotifyPropertyChanged(nameof(NameFormatted));
      NotifyPropertyChanged(nameof(DetailedNameFormatted));
    }

    private void OwnProperties(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (e.NewItems == null)
        return;
      foreach (PropertyInfoModel property in e.NewItems)
        property.Parent = this;
    }

    public override string ToString() => NameFormatted ?? string.Empty;
  }
}
