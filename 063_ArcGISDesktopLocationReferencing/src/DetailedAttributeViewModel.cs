using System;
using System.Collections.ObjectModel;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.LocationReferencing
{
  /// <summary>
  /// One field of one event layer in an attribute set (a row of the attribute set grid): the layer and
  /// field it belongs to, its type, length and domain, and the value the set gives it. A required field
  /// (one that takes no null) without a value, or a value outside its range domain, is flagged.
  /// </summary>
  internal class DetailedAttributeViewModel : PropertyChangedBase
  {
    private object _currentValue;

    /// <summary>A value of a coded value domain as the grid's combo box lists it.</summary>
    internal class CodedValueItem
    {
      public CodedValueItem(object code, string description)
      {
        Code = code;
        Description = description;
      }

      public object Code { get; }

      public string Description { get; }
    }

    public DetailedAttributeViewModel(int layerId, string layerName, string fieldName, FieldType type, int fieldLength, bool isRequired, Domain domain, object currentValue)
    {
      LayerId = layerId;
      LayerName = layerName;
      FieldName = fieldName;
      Type = type;
      FieldLength = fieldLength;
      IsRequired = isRequired;
      RangeDomain = domain as RangeDomain;
      if (domain is CodedValueDomain codedValueDomain)
      {
        foreach (var pair in codedValueDomain.GetCodedValuePairs())
          DescriptionCollection.Add(new CodedValueItem(pair.Key, pair.Value));
      }
      _currentValue = currentValue;
    }

    public int LayerId { get; }

    public string LayerName { get; }

    public string FieldName { get; }

    public FieldType Type { get; }

    public int FieldLength { get; }

    public bool IsRequired { get; }

    public RangeDomain RangeDomain { get; }

    public ObservableCollection<CodedValueItem> DescriptionCollection { get; } = new ObservableCollection<CodedValueItem>();

    /// <summary>True when a date with a time offset was entered; CurrentOffset then holds the offset.</summary>
    public bool HasOffset { get; set; }

    public TimeSpan CurrentOffset { get; set; }

    public object CurrentValue
    {
      get => _currentValue;
      set
      {
        if (!SetProperty(ref _currentValue, value, () => CurrentValue))
          return;
        NotifyPropertyChanged(() => IsMissingRequiredValue);
        NotifyPropertyChanged(() => IsInvalidRangeValue);
        NotifyPropertyChanged(() => ShowClear);
      }
    }

    public bool IsMissingRequiredValue => IsRequired && (CurrentValue == null || (CurrentValue is string text && text.Length == 0));

    /// <summary>A numeric or date value below the range domain's minimum or above its maximum.</summary>
    public bool IsInvalidRangeValue
    {
      get
      {
        if (RangeDomain == null || CurrentValue == null || (CurrentValue is string text && text.Length == 0))
          return false;
        try
        {
          var value = CurrentValue is DateTime date ? date.ToOADate() : Convert.ToDouble(CurrentValue);
          object min = RangeDomain.GetMinValue(), max = RangeDomain.GetMaxValue();
          double minValue = min is DateTime minDate ? minDate.ToOADate() : Convert.ToDouble(min);
          double maxValue = max is DateTime maxDate ? maxDate.ToOADate() : Convert.ToDouble(max);
          return value < minValue || value > maxValue;
        }
        catch (Exception)
        {
          return true;
        }
      }
    }

    public bool ShowClear => CurrentValue != null;
  }
}
