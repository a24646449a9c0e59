using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  /// <summary>
  /// A field of a locator definition's property (an input address field, an alias field): its name, whether it
  /// must be mapped, and its value. With a domain, Value is the label shown and RawValue the value the
  /// definition holds; ParsedValue is the value split at ';' (the alternative names of an input field).
  /// </summary>
  public class LocatorField : PropertyChangedBase
  {
    private string _value;
    private ObservableCollection<DomainValue> _rawDomain = new ObservableCollection<DomainValue>();
    private ObservableCollection<string> _domain = new ObservableCollection<string>();
    private ObservableCollection<row_item> _parsedValue = new ObservableCollection<row_item>();

    public LocatorField(string name, string value, bool isRequired)
    {
      Name = name;
      IsRequired = isRequired;
      _value = value ?? string.Empty;
      foreach (string part in _value.Split(';').Where(p => p.Length > 0))
        _parsedValue.Add(new row_item(part));
    }

    /// <summary>A field of a participating locator mapped to a composite's input field: its size and always-expand name too.</summary>
    public LocatorField(string name, string value, bool isRequired, string size, string alwaysExpandName)
      : this(name, value, isRequired)
    {
      Size = size;
      AlwaysExpandName = alwaysExpandName;
    }

    public string Name { get; }

    public string Size { get; }

    public string AlwaysExpandName { get; }

    /// <summary>True for a required field mapped to none of the composite's input fields.</summary>
    public bool InvalidFieldMapping => IsRequired && (string.IsNullOrEmpty(RawValue) || RawValue == "<None>");

    public bool IsRequired { get; }

    /// <summary>The value shown: a label of the domain when the field has one.</summary>
    public string Value
    {
      get { return _value; }
      set
      {
        if (SetProperty(ref _value, value, () => Value))
          NotifyPropertyChanged(() => RawValue);
      }
    }

    /// <summary>The value written to the definition: the domain value whose label is shown, else the value as it is.</summary>
    public string RawValue => _rawDomain?.FirstOrDefault(d => d.Label == _value)?.Value ?? _value;

    /// <summary>The labels of the domain, in its order.</summary>
    public ObservableCollection<string> Domain => _domain;

    public ObservableCollection<DomainValue> RawDomain => _rawDomain;

    /// <summary>The value's parts, one row each.</summary>
    public ObservableCollection<row_item> ParsedValue => _parsedValue;

    /// <summary>Takes the domain of the field's choices; a value that is one of its values is shown by its label.</summary>
    public void SetRawDomain(ObservableCollection<DomainValue> rawDomain)
    {
      _rawDomain = rawDomain ?? new ObservableCollection<DomainValue>();
      _domain = new ObservableCollection<string>(_rawDomain.Select(d => d.Label));
      var current = _rawDomain.FirstOrDefault(d => d.Value == _value);
      if (current != null)
        _value = current.Label;
      NotifyPropertyChanged(() => RawDomain);
      NotifyPropertyChanged(() => Domain);
      NotifyPropertyChanged(() => Value);
    }

    /// <summary>One part of the value.</summary>
    public class row_item : PropertyChangedBase
    {
      private string _name;

      public row_item(string name)
      {
        _name = name;
      }

      public string Name
      {
        get { return _name; }
        set { SetProperty(ref _name, value, () => Name); }
      }
    }
  }
}
