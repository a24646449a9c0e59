using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.CIM;
using esriFieldType = ArcGIS.Core.CIM.esriFieldType;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths
{
  /// <summary>
  /// One row of a property filter list: a property of the filtered type compared with a value,
  /// joined to the rows above it by And/Or. A list ends with a placeholder row where the user
  /// starts a new filter; the module serializes the other rows to openCypher and reads them back.
  /// </summary>
  public partial class PropertyFilterInfoModel : PropertyChangedBase
  {
    private List<Tuple<string, esriFieldType>> _availableProperties;
    private string _propertyName;
    private esriFieldType _dataType = esriFieldType.esriFieldTypeString;
    private PropertyFilterCompareType _filter = PropertyFilterCompareType.Equal;
    private PropertyFilterConditionType _condition = PropertyFilterConditionType.And;
    private object _value;
    private bool _isFirst;
    private bool _isConditionEditable;
    private bool _isPlaceholder;
    private bool _isPropertyEditing;
    private bool _isValueEditing;
    private bool _isFilterEditing;
    private string _openCypherClause = string.Empty;
    private string _invalidPropertyValueText = string.Empty;

    /// <param name="availableProperties">Name and field type of each property of the filtered type.</param>
    public PropertyFilterInfoModel(List<Tuple<string, esriFieldType>> availableProperties)
    {
      _availableProperties = availableProperties ?? new List<Tuple<string, esriFieldType>>();
    }

    /// <summary>Choosing a property also takes its field type from the available properties.</summary>
    public string PropertyName
    {
      get => _propertyName;
      set
      {
        if (SetProperty(ref _propertyName, value))
        {
          var found = _availableProperties.FirstOrDefault(p => p.Item1 == value);
          if (found != null)
            DataType = found.Item2;
          NotifyErrorChanged();
        }
      }
    }

    public esriFieldType DataType
    {
      get => _dataType;
      set => SetProperty(ref _dataType, value);
    }

    public PropertyFilterCompareType Filter
    {
      get => _filter;
      set
      {
        if (SetProperty(ref _filter, value))
        {
          NotifyPropertyChanged(nameof(CanEditValue));
          NotifyErrorChanged();
        }
      }
    }

    public PropertyFilterConditionType Condition
    {
      get => _condition;
      set => SetProperty(ref _condition, value);
    }

    /// <summary>A value set by the user replaces any text that could not be read as a value.</summary>
    public object Value
    {
      get => _value;
      set
      {
        if (SetProperty(ref _value, value))
        {
          if (value != null)
            _invalidPropertyValueText = string.Empty;
          NotifyErrorChanged();
        }
      }
    }

    /// <summary>The first row of a list; its condition is not written.</summary>
    public bool IsFirst
    {
      get => _isFirst;
      set => SetProperty(ref _isFirst, value);
    }

    public bool IsConditionEditable
    {
      get => _isConditionEditable;
      set => SetProperty(ref _isConditionEditable, value);
    }

    public bool IsPlaceholder
    {
      get => _isPlaceholder;
      set
      {
        if (SetProperty(ref _isPlaceholder, value))
        {
          NotifyPropertyChanged(nameof(IsFilterEditable));
          NotifyPropertyChanged(nameof(CanEditValue));
          NotifyErrorChanged();
        }
      }
    }

    public bool IsPropertyEditing
    {
      get => _isPropertyEditing;
      set => SetProperty(ref _isPropertyEditing, value);
    }

    public bool IsValueEditing
    {
      get => _isValueEditing;
      set => SetProperty(ref _isValueEditing, value);
    }

    public bool IsFilterEditing
    {
      get => _isFilterEditing;
      set => SetProperty(ref _isFilterEditing, value);
    }

    /// <summary>The openCypher text this row was read from.</summary>
    public string OpenCypherClause
    {
      get => _openCypherClause;
      set => SetProperty(ref _openCypherClause, value);
    }

    /// <summary>Value text of a read clause that could not be taken as a value of the property's type.</summary>
    public string InvalidPropertyValueText
    {
      get => _invalidPropertyValueText;
      set
      {
        if (SetProperty(ref _invalidPropertyValueText, value))
          NotifyErrorChanged();
      }
    }

    public bool IsFilterEditable => !_isPlaceholder;

    /// <summary>IS NULL and IS NOT NULL take no value.</summary>
    public bool CanEditValue => !_isPlaceholder && !IsNullCompare;

    /// <summary>
    /// The first fault of the row, or null: no property, a property the type does not have, or a
    /// missing value for a comparison that takes one. The placeholder has none.
    /// </summary>
    public string ErrorSummary
    {
      get
      {
        if (_isPlaceholder)
          return null;
        if (string.IsNullOrEmpty(_propertyName))
          return Resources.Ffp_PropertyNameCannotBeEmptyMessage;
        if (!_availableProperties.Any(p => p.Item1 == _propertyName))
          return Resources.EntitySearch_PropertyNotInDataModelMessage;
        if (!IsNullCompare && _value == null)
          return Resources.Ffp_MissingPropertyValueMessage;
        return null;
      }
    }

    public bool ShowError => ErrorSummary != null;

    private bool IsNullCompare => _filter == PropertyFilterCompareType.IsNull || _filter == PropertyFilterCompareType.IsNotNull;

    /// <summary>
    /// Takes the type's current properties. With <paramref name="updateDataType"/> the row's field
    /// type follows its property's type; otherwise the type read with the filter stays.
    /// </summary>
    public void UpdatePropertyInfos(List<Tuple<string, esriFieldType>> properties, bool updateDataType)
    {
      _availableProperties = properties ?? new List<Tuple<string, esriFieldType>>();
      var found = _availableProperties.FirstOrDefault(p => p.Item1 == _propertyName);
      if (updateDataType && found != null)
        DataType = found.Item2;
      NotifyErrorChanged();
    }

    private void NotifyErrorChanged()
    {
      NotifyPropertyChanged(nameof(ErrorSummary));
      NotifyPropertyChanged(nameof(ShowError));
    }

    /// <summary>Adds the row where a new filter is started, at the end of the list.</summary>
    public static void AddPlaceholderRow(ObservableCollection<PropertyFilterInfoModel> propertyFilters)
    {
      propertyFilters.Add(new PropertyFilterInfoModel(null) { IsPlaceholder = true });
    }

    /// <summary>
    /// Marks the first real row as first (its condition is neither written nor edited) and all
    /// later rows as joined by their condition.
    /// </summary>
    public static void ValidatePropertyFilters(ObservableCollection<PropertyFilterInfoModel> propertyFilters)
    {
      bool first = true;
      foreach (var pf in propertyFilters.Where(pf => !pf.IsPlaceholder))
      {
        pf.IsFirst = first;
        pf.IsConditionEditable = !first;
        first = false;
      }
    }
  }
}
