using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility;

/// <summary>
/// View model for one editable field. Value holds what the form binds to, which is the key for
/// coded domains and the picker's display value for dates.
/// </summary>
internal sealed class CircuitAttribute : ViewModelBase
{
  #region Private members

  private object _value;
  private KeyValuePair<string, object> _domainCodedValue;

  #endregion

  #region constructor

  private CircuitAttribute(string telecomDomainNetworkName, string name, string alias, esriFieldType fieldType, object value, bool hasDomain, Dictionary<string, object> codedValuePairs, object min, object max)
  {
    Name = name;
    Alias = alias;
    FieldType = fieldType;
    HasDomain = hasDomain;
    DomainCodedValues = codedValuePairs;
    MinValue = min;
    MaxValue = max;
    TelecomDomainNetworkName = telecomDomainNetworkName;

    // Coded-value fields are handled first, so a coded date field gets no picker and its value is
    // matched against the codes.
    if (DomainCodedValues != null)
    {
      UpdateValue(value);
      DateTimePickerHelper = null;
      return;
    }

    if (fieldType == esriFieldType.esriFieldTypeDate || 
        fieldType == esriFieldType.esriFieldTypeDateOnly ||
        fieldType == esriFieldType.esriFieldTypeTimeOnly ||
        fieldType == esriFieldType.esriFieldTypeTimestampOffset)
    {
      DateTimePickerHelper = new DateTimePickerHelper(fieldType);

      if (value is DateTime date)
        DateTimePickerHelper.Date = date;
      else if (value is string text && !string.IsNullOrEmpty(text))
      {
        // Handle TimestampOffset field differently so that the time zone information is retained. 
        if (fieldType == esriFieldType.esriFieldTypeTimestampOffset && 
            DateTimeOffset.TryParse(text, out var dateOffset))
        {
          DateTimePickerHelper.Date = dateOffset.DateTime;
          DateTimePickerHelper.Offset = dateOffset.Offset;
        }
        else
        {
          // Let framework parse any other supported format 
          if (DateTime.TryParse(text, out var dateTime))
            DateTimePickerHelper.Date = dateTime;
        }
      }

      // The picker is filled before subscribing, so setting the initial date does not run the
      // range-checking handler.
      UpdateValue(DateTimePickerHelper.DisplayValue);
      DateTimePickerHelper.PropertyChanged += DateTimePickerHelper_PropertyChanged;

      return;
    }

    if (fieldType == esriFieldType.esriFieldTypeBlob)
    {
      // Blob content is not shown. The passed value is replaced by placeholder text.
      Value = GenericRes.Blob;
      DateTimePickerHelper = null;
      return;
    }

    UpdateValue(value);
    DateTimePickerHelper = null;
  }

  /// <summary>
  /// Create a CircuitAttribute without range or domain
  /// </summary>
  /// <param name="telecomDomainNetworkName">The telecom domain network name</param>
  /// <param name="name">The field name</param>
  /// <param name="alias">The field alias</param>
  /// <param name="fieldType">The field type</param>
  /// <param name="value">The current value of the field</param>
  /// <returns></returns>
  internal static CircuitAttribute CreateCircuitAttribute(string telecomDomainNetworkName, string name, string alias, esriFieldType fieldType, object value) =>
    new(telecomDomainNetworkName, name, alias, fieldType, value, false, null, null, null);

  /// <summary>
  /// Create a CircuitAttribute with a domain
  /// </summary>
  /// <param name="telecomDomainNetworkName">The telecom domain network name</param>
  /// <param name="name">The field name</param>
  /// <param name="alias">The field alias</param>
  /// <param name="fieldType">The field type</param>
  /// <param name="value">The current value of the field</param>
  /// <param name="codedValuePairs">The coded value pairs</param>
  /// <returns></returns>
  internal static CircuitAttribute CreateCodedValueCircuitAttribute(string telecomDomainNetworkName, string name, string alias, esriFieldType fieldType, object value, Dictionary<string, object> codedValuePairs) =>
    new(telecomDomainNetworkName, name, alias, fieldType, value, true, codedValuePairs, null, null);

  /// <summary>
  /// Create a CircuitAttribute with a range domain
  /// </summary>
  /// <param name="telecomDomainNetworkName">The telecom domain network name</param>
  /// <param name="name">The field name</param>
  /// <param name="alias">The field alias</param>
  /// <param name="fieldType">The field type</param>
  /// <param name="value">The current value of the field</param>
  /// <param name="minValue">The min value of the field</param>
  /// <param name="maxValue">The max value of the field</param>
  /// <returns></returns>
  internal static CircuitAttribute CreateRangeCircuitAttribute(string telecomDomainNetworkName, string name, string alias, esriFieldType fieldType, object value, object minValue, object maxValue) =>
    new(telecomDomainNetworkName, name, alias, fieldType, value, true, null, minValue, maxValue);
  #endregion constructor

  /// <summary>
  /// The field name
  /// </summary>
  public string Name { get; }

  /// <summary>
  /// The field alias
  /// </summary>
  [JsonIgnore(Condition = JsonIgnoreCondition.Always)]
  public string Alias { get; }

