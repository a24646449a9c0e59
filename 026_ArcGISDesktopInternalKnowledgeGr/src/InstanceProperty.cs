using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using esriDataSourcesGDB;
using esriFieldType = quaraRel.esriFieldType;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// One property row of the details control's properties grids: its value for the selected
  /// instances, its data model facts and its edit state. The value it starts with (or is
  /// initialised to) is kept, so a cancel brings it back and Reset takes the current one as new.
  /// </summary>
  public class InstanceProperty : PropertyChangedBase, IEditableObject, INewInstanceHelper
  {
    private object _value;
    private object _originalValue;
    private object _editStartValue;
    private bool _isDirty;
    private bool _isEditing;
    private bool _isDeleted;
    private bool _isSelected;
    private bool _isEditable = true;
    private bool _isDifferentValue;
    private bool _isDifferentDomains;
    private bool _showDomainCodeDescription;
    private DomainDataHolder _domain;
    private Uri _hyperlink;
    private Visibility _totalVisibility = Visibility.Visible;

    public InstanceProperty(IPropertyParentHelper parent, string name, object value, esriGraphDataValueTypeMap dataValueType, esriFieldTypeMap fieldType)
      : this(parent, name, value, ToDataType(Utilities.Convert_esriFieldTypeMap_to_esriFieldType(fieldType)))
    {
      DataValueType = Utilities.Convert_esriGraphDataValueTypeMap_to_esriGraphDataValueType(dataValueType);
    }

    public InstanceProperty(IPropertyParentHelper parent, string name, object value, DataType dataType)
    {
      Parent = parent;
      Name = name;
      SelectedDataType = dataType;
      DataValueType = dataType == null ? esriGraphDataValueType.esriGraphDataValueTypeUNKNOWN : Utilities.MapFieldTypeToDataType(dataType.FieldType);
      InitValue(value);
    }

    /// <summary>
    /// A data model property without a value yet: the value comes later through InitValue.
    /// </summary>
    public InstanceProperty(quaraRel.IGraphProperty prop, IPropertyParentHelper parent)
      : this(parent, prop.Name, null, ToDataType(prop.Type))
    {
      InDataModel = true;
      IsSystemMaintained = prop.IsSystemMaintained;
      IsNullAllowed = prop.IsNullable;
      IsRequired = prop.Required;
      IsEditable = prop.Editable && !prop.IsSystemMaintained;
      DmVisibility = prop.DefaultVisibility;
    }

    private static DataType ToDataType(esriFieldType fieldType) =>
      KnowledgeGraphModule.ValidDataTypes.FirstOrDefault(d => d.FieldType == fieldType)
      ?? new DataType() { DataTypeName = fieldType.ToString(), FieldType = fieldType };

    public IPropertyParentHelper Parent { get; }
    public string Name { get; set; }
    public DataType SelectedDataType { get; set; }
    public esriGraphDataValueType DataValueType { get; set; }
    public esriFieldType TypeInDataMode => SelectedDataType?.FieldType ?? esriFieldType.esriFieldTypeString;

    public bool InDataModel { get; set; }
    public bool DmVisibility { get; set; }
    public bool IsSystemMaintained { get; set; }
    public bool IsNullAllowed { get; set; } = true;
    public bool IsRequired { get; set; }
    public bool IsDifferentTypes { get; set; }
    public bool IsValuePlusProperty { get; set; }
    public bool IsProvenanceSourceProperty { get; set; }
    public bool IsProvenanceSourceTypeProperty { get; set; }
    public bool IsNewInstance { get; set; }
    /// <summary>
    /// Set only around CancelEdit, to take back every change since the value was initialised
    /// instead of only the open edit.
    /// </summary>
    public bool ForceCancel { get; set; }
    /// <summary>The document a provenance source property points to.</summary>
    public DetailsViewNamedObject documentRef { get; set; }

    public object Value
    {
      get => _value;
      set
      {
        if (!SetProperty(ref _value, value))
          return;
        if (!_isEditing)
          IsDirty = !Equals(_value, _originalValue);
        OnValueChanged();
      }
    }

    /// <summary>
    /// Date and time values as a DateTime (an offset is dropped; a time alone lands on the
    /// default date); other values give null.
    /// </summary>
    public DateTime? Date
    {
      get
      {
        switch (Value)
        {
          case DateTimeOffset dto: return dto.DateTime;
          case DateTime dt: return dt;
          case DateOnly d: return d.ToDateTime(new TimeOnly());
          case TimeOnly t: return new DateOnly().ToDateTime(t);
          default: return null;
        }
      }
      set => Value = Utilities.AsDate(value);
    }

    public string ValueString
    {
      get
      {
        if (IsDifferentValue)
          return Resources.DifferentValues;
        if (ShowDomainCodeDescription && _domain?.HasCodedValueDomain == true)
        {
          var coded = _domain.CodedValues?.FirstOrDefault(c => Equals(c.Value, Value));
          if (coded != null)
            return coded.Description;
        }
        if (documentRef != null && IsProvenanceSourceProperty)
          return documentRef.ToString();
        if (Value == null || Value == DBNull.Value)
          return Resources.Null;
        if (Utilities.GetValueStringIfValueIsTemporalType(Value, SelectedDataType?.FieldType, out var s))
          return s;
        return Value.ToString();
      }
    }

    public bool IsDirty { get => _isDirty; set => SetProperty(ref _isDirty, value); }
    public bool IsEditing { get => _isEditing; private set => SetProperty(ref _isEditing, value); }
    public bool IsDeleted { get => _isDeleted; set => SetProperty(ref _isDeleted, value); }
    public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }
    public bool IsEditable { get => _isEditable; set => SetProperty(ref _isEditable, value); }
    public bool IsDifferentDomains { get => _isDifferentDomains; set => SetProperty(ref _isDifferentDomains, value); }
    public Visibility TotalVisibility { get => _totalVisibility; set => SetProperty(ref _totalVisibility, value); }

    public bool IsDifferentValue
    {
      get => _isDifferentValue;
      set
      {
        if (SetProperty(ref _isDifferentValue, value))
          NotifyPropertyChanged(nameof(ValueString));
      }
    }

    public bool ShowDomainCodeDescription
    {
      get => _showDomainCodeDescription;
      set
      {
        if (SetProperty(ref _showDomainCodeDescription, value))
          NotifyPropertyChanged(nameof(ValueString));
      }
    }

    /// <summary>
    /// A value the data model requires (or does not let be null) that is empty.
    /// </summary>
    public bool HasErrors => !IsDeleted && (IsRequired || !IsNullAllowed) && (Value == null || Value == DBNull.Value);

    public Uri Hyperlink => _hyperlink;
    public bool HasHyperlink => _hyperlink != null;

    /// <summary>
    /// The displayed text read as an absolute address, when the security options let it open.
    /// </summary>
    public void UpdateHyperlink()
    {
      _hyperlink = Uri.TryCreate(ValueString, UriKind.Absolute, out var uri) && TableHyperlinkHelper.IsSafeUri(uri, true) ? uri : null;
      NotifyPropertyChanged(nameof(Hyperlink));
      NotifyPropertyChanged(nameof(HasHyperlink));
    }

    public void InitializeDomain(DomainDataHolder domain)
    {
      _domain = domain;
      NotifyPropertyChanged(nameof(ValueString));
    }

    /// <summary>
    /// Sets the value the row starts from: not dirty, and what a forced cancel goes back to.
    /// </summary>
    public void InitValue(object value)
    {
      _originalValue = value;
      SetProperty(ref _value, value, nameof(Value));
      IsDirty = false;
      OnValueChanged();
    }

    /// <summary>
    /// After the edits are applied: the current value becomes the starting one.
    /// </summary>
    public void Reset()
    {
      _originalValue = _value;
      IsDirty = false;
      IsDeleted = false;
      IsNewInstance = false;
      IsEditing = false;
    }

    public void BeginEdit()
    {
      if (_isEditing)
        return;
      _editStartValue = _value;
      IsEditing = true;
    }

    public void EndEdit()
    {
      if (!_isEditing)
        return;
      IsEditing = false;
      if (!Equals(_value, _editStartValue))
        IsDirty = true;
    }

    public void CancelEdit()
    {
      var restore = ForceCancel ? _originalValue : _editStartValue;
      if (!ForceCancel && !_isEditing)
        return;
      IsEditing = false;
      SetProperty(ref _value, restore, nameof(Value));
      if (ForceCancel)
        IsDirty = false;
      OnValueChanged();
    }

    private void OnValueChanged()
    {
      NotifyPropertyChanged(nameof(ValueString));
      NotifyPropertyChanged(nameof(Date));
      NotifyPropertyChanged(nameof(HasErrors));
      UpdateHyperlink();
    }
  }
}
