using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// One entity type of a multiple type lookup in the load table: the property rules that pick
  /// this type (<see cref="Properties"/>, edited in the type lookup dialog). The dialog keeps only
  /// lookups that have properties and accepts none while a lookup or one of its rules has an error.
  /// </summary>
  public class TypeLookupInfoModel : PropertyChangedBase
  {
    private string _typeName;
    private bool _hasError;
    private readonly ObservableCollection<PropertyInfoModel> _properties = new ObservableCollection<PropertyInfoModel>();

    public TypeLookupInfoModel() { }

    public string TypeName
    {
      get => _typeName;
      set => SetProperty(ref _typeName, value);
    }

    /// <summary>Set on a lookup whose type is no longer configured (it can then be deleted).</summary>
    public bool HasError
    {
      get => _hasError;
      set => SetProperty(ref _hasError, value);
    }

    /// <summary>The rules; the collection instance never changes.</summary>
    public ObservableCollection<PropertyInfoModel> Properties => _properties;

    /// <summary>True when at least one rule (not the placeholder row) is set.</summary>
    public bool HasProperties => _properties.Any(p => !p.IsPlaceholder);

    public bool HasPropertyErrors => _properties.Any(p => !p.IsPlaceholder && p.HasError);

    /// <summary>Called after the rules were added, removed or edited.</summary>
    public void Refresh()
    {
      NotifyPropertyChanged(nameof(HasProperties));
      NotifyPropertyChanged(nameof(HasPropertyErrors));
    }
  }
}
