using System;
using ArcGIS.Desktop.Framework.Contracts;
using quaraRel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// One row of the configure columns list: a provenance column with its visibility, selection and
  /// focus in the list, and the column facts (type, read only, nulls, default value) that the
  /// provenance columns are built from.
  /// </summary>
  public class CustomColumnDataHolder : PropertyChangedBase, ICustomColumn
  {
    private bool _isSelected;
    private bool _isValueColumn;
    private bool _isVisible;
    private string _name;
    private esriFieldType? _type;
    private bool _isAlwaysVisible;
    private bool _isReadOnly;
    private bool _isFocused;
    private bool _isNullAllowed;
    private object _defaultValue;

    public bool IsSelected
    {
      get => _isSelected;
      set => SetProperty(ref _isSelected, value);
    }

    public bool IsValueColumn
    {
      get => _isValueColumn;
      set => SetProperty(ref _isValueColumn, value);
    }

    public bool IsVisible
    {
      get => _isVisible;
      set => SetProperty(ref _isVisible, value);
    }

    public string Name
    {
      get => _name;
      set => SetProperty(ref _name, value);
    }

    public esriFieldType? Type
    {
      get => _type;
      set => SetProperty(ref _type, value);
    }

    public bool IsAlwaysVisible
    {
      get => _isAlwaysVisible;
      set => SetProperty(ref _isAlwaysVisible, value);
    }

    public bool IsReadOnly
    {
      get => _isReadOnly;
      set => SetProperty(ref _isReadOnly, value);
    }

    public bool IsFocused
    {
      get => _isFocused;
      set => SetProperty(ref _isFocused, value);
    }

    public bool IsNullAllowed
    {
      get => _isNullAllowed;
      set => SetProperty(ref _isNullAllowed, value);
    }

    public object DefaultValue
    {
      get => _defaultValue;
      set => SetProperty(ref _defaultValue, value);
    }

    /// <summary>A new row with the same values and no subscribers (the list restores from such copies).</summary>
    public object Clone() => new CustomColumnDataHolder
    {
      _isSelected = _isSelected,
      _isValueColumn = _isValueColumn,
      _isVisible = _isVisible,
      _name = _name,
      _type = _type,
      _isAlwaysVisible = _isAlwaysVisible,
      _isReadOnly = _isReadOnly,
      _isFocused = _isFocused,
      _isNullAllowed = _isNullAllowed,
      _defaultValue = _defaultValue
    };

    /// <summary>Rows order by name, ignoring case; a null row comes first.</summary>
    public int CompareTo(object obj)
    {
      if (obj == null)
        return 1;
      if (obj is not ICustomColumn other)
        throw new ArgumentException($"{nameof(obj)} is not an {nameof(ICustomColumn)}");
      return string.Compare(_name, other.Name, StringComparison.CurrentCultureIgnoreCase);
    }
  }
}
