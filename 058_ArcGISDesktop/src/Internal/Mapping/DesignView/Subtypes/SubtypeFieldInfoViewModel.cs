using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView
{
  /// <summary>One field of one subtype in the subtypes view: its default value and domain in that subtype.</summary>
  internal class SubtypeFieldInfoViewModel : ViewModelBase
  {
    /// <summary>Reads the field's default value and domain in the subtype from the table's definition.</summary>
    public SubtypeFieldInfoViewModel(Field field, Subtype subtype, bool isSubtypeField)
      : this(field.Name, (esriFieldType)(int)field.FieldType, field.GetDefaultValue(subtype), field.GetDomain(subtype) as CodedValueDomain, isSubtypeField)
    {
      DomainName = field.GetDomain(subtype)?.GetName();
    }

    public SubtypeFieldInfoViewModel(string fieldName, esriFieldType dataType, object defaultValue, CodedValueDomain codedDomain, bool isSubtypeField)
    {
      FieldName = fieldName;
      DataType = dataType;
      IsSubtypeField = isSubtypeField;
      DefaultValue = new SubtypeDefaultValue(defaultValue);
      if (codedDomain != null)
      {
        foreach (var pair in codedDomain.GetCodedValuePairs())
          DefaultValue.Items.Add(new ComboBoxPairs(pair.Key, pair.Value));
      }
    }

    public string FieldName { get; }

    public esriFieldType? DataType { get; }

    public string DomainName { get; set; }

    /// <summary>The subtype field itself shows its subtype's code and is not edited here.</summary>
    public bool IsSubtypeField { get; }

    public bool ReadOnly { get; set; }

    public SubtypeDefaultValue DefaultValue { get; }

    /// <summary>The range the value editor allows; the template selector fills it for small integer and single fields.</summary>
    public object MinValue { get; set; }

    public object MaxValue { get; set; }
  }

  /// <summary>A subtype field's default value; a field with a coded value domain picks it from the domain's codes.</summary>
  internal class SubtypeDefaultValue : ViewModelBase
  {
    private object _value;

    public SubtypeDefaultValue(object value) => _value = value;

    public object Value
    {
      get => _value;
      set => SetProperty(ref _value, value, () => Value);
    }

    public System.Collections.ObjectModel.ObservableCollection<ComboBoxPairs> Items { get; } = new System.Collections.ObjectModel.ObservableCollection<ComboBoxPairs>();

    public bool ShowCombo => Items.Count > 0;
  }
}
