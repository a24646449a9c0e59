using System.ComponentModel;
using System.Reflection;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// A size property of a symbol view model (given by name, a double? in points or meters) shown in the
  /// symbol editor's units (page or real world, as the owner uses), or in the unit given.
  /// </summary>
  public class ValueWithUnits : PropertyChangedBase, IValueWithUnits
  {
    protected readonly IUnitHandler _owner;
    private readonly PropertyInfo _property;
    private readonly DisplayUnit _unit;

    public ValueWithUnits(IUnitHandler owner, string propertyName, DisplayUnit unit)
    {
      _owner = owner;
      _unit = unit;
      _property = owner.GetType().GetProperty(propertyName);
      if (owner is INotifyPropertyChanged notifier)
        notifier.PropertyChanged += (s, e) =>
        {
          if (e.PropertyName == propertyName)
            NotifyPropertyChanged(nameof(Value));
        };
    }

    /// <summary>The owner's value in the shown units (null when the owner's is, e.g. a mixed selection).</summary>
    public double? Value
    {
      get
      {
        var value = (double?)_property.GetValue(_owner);
        return value.HasValue ? ToShown(value.Value) : null;
      }
      set => _property.SetValue(_owner, value.HasValue ? FromShown(value.Value) : null);
    }

    public virtual string Units => _unit != null ? _unit.AbbreviationName : SymbolEditorUnits.Unit(_owner.UseRealWorldForSizes());

    protected virtual double ToShown(double value) => _unit != null
      ? GeodesyUtilities.GeodesyService.ConvertDistance(value, 109016, _unit.PECode)
      : SymbolEditorUnits.Convert(value, _owner.UseRealWorldForSizes());

    protected virtual double FromShown(double value) => _unit != null
      ? GeodesyUtilities.GeodesyService.ConvertDistance(value, _unit.PECode, 109016)
      : SymbolEditorUnits.ConvertBack(value, _owner.UseRealWorldForSizes());
  }

  /// <summary>
  /// A size property shown in one unit (by its PE code) whatever the symbol editor's units are.
  /// </summary>
  public class ValueWithStaticUnits : ValueWithUnits
  {
    private readonly int _unitPECode;

    public ValueWithStaticUnits(IUnitHandler owner, string propertyName, int unitPECode) : base(owner, propertyName, null)
    {
      _unitPECode = unitPECode;
    }

    /// <summary>The abbreviation of the given unit.</summary>
    public override string Units => DisplayUnitEnvironment.GetEnvironment.GetDisplayUnit(_unitPECode, DisplayUnitType.Linear)?.AbbreviationName ?? string.Empty;

    protected override double ToShown(double value) => GeodesyUtilities.GeodesyService.ConvertDistance(value, 109016, _unitPECode);

    protected override double FromShown(double value) => GeodesyUtilities.GeodesyService.ConvertDistance(value, _unitPECode, 109016);
  }
}
