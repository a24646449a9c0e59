/*
 * Holds view-model state for knowledge-graph type filters and type lookups. Both classes derive
 * from PropertyChangedBase, and their setters call NotifyPropertyChanged so that bound UI
 * refreshes. TypeFilterInfoModel stores one type's selection, item type, name and new-type flag,
 * and it works out its icon from the item type each time the icon is read.
 * MultipleTypeLookupInfoModel pairs a default type name with one observable collection of lookups.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using ItemType = ArcGIS.Core.CIM.KGPathFilterItemType;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class TypeFilterInfoModel : PropertyChangedBase
  {
    private bool _isSelected = false;
    private ItemType _itemType;
    private string _name = string.Empty;
    private List<string> _propertyNames = new List<string>();
    private bool _isNewType = false;

    public TypeFilterInfoModel() { }

    public bool IsSelected
    {
      get => _isSelected;
      set
      {
        _isSelected = value;
        NotifyPropertyChanged(nameof(IsSelected));
      }
    }
    public ItemType ItemType
    {
      get => _itemType;
      set
      {
        _itemType = value;
        NotifyPropertyChanged(nameof(ItemType));
      }
    }
    public string Name
    {
      get => _name;
      set
      {
        _name = value;
        NotifyPropertyChanged(nameof(Name));
      }
    }
    public bool IsNewType
    {
      get => _isNewType;
      set
      {
        _isNewType = value;
        NotifyPropertyChanged(nameof(IsNewType));
      }
    }
    /// <summary>
    /// No change notification is raised for DisplayIcon when ItemType changes, so a binding shows
    /// the new icon only when it reads the property again. Any item type other than Entity gets the
    /// relationship icon.
    /// </summary>
    public ImageSource DisplayIcon
    {
      get
      {
        return _itemType == ItemType.Entity ?
          Utilities.GetImage("Entity16") : Utilities.GetImage("Relationship16");
      }
    }
    /// <summary>
    /// Assigning this property swaps the list reference without raising a notification.
    /// </summary>
    public List<string> PropertyNames
    {
      get
      {
        return _propertyNames;
      }
      set
      {
        _propertyNames = value;
      }
    }
  }

  public class MultipleTypeLookupInfoModel : PropertyChangedBase
  {
    public MultipleTypeLookupInfoModel() { }

    private string _defaultTypeName;
    private ObservableCollection<TypeLookupInfoModel> _typeLookups = new ObservableCollection<TypeLookupInfoModel>();

    public string DefaultTypeName
    {
      get => _defaultTypeName;
      set
      {
        _defaultTypeName = value;
        NotifyPropertyChanged(nameof(DefaultTypeName));
      }
    }

    /// <summary>
    /// TypeLookups has no setter, so callers add to or clear this one collection, and its own
    /// collection-changed events update bindings.
    /// </summary>
    public ObservableCollection<TypeLookupInfoModel> TypeLookups => _typeLookups;
  }
}
