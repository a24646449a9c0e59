/*
 * Holds one distinct field value for the timeline property page, together with its occurrence
 * count and field type. It also records whether the value is present in the map member and in the
 * CIM layer. The value and its count form the text shown for the entry. The check state follows
 * IsInCimLayer whenever either membership flag is set.
 */
using System.ComponentModel;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Timeline
{
  internal class CategoryValueViewModel : ViewModelBase
  {
    private object _value;
    /// <summary>
    /// Number of features or rows that carry this value, shown in brackets after the value.
    /// </summary>
    private long _valueCount;
    private esriFieldType _fieldType;
    private bool _isInMapMember;
    private bool _isInCimLayer;
    private string _layerId;
    private bool _isChecked;

    /// <summary>
    /// The constructor sets fields directly, so no change notifications fire and IsChecked starts
    /// false regardless of the membership flags.
    /// </summary>
    public CategoryValueViewModel(object value, long valueCount, esriFieldType fieldType, bool isInMapMember, bool isInCimLayer, string layerId = null)
    {
      _value = value;
      _valueCount = valueCount;
      _fieldType = fieldType;
      _isInMapMember = isInMapMember;
      _isInCimLayer = isInCimLayer;
      _layerId = layerId;
    }

    public object Value
    {
      get
      {
        return _value;
      }
      set
      {
        SetProperty(ref _value, value, () => Value);
        // DisplayText is derived from Value, so its change is announced separately.
        UpdateDisplayName();
      }
    }

    public long ValueCount
    {
      get
      {
        return _valueCount;
      }
      set
      {
        SetProperty(ref _valueCount, value, () => ValueCount);
        UpdateDisplayName();
      }
    }

    public string Name
    {
      get
      {
        return GetValueString();
      }
    }

    public string DisplayText
    {
      get
      {
        // For example, value "Oak" with count 12 gives "Oak (12)", and a null value with count 3
        // gives "<Null> (3)".
        return $"{Name} ({ValueCount})";
      }
    }

    public esriFieldType FieldType
    {
      get
      {
        return _fieldType;
      }
      set
      {
        SetProperty(ref _fieldType, value, () => FieldType);
      }
    }

    public bool IsInMapMember
    {
      get
      {
        return _isInMapMember;
      }
      set
      {
        SetProperty(ref _isInMapMember, value, () => IsInMapMember);
        // Setting either membership flag resets IsChecked to IsInCimLayer, discarding any check
        // the user made.
        UpdateIsChecked();
      }
    }

    public bool IsInCimLayer
    {
      get
      {
        return _isInCimLayer;
      }
      set
      {
        SetProperty(ref _isInCimLayer, value, () => IsInCimLayer);
        UpdateIsChecked();
      }
    }

    public string LayerId
    {
      get
      {
        return _layerId;
      }
      set
      {
        SetProperty(ref _layerId, value, () => LayerId);
      }
    }

    public bool IsChecked
    {
      get => _isChecked;
      set
      {
        // SetProperty returns false when the value is unchanged, so no extra event is raised then.
        if (!SetProperty(ref _isChecked, value, () => IsChecked))
          return;

        // The change is also raised through the PropertyChanged event declared in this class.
        OnPropertyChanged("IsChecked");
      }
    }

    public CategoryValueViewModel Clone()
    {
      var retVal = new CategoryValueViewModel(Value, ValueCount, FieldType, IsInMapMember, IsInCimLayer, LayerId)
      {
        IsChecked = IsChecked
      };
      return retVal;
    }

    /// <summary>
    /// Date-only and time-only fields holding a DateTime are formatted with the current culture's
    /// short date or long time patterns. Any other value, including a non-DateTime in those cases,
    /// uses ToString.
    /// </summary>
    private string GetValueString()
    {
      if (_value == null)
        return "<Null>";

      switch (_fieldType)
      {
        case esriFieldType.esriFieldTypeDateOnly:
          if (_value is DateTime)
            return ((DateTime)_value).ToShortDateString();
          break;
        case esriFieldType.esriFieldTypeTimeOnly:
          if (_value is DateTime)
            return ((DateTime)_value).ToLongTimeString();
          break;
        default:
          return _value.ToString();
      }
      return _value.ToString();
    }

    private void UpdateIsChecked()
    {
      // IsInCimButNotMapMember has no backing field, so it must be announced whenever either flag
      // it reads changes.
      this.NotifyPropertyChanged("IsInCimButNotMapMember");
      IsChecked = IsInCimLayer;
    }

    public bool IsInCimButNotMapMember
    {
      get
      {
        return IsInCimLayer && !IsInMapMember;
      }
    }

    private void UpdateDisplayName()
    {
      this.NotifyPropertyChanged("DisplayText");
    }

    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
