/*
 * Holds one field's value for a single record of a map member, identified by its object ID, along
 * with the field and its CIM field description. Reads and writes of Value go through the virtual
 * GetValue and SetValue, so a derived class can change how the value is stored or refuse a write.
 * The base class stores the object as given. ValueChanged and IsEditing are separate flags that
 * raise change notification, and the Value setter does not touch them.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Table
{
  /// <summary>
  /// Container for the current record for an MapMember
  /// </summary>
  public class FieldValueInfo : PropertyChangedBase
  {
    #region Private Members
    protected MapMember _mapMember;
    protected ArcGIS.Core.Internal.CIM.Field _field;
    protected CIMFieldDescription _fieldDescription;
    protected object _value;
    protected long _oid;
    protected bool _valueChanged;
    private bool _isEditing;
    #endregion

    #region Constructor
    //Single FieldValueInfo
    public FieldValueInfo(long oid, object value,
        MapMember mapMember, ArcGIS.Core.Internal.CIM.Field field,
        CIMFieldDescription fieldDescription, bool isEditing)
    {
      _oid = oid;
      _value = value;
      _mapMember = mapMember;
      _field = field;
      _fieldDescription = fieldDescription;
      _isEditing = isEditing;
    }

    #endregion

    #region Properties
    public MapMember MapMember
    {
      get { return _mapMember; }
    }

    public ArcGIS.Core.Internal.CIM.Field Field
    {
      get
      {
        return _field;
      }
    }

    public CIMFieldDescription FieldDescription
    {
      get { return _fieldDescription; }
    }

    public object Value
    {
      get
      {
        return GetValue();
      }
      set
      {
        // Notification is raised only when SetValue accepts the write. The base always returns
        // true, so every set notifies, even when the new value equals the old one.
        if (SetValue(value))
          NotifyPropertyChanged(() => Value);
      }
    }

    public long Oid
    {
      get { return _oid; }
    }
    public bool ValueChanged
    {
      get
      {
        return _valueChanged;
      }
      set
      {
        SetProperty(ref _valueChanged, value, () => ValueChanged);
      }
    }

    public bool IsEditing
    {
      get
      {
        return _isEditing;
      }
      set
      {
        SetProperty(ref _isEditing, value, () => IsEditing);
      }
    }

    #endregion
    #region Protected methods
    protected virtual object GetValue()
    {
      return _value;
    }

    /// <summary>
    /// An override can return false to refuse the value, which also suppresses the Value change
    /// notification.
    /// </summary>
    protected virtual bool SetValue(object value)
    {
      _value = value;
      return true;
    }
    #endregion

  }
}
