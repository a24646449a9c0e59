using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Specialized;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A relationship of the load table: its name in the list, its type (named by a value, a column, an
  /// expression or a multiple type lookup), the entities it goes from and to, its properties and system
  /// properties (whose parent it becomes) and its spatial settings. The trailing placeholder row stands for none.
  /// </summary>
  public class RelationshipInfoModel : PropertyChangedBase, ISupportNameInfo
  {
    private readonly string _investigationCimPath;
    private readonly ObservableCollection<string> _reservedSystemPropertyNames;
    private string _name;
    private bool _isPlaceholder;
    private bool _hasDuplicate;
    private EntityInfoModel _sourceEntity;
    private EntityInfoModel _targetEntity;
    private bool _hasError;
    private bool _showSystemProperties;
    private SpatialInfoModel _spatial;

    /// <summary>The placeholder row.</summary>
    public RelationshipInfoModel() : this(null, null)
    {
      _isPlaceholder = true;
    }

    public RelationshipInfoModel(string investigationCimPath, ObservableCollection<string> reservedSystemPropertyNames)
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

    public string NameFormatted => _name;

    public string DetailedNameFormatted => string.IsNullOrEmpty(Type.Name) || Type.Name == _name ? NameFormatted : $"{NameFormatted} ({Type.Name})";

    /// <summary>The type name the mapping is made under: the lookup's default type for a multiple type lookup.</summary>
    public string FullName => Type.NameIsTypeLookup && !string.IsNullOrEmpty(Type.MultipleTypeLookup?.DefaultTypeName) ? Type.MultipleTypeLookup.DefaultTypeName : Type.Name;

    public bool IsPlaceholder
    {
      get => _isPlaceholder;
      set { SetProperty(ref _isPlaceholder, value); Refresh(); }
    }

    public EntityInfoModel SourceEntity
    {
      get => _sourceEntity;
      set { SetProperty(ref _sourceEntity, value); Refresh(); }
    }

    public EntityInfoModel TargetEntity
    {
      get => _targetEntity;
      set { SetProperty(ref _targetEntity, value); Refresh(); }
    }

    /// <summary>Another relationship has the same type between the same entities (the view model checks).</summary>
    private readonly List<PropertyInfoModel> _entitySourceProperties = new List<PropertyInfoModel>();
    private readonly List<PropertyInfoModel> _entityDestinationProperties = new List<PropertyInfoModel>();

    /// <summary>The properties made from columns for the relationship's source end (a copy: cleaning one up changes the list).</summary>
    public List<PropertyInfoModel> EntitySourceProperties => _entitySourceProperties.ToList();

    /// <summary>The properties made from columns for the relationship's target end (a copy).</summary>
    public List<PropertyInfoModel> EntityDestinationProperties => _entityDestinationProperties.ToList();

    internal void AddEndProperty(PropertyInfoModel property, bool isTarget) =>
      (isTarget ? _entityDestinationProperties : _entitySourceProperties).Add(property);

    internal void RemoveEndProperty(PropertyInfoModel property)
    {
      _entitySourceProperties.Remove(property);
      _entityDestinationProperties.Remove(property);
    }

    public bool HasDuplicate
    {
      get => _hasDuplicate;
      set => SetProperty(ref _hasDuplicate, value);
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

    /// <summary>
    /// Checks the relationship again: a real one needs both entities, a type name, an expression that parses
    /// and a valid type lookup.
    /// </summary>
    public void Refresh()
    {
      HasError = !_isPlaceholder && (_sourceEntity == null || _targetEntity == null
        || string.IsNullOrEmpty(Type.Name) && !Type.NameIsTypeLookup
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
