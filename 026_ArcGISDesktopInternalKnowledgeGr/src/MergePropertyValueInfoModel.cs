/*
 * Model for one candidate value of a merge property, with flags for new, manually entered, null
 * and error. The first constructor stores a plain value. The second also records an original
 * property name and object and sets HasOriginalValue, which adds an entity line to InfoMessage.
 * Both constructors store null and DBNull input as DBNull.Value with IsNullValue true. ToString
 * formats the value by DataType, or shows the shared NullValueText for null values.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using quaraRel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class MergePropertyValueInfoModel : PropertyChangedBase
  {
    #region Constructors

    public MergePropertyValueInfoModel(bool isNew, esriFieldType dataType, object value)
    {
      _isNew = isNew;
      _dataType = dataType;
      _value = value;
      // Null and DBNull are treated the same, so later code only has to check for DBNull.Value.
      _isNullValue = (value == null || value is DBNull);
      if (_isNullValue)
        _value = DBNull.Value;
    }

    public MergePropertyValueInfoModel(bool isNew, esriFieldType dataType, string originalPropertyName, object originalValue, object value)
    {
      _isNew = isNew;
      _dataType = dataType;
      _originalPropertyName = originalPropertyName;
      _originalValue = originalValue;
      _value = value;
      _isNullValue = (value == null || value is DBNull);
      if (_isNullValue)
        _value = DBNull.Value;
      // HasOriginalValue has no setter, so only this constructor can make it true.
      _hasOriginalValue = true;
    }

    #endregion Constructors

    #region Properties

    public bool IsNew
    {
      get { return _isNew; }
      set
      {
        _isNew = value;
        NotifyPropertyChanged(() => IsNew);
      }
    }

    public bool IsManuallyEntered
    {
      get { return _isManuallyEntered; }
      set
      {
        _isManuallyEntered = value;
        NotifyPropertyChanged(() => IsManuallyEntered);
      }
    }

    public bool IsNullValue
    {
      get { return _isNullValue; }
      set
      {
        _isNullValue = value;
        NotifyPropertyChanged(() => IsNullValue);
      }
    }

    public object Value
    {
      get { return _value; }
      set
      {
        _value = value;
        NotifyPropertyChanged(() => Value);
        // Unlike the constructors, this checks only for null. Assigning DBNull.Value sets
        // IsNullValue to false, and an assigned null is kept as null rather than being converted
        // to DBNull.
        IsNullValue = _value == null;
      }
    }

    public object OriginalValue
    {
      get { return _originalValue; }
      // No change notification is raised. For geometry values, ProcessProperties stores the entity
      // or relationship object here.
      set { _originalValue = value; }
    }

    public esriFieldType DataType
    {
      get { return _dataType; }
      set
      {
        _dataType = value;
        NotifyPropertyChanged(() => DataType);
      }
    }
    private esriFieldType _dataType = esriFieldType.esriFieldTypeInteger;

    public bool HasError
    {
      get { return _hasError; }
      set
      {
        _hasError = value;
        NotifyPropertyChanged(() => HasError);
      }
    }

    public bool HasOriginalValue
    {
      get { return _hasOriginalValue; }
    }

    public string ParentName
    {
      get { return _parentName; }
      set
      {
        _parentName = value;
        NotifyPropertyChanged(() => ParentName);
      }
    }

    public string InfoMessage
    {
      get
      {
        // The message is built fresh on each read and raises no change notification when IsNew or
        // IsManuallyEntered change.
        var info = string.Empty;
        if (_hasOriginalValue)
        {
          // Only values created with the second constructor add the entity label, a colon, the
          // parent name and a newline.
          info += Resources.Entity + ": " + _parentName + "\n";
        }

        // The manual message requires both flags to be true; every other combination gets the
        // imported message.
        if (_isNew && _isManuallyEntered)
        {
          info += Resources.Merge_ManualPropertyValueMessage;
        }
        else
        {
          info += Resources.Merge_ImportedPropertyValueMessage;
        }

        return info;
      }
    }

    public string OriginalPropertyName
    {
      get { return _originalPropertyName; }
      set
      {
        _originalPropertyName = value;
        NotifyPropertyChanged(() => OriginalPropertyName);
      }
    }

    #endregion Properties

    public override string ToString()
    {
      if (Value == null || Value is DBNull)
      {
        return MergePropertyInfoModel.NullValueText;
      }

      switch (DataType)
      {
        case esriFieldType.esriFieldTypeDateOnly:
          // Each date or time case unboxes Value to DateTime, or to DateTimeOffset for timestamp
          // offset, so a stored value of another type throws InvalidCastException.
          return ((DateTime)Value).ToString(Utilities.GetFormatStringForDateOnly());
        case esriFieldType.esriFieldTypeDate:
          return ((DateTime)Value).ToString(Utilities.GetFormatStringForDateTime());
        case esriFieldType.esriFieldTypeTimeOnly:
          return ((DateTime)Value).ToString(Utilities.GetFormatStringForTimeOnly());
        case esriFieldType.esriFieldTypeTimestampOffset:
          return ((DateTimeOffset)Value).ToString(Utilities.GetFormatStringForDateTimeOffset());
        default:
          // Other types use their own ToString, which for geometry rows is the label text built by
          // ProcessProperties.
          return Value.ToString();
      }
    }

    private bool _isNew;
    private bool _isManuallyEntered;
    private bool _isNullValue;
    private object _value;
    private bool _hasError;
    private object _originalValue;
    private string _originalPropertyName;
    private bool _hasOriginalValue;
    private string _parentName;
  }
}
