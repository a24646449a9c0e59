using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Editing.Attributes
{
  /// <summary>
  /// One field of the rows an inspector holds: its schema, the value the rows had when loaded and
  /// the value it has now. When the rows differ in the field, the value is null and
  /// <see cref="HasMultipleValues"/> is set, until a value is given for all of them.
  /// </summary>
  public class Attribute : PropertyChangedBase
  {
    private object _currentValue;

    internal Attribute(string fieldName, string fieldAlias, FieldType fieldType, bool isEditable, bool hasDomain, object defaultValue, IReadOnlyList<object> values)
    {
      FieldName = fieldName;
      FieldAlias = string.IsNullOrEmpty(fieldAlias) ? fieldName : fieldAlias;
      FieldType = fieldType;
      IsEditable = isEditable;
      HasDomain = hasDomain;
      DefaultValue = defaultValue;
      Load(values);
    }

    public string FieldName { get; }

    public string FieldAlias { get; }

    public FieldType FieldType { get; }

    public bool IsEditable { get; }

    public bool HasDomain { get; }

    public object DefaultValue { get; }

    /// <summary>Whether the field takes null values.</summary>
    public bool IsNullable { get; internal set; }

    /// <summary>Whether the field is the object id, global id or geometry field, which the geodatabase keeps.</summary>
    public bool IsSystemField => FieldType == FieldType.OID || FieldType == FieldType.GlobalID || FieldType == FieldType.Geometry;

    public bool IsGeometryField => FieldType == FieldType.Geometry;

    /// <summary>Whether the field holds the rows' subtype codes.</summary>
    public virtual bool IsSubtype => false;

    /// <summary>The value the rows had when they were loaded (null when they differed).</summary>
    public object OriginalValue { get; private set; }

    /// <summary>Whether the loaded rows differ in this field and no value has been given for them all.</summary>
    public bool HasMultipleValues { get; private set; }

    /// <summary>Whether a value has been given since the rows were loaded.</summary>
    public bool IsDirty { get; private set; }

    /// <summary>The field's coded value domain as the desktop keeps it (null when it has none or has a range domain).</summary>
    public Domain CurrentDomain { get; internal set; }

    /// <summary>The layer or table whose rows the inspector loaded (null for a table no map shows).</summary>
    internal ArcGIS.Desktop.Mapping.MapMember MapMember { get; set; }

    /// <summary>Whether the layer's renderer draws its classes by this field (read from the layer when asked).</summary>
    public bool IsRendererField => Inspector.RendererFields(MapMember).Contains(FieldName, StringComparer.OrdinalIgnoreCase);

    /// <summary>Whether the layer shows the field, as its field descriptions say (read from the layer when asked).</summary>
    public bool IsVisible => !Inspector.HiddenFields(MapMember).Contains(FieldName, StringComparer.OrdinalIgnoreCase);

    /// <summary>Whether a new feature's attributes ask for this field's value.</summary>
    public bool IsPrompted { get; private set; }

    /// <summary>Sets whether a new feature's attributes ask for this field's value.</summary>
    public void SetPrompt(bool prompt)
    {
      IsPrompted = prompt;
      NotifyPropertyChanged(nameof(IsPrompted));
    }

    /// <summary>The subtype whose code the field holds now; only a subtype field has one.</summary>
    public virtual SubtypeValue CurrentSubtype => null;

    /// <summary>Whether the value can be written: a field that takes no nulls needs a value, unless the rows keep their differing values.</summary>
    public bool IsValid => HasMultipleValues || IsNullable || (CurrentValue != null && CurrentValue != DBNull.Value);

    public object CurrentValue
    {
      get => _currentValue;
      set
      {
        _currentValue = value;
        IsDirty = true;
        HasMultipleValues = false;
        NotifyPropertyChanged(nameof(CurrentValue));
        NotifyPropertyChanged(nameof(IsDirty));
      }
    }

    /// <summary>Gives the attribute a new value (as setting <see cref="CurrentValue"/> does).</summary>
    public System.Threading.Tasks.Task SetValueAsync(object value)
    {
      CurrentValue = value;
      return System.Threading.Tasks.Task.CompletedTask;
    }

    /// <summary>Gives the attribute a new value (as setting <see cref="CurrentValue"/> does).</summary>
    public void SetValue(object value) => CurrentValue = value;

    /// <summary>Puts back the value the rows had when they were loaded.</summary>
    internal void Cancel()
    {
      Load(_loadedValues);
      NotifyPropertyChanged(nameof(CurrentValue));
      NotifyPropertyChanged(nameof(IsDirty));
    }

    private IReadOnlyList<object> _loadedValues;

    private void Load(IReadOnlyList<object> values)
    {
      _loadedValues = values ?? Array.Empty<object>();
      HasMultipleValues = false;
      object first = _loadedValues.Count > 0 ? _loadedValues[0] : null;
      for (int i = 1; i < _loadedValues.Count; i++)
      {
        if (!Equals(first, _loadedValues[i]))
        {
          HasMultipleValues = true;
          first = null;
          break;
        }
      }
      OriginalValue = first;
      _currentValue = first;
      IsDirty = false;
    }
  }

  /// <summary>A subtype of the inspector's table: its code and name.</summary>
  public sealed class SubtypeValue
  {
    internal SubtypeValue(int code, string name)
    {
      Code = code;
      Name = name;
    }

    public int Code { get; }

    public string Name { get; }
  }

  /// <summary>The subtype field of the rows an inspector holds, with the subtypes of their table.</summary>
  public sealed class SubtypeAttribute : Attribute
  {
    internal SubtypeAttribute(string fieldName, string fieldAlias, FieldType fieldType, bool isEditable, object defaultValue, IReadOnlyList<object> values, IReadOnlyList<SubtypeValue> subtypes)
      : base(fieldName, fieldAlias, fieldType, isEditable, false, defaultValue, values)
    {
      Subtypes = subtypes ?? Array.Empty<SubtypeValue>();
    }

    public override bool IsSubtype => true;

    public IReadOnlyList<SubtypeValue> Subtypes { get; }

    /// <summary>The subtype whose code the field holds now; null when the rows differ or the code is no subtype.</summary>
    public override SubtypeValue CurrentSubtype
    {
      get
      {
        if (HasMultipleValues || CurrentValue == null)
          return null;
        foreach (var subtype in Subtypes)
        {
          if (Convert.ToInt32(CurrentValue) == subtype.Code)
            return subtype;
        }
        return null;
      }
    }
  }
}
