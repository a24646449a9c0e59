/*
 * Holds one alias table choice for binding: its name, display name, path, alias field and address
 * fields. Every settable property goes through SetProperty so a change raises a property
 * notification, and the two IsShow properties are worked out on each read from the current alias
 * field and address field list.
 */
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  internal class AliasTable : ViewModelBase
  {
    #region Private Members
    private string _name = string.Empty;
    private string _displayName = string.Empty;
    private string _path = string.Empty;
    private LocatorField _aliasField = null;
    /// <summary>
    /// Starts as an empty collection rather than null, so IsShowAddressFields can count it before
    /// any fields are assigned.
    /// </summary>
    private ObservableCollection<LocatorField> _addressFields = new ObservableCollection<LocatorField>();
    #endregion

    #region Constructors
    /// <summary>
    /// Constructor
    /// </summary>
    public AliasTable()
    {
    }
    #endregion

    #region Public properties
    public string Name
    {
      get { return _name; }
      set { base.SetProperty(ref _name, value, () => Name); }
    }

    public string DisplayName
    {
      get { return _displayName; }
      set { base.SetProperty(ref _displayName, value, () => DisplayName); }
    }

    public string Path
    {
      get { return _path; }
      set { base.SetProperty(ref _path, value, () => Path); }
    }

    public LocatorField AliasField
    {
      get { return _aliasField; }
      set { base.SetProperty(ref _aliasField, value, () => AliasField); }
    }

    public ObservableCollection<LocatorField> AddressFields
    {
      get { return _addressFields; }
      set { base.SetProperty(ref _addressFields, value, () => AddressFields); }
    }

    public bool IsShowAliasField
    {
      get
      {
        // True whenever an alias field object is set, whatever its value.
        if (_aliasField != null)
          return true;
        else
          return false;
      }
    }
    public bool IsShowAddressFields
    {
      get
      {
        // An empty list, as at construction, gives false; one or more fields gives true.
        if (this._addressFields.Count() > 0)
        {
          return true;
        }
        return false;
      }
    }
    #endregion

  }
}
