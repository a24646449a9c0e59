using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// One attribute of a procedural symbol's rule package as the symbol's properties show it: its
  /// value type and what kind of value it holds (a color, a distance, an angle, a percentage), and
  /// how its values are limited; the template selectors pick its editor from these.
  /// </summary>
  public class RulePackageAttributeViewModel : PropertyChangedBase
  {
    private readonly IRulePackageAttribute _attribute;

    internal RulePackageAttributeViewModel(IRulePackageAttribute attribute)
    {
      _attribute = attribute;
    }

    public string Name => _attribute.GetName();

    /// <summary>The value type (the engine's type code).</summary>
    public CGAAttributeType Type => (CGAAttributeType)_attribute.GetType();

    public bool IsColor => _attribute.GetIsColor();

    public bool IsDistance => _attribute.GetIsDistance();

    public bool IsAngle => _attribute.GetIsAngle();

    public bool IsPercent => _attribute.GetIsPercent();

    /// <summary>Whether the values are free, within a numeric range or from a domain.</summary>
    public AttrRangeType RangeType => _attribute.GetRangeType();
  }

  /// <summary>
  /// A group of a rule package's attributes as the procedural symbol's properties list them; an
  /// imported rule (a rule package that the rule imports) is listed as a group of its own.
  /// </summary>
  public class RulePackageGroupViewModel : PropertyChangedBase
  {
    internal RulePackageGroupViewModel(string name, bool isImportedRule)
    {
      Name = name;
      IsImportedRule = isImportedRule;
    }

    public string Name { get; }

    public bool IsImportedRule { get; }
  }
}