  /// <summary>
  /// The field value
  /// </summary>
  public object Value
  {
    get => _value;
    set
    {
      // A rejected value is dropped silently. Value keeps its previous content and no change
      // notification is raised.
      if (IsInvalidValue(value))
        return;

      // Braced, uppercase form, e.g. {0A1B...} with hex digits upper-cased, so it compares like
      // the string read from the geodatabase.
      if (FieldType == esriFieldType.esriFieldTypeGUID && value is Guid guidValue)//This value is stored as a GUID object (but is written to geodatabase as a string), convert back to string here
        value = guidValue.ToString("B").ToUpper();

      SetProperty(ref _value, value);
    }
  }

  /// <summary>
  /// The field type
  /// </summary>
  [JsonIgnore(Condition = JsonIgnoreCondition.Always)]
  public esriFieldType FieldType { get; }

  /// <summary>
  /// The field date time picker helper
  /// </summary>
  [JsonIgnore(Condition = JsonIgnoreCondition.Always)]
  public DateTimePickerHelper DateTimePickerHelper { get; }

  /// <summary>
  /// Telecom domain network name
  /// </summary>
  [JsonIgnore(Condition = JsonIgnoreCondition.Always)]
  public string TelecomDomainNetworkName { get; }

  /// <summary>
  /// Whether field has a domain
  /// </summary>
  [JsonIgnore(Condition = JsonIgnoreCondition.Always)]
  internal bool HasDomain { get; }

  /// <summary>
  /// Domain values
  /// </summary>
  [JsonIgnore(Condition = JsonIgnoreCondition.Always)]
  public Dictionary<string, object> DomainCodedValues { get; }

  /// <summary>
  /// Selected domain pair
  /// </summary>
  [JsonIgnore(Condition = JsonIgnoreCondition.Always)]
  public KeyValuePair<string, object> DomainCodedValue
  {
    get => _domainCodedValue;
    set
    {
      // Value only changes when a different pair is selected, and it takes the key (the display
      // text), not the coded object.
      if (SetProperty(ref _domainCodedValue, value))
        Value = value.Key;
    }
  }

  /// <summary>
  /// Minimum value
  /// </summary>
  [JsonIgnore(Condition = JsonIgnoreCondition.Always)]
  public object MinValue { get; }

  /// <summary>
  /// Maximum value
  /// </summary>
  [JsonIgnore(Condition = JsonIgnoreCondition.Always)]
  public object MaxValue { get; }

  /// <summary>
  /// Fires value property change ONLY IF new date/time value is within minimum and maximum value range specified by the associated range domain.
  /// </summary>
  /// <param name="sender">Sender</param>
  /// <param name="e">event property</param>
  private void DateTimePickerHelper_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
  {
    // The range check needs both bounds and a picked date. TimestampOffset fields fall through
    // with no comparison. A rejected date returns without touching Value, so Value keeps the last
    // accepted display value.
    if (DateTimePickerHelper.Date.HasValue && MinValue != null && MaxValue != null)
    {
      // MinValue and MaxValue must be boxed as the type matching the field (DateTime, DateOnly or
      // TimeOnly), or these casts throw.
      if (FieldType == esriFieldType.esriFieldTypeDate && (DateTimePickerHelper.Date < (DateTime)MinValue || DateTimePickerHelper.Date > (DateTime)MaxValue))
        return;
      else if (FieldType == esriFieldType.esriFieldTypeDateOnly)
      {
        // The time of day is dropped before comparing, so any time on the boundary day is
        // accepted.
        DateOnly dateOnly = DateOnly.FromDateTime(DateTimePickerHelper.Date.Value);
        if (dateOnly < (DateOnly)MinValue || dateOnly > (DateOnly)MaxValue)
          return;
      }
      else if (FieldType == esriFieldType.esriFieldTypeTimeOnly)
      {
        TimeOnly timeOnly = TimeOnly.FromDateTime(DateTimePickerHelper.Date.Value);
        if (timeOnly < (TimeOnly)MinValue || timeOnly > (TimeOnly)MaxValue)
          return;
      }
    }

    Value = DateTimePickerHelper.DisplayValue;
  }

  /// <summary>
  /// Updates the domain pair and value
  /// </summary>
  /// <param name="value">The new value</param>
  private void UpdateValue(object value)
  {
    if (value == null)
    {
      Value = null;
      return;
    }

    // Empty text on a date-like field means no value. TimestampOffset is not included here.
    if ((FieldType == esriFieldType.esriFieldTypeDate ||
         FieldType == esriFieldType.esriFieldTypeDateOnly ||
         FieldType == esriFieldType.esriFieldTypeTimeOnly)&&
        string.IsNullOrEmpty(value.ToString()))
    {
      Value = null;
      return;
    }
    
    if (DomainCodedValues != null)
    {
      // Matches on the coded object value rather than the key. FirstOrDefault yields a pair with a
      // null Key when nothing matches, so an empty or null Key means no match and the raw value is
      // stored instead.
      var matchingPair = DomainCodedValues.FirstOrDefault(kvp => uf(kvp.Value, value, FieldType));
      if (!string.IsNullOrEmpty(matchingPair.Key))
      {
        DomainCodedValue = matchingPair;
        return;
      }
    }

    Value = value;
  }

