using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>A property of a symbol part (a marker placement, an effect) shown in a property list.</summary>
  public interface IGenericProperty
  {
    object Source { get; }
    string PropertyName { get; }
    void SetOverrideHelper(LayerOverrideHelper layerOverrideHelper);
    void SetReadOnlyParent(ReadOnlyViewModelBase readOnlyParent);
    /// <summary>Enables the property only while the rule holds for the source's property (without a rule: while it is true).</summary>
    void SetIsEnabledProperty(object source, string propertyName, Func<object, bool> isEnabled);
  }

  /// <summary>
  /// The property of the source object by name (a CIM object or a view model), read and written
  /// through its value; the source's change of the property is passed on to the view.
  /// </summary>
  public class GenericProperty<T> : ReadOnlyViewModelBase, IGenericProperty, IUnitHandler
  {
    private readonly IUnitHandler _owner;
    private readonly PropertyInfo _property;
    private readonly List<Func<bool>> _isEnabledRules = new List<Func<bool>>();

    public GenericProperty(IUnitHandler owner, PropertyType propertyType, string label, object source, string propertyName)
    {
      _owner = owner;
      Type = propertyType;
      Label = label;
      Source = source;
      PropertyName = propertyName;
      _property = source?.GetType().GetProperty(propertyName);
      if (source is INotifyPropertyChanged notifier)
        notifier.PropertyChanged += (s, e) =>
        {
          if (e.PropertyName == propertyName)
            NotifyPropertyChanged(nameof(Value));
        };
    }

    public PropertyType Type { get; }
    public string Label { get; }
    public object Source { get; }
    public string PropertyName { get; }

    /// <summary>The choices of an enumerator: each value with its name.</summary>
    public IList<KeyValuePair<object, string>> Values { get; set; }
    public double? MinValue { get; set; }
    public double? MaxValue { get; set; }
    public double? StepValue { get; set; }

    public LayerOverrideHelper LayerOverrideHelper { get; private set; }

    public T Value
    {
      get => ConvertTo(_property?.GetValue(Source), typeof(T)) is T value ? value : default;
      set
      {
        if (_property == null)
          return;
        _property.SetValue(Source, ConvertTo(value, _property.PropertyType));
        NotifyPropertyChanged(nameof(Value));
      }
    }

    /// <summary>A source's enum value read as another enum or its number, and back.</summary>
    private static object ConvertTo(object value, Type type)
    {
      if (value == null || type.IsInstanceOfType(value))
        return value;
      return type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    public bool IsEnabled => _isEnabledRules.All(rule => rule());

    public string Units => Type == PropertyType.SignedDoubleWithUnits || Type == PropertyType.PositiveDoubleWithUnits
      ? SymbolEditorUnits.Unit(UseRealWorldForSizes())
      : string.Empty;

    public static IGenericProperty GetProperty(IEnumerable<IGenericProperty> properties, object source, string propertyName) =>
      properties?.FirstOrDefault(p => ReferenceEquals(p.Source, source) && p.PropertyName == propertyName);

    public void SetOverrideHelper(LayerOverrideHelper layerOverrideHelper)
    {
      LayerOverrideHelper = layerOverrideHelper;
      NotifyPropertyChanged(nameof(LayerOverrideHelper));
    }

    public void SetIsEnabledProperty(object source, string propertyName, Func<object, bool> isEnabled)
    {
      var property = source?.GetType().GetProperty(propertyName);
      if (property == null)
        return;
      _isEnabledRules.Add(() =>
      {
        var value = property.GetValue(source);
        return isEnabled != null ? isEnabled(value) : value is bool b && b;
      });
      if (source is INotifyPropertyChanged notifier)
        notifier.PropertyChanged += (s, e) =>
        {
          if (e.PropertyName == propertyName)
            NotifyPropertyChanged(nameof(IsEnabled));
        };
      NotifyPropertyChanged(nameof(IsEnabled));
    }

    #region IUnitHandler
    public void UnitChanged()
    {
      NotifyPropertyChanged(nameof(Units));
      NotifyPropertyChanged(nameof(Value));
    }

    public bool? UseRealWorldForSizes() => _owner?.UseRealWorldForSizes();
    #endregion
  }
}