  /// <summary>
  /// Checks whether the value is outside of the maximum and minimum values specified by a range domain.
  /// </summary>
  /// <param name="value">value</param>
  /// <returns>Whether the value is invalid (outside range). Returns true if setter breaks (invalid value), return false if setter conditions met (valid value)</returns>
  private bool IsInvalidValue(object value)
  {
    if (value == null)
      return false;

    if (MinValue == null || MaxValue == null)//no range domain found
      return false;

    // Date-like ranges are checked in DateTimePickerHelper_PropertyChanged, where the values have
    // their typed form. TimestampOffset values are not range-checked.
    if (FieldType == esriFieldType.esriFieldTypeDate ||
        FieldType == esriFieldType.esriFieldTypeDateOnly ||
        FieldType == esriFieldType.esriFieldTypeTimeOnly ||
        FieldType == esriFieldType.esriFieldTypeTimestampOffset)
      return false;//Any attempts to set the value with raw datetime values will result in invalid cast -invalid value will be set

    bool isRangeViolation;

    try
    {
      if (FieldType == esriFieldType.esriFieldTypeSmallInteger)
      {
        // Unboxing needs the exact boxed type. A boxed int 5 on a SmallInteger field throws
        // InvalidCastException, which the catch treats as a range violation, so the value is
        // rejected even though it is in range.
        var newValue = (short)value;
        isRangeViolation = newValue < (short)MinValue || newValue > (short)MaxValue;
      }
      else if (FieldType == esriFieldType.esriFieldTypeInteger)
      {
        var newValue = (int)value;
        isRangeViolation = newValue < (int)MinValue || newValue > (int)MaxValue;
      }
      else if (FieldType == esriFieldType.esriFieldTypeBigInteger)
      {
        var newValue = (long)value;
        isRangeViolation = newValue < (long)MinValue || newValue > (long)MaxValue;
      }
      else if (FieldType == esriFieldType.esriFieldTypeSingle)
      {
        var newValue = (float)value;
        isRangeViolation = newValue < (float)MinValue || newValue > (float)MaxValue;
      }
      else if (FieldType == esriFieldType.esriFieldTypeDouble)
      {
        var newValue = (double)value;
        isRangeViolation = newValue < (double)MinValue || newValue > (double)MaxValue;
      }
      else
      {
        System.Diagnostics.Trace.WriteLine($"Range domains do not support this field type: {FieldType}");
        // Any other field type with both bounds set, such as String, is always rejected.
        isRangeViolation = true; // unsupported field type; assume invalid for safety 
      }
    }
    catch (Exception ex)
    {
      System.Diagnostics.Trace.WriteLine("Unable to set the value: " + ex.Message);
      isRangeViolation = true; // conservative fallback 
    }
    return isRangeViolation;
  }
  
  /// <summary>
  /// Creates a copy of the current CircuitAttribute object.
  /// </summary>
  /// <returns>A new CircuitAttribute object with the same properties as the original.</returns>
  public CircuitAttribute Clone()
  {
    object cloneValue;
    // For coded-value fields Value holds the key, but the constructor matches on coded values, so
    // the key is turned back into its coded value before the copy is built.
    if (DomainCodedValues != null && Value is string val && DomainCodedValues.TryGetValue(val, out var codedValue))
      cloneValue = codedValue;
    else
      cloneValue = Value;

    var cloneAttribute =
      new CircuitAttribute(
        TelecomDomainNetworkName,
        Name,
        Alias,
        FieldType,
        cloneValue,
        HasDomain,
        DomainCodedValues,
        MinValue,
        MaxValue)
      {
        DomainCodedValue = DomainCodedValue
      };

    return cloneAttribute;
  }

  //uf stands for Unboxed fields
  // ReSharper disable once InconsistentNaming
  internal static bool uf(object value, object otherValue, esriFieldType fieldType)
  {
    // A null candidate never matches a coded value.
    if (otherValue == null)
      return false;
    return fieldType switch
    {
      esriFieldType.esriFieldTypeSmallInteger => (short)value == (short)otherValue,
      esriFieldType.esriFieldTypeInteger => (int)value == (int)otherValue,
      esriFieldType.esriFieldTypeBigInteger => (long)value == (long)otherValue,
      esriFieldType.esriFieldTypeSingle => Math.Abs((float)value - (float)otherValue) < 1e-6f,
      esriFieldType.esriFieldTypeDouble => Math.Abs((double)value - (double)otherValue) < 1e-15,
      esriFieldType.esriFieldTypeString => (string)value == (string)otherValue,
      esriFieldType.esriFieldTypeDate or esriFieldType.esriFieldTypeDateOnly or esriFieldType.esriFieldTypeTimeOnly => (DateTime)value == (DateTime)otherValue,
      esriFieldType.esriFieldTypeTimestampOffset => (DateTimeOffset)value == (DateTimeOffset)otherValue,
      esriFieldType.esriFieldTypeGUID => (Guid)value == (Guid)otherValue,
      _ => value == otherValue
    };
  }
}
