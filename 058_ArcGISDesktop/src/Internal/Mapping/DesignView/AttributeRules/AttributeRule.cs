using ArcGIS.Desktop.Internal.DesktopService;
using AttributeRuleType = ArcGIS.Core.Data.AttributeRuleType;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
  /// <summary>A rule as the design view keeps it apart from the engine (the rule a view model is made from).</summary>
  internal class AttributeRule
  {
    public string Name { get; set; }
    public AttributeRuleType Type { get; set; }
    public string Description { get; set; }
    public string Expression { get; set; }
    public long ErrorNumber { get; set; }
    public string ErrorMessage { get; set; }
    public bool Exclude { get; set; }
    public bool Batch { get; set; }
    public int Severity { get; set; }
    public bool Insert { get; set; }
    public bool Update { get; set; }
    public bool Delete { get; set; }
    public INativePropertySet CheckParameters { get; set; }

    /// <summary>The check parameters kept as text (the XML of a property set), read when <see cref="CheckParameters"/> is not set.</summary>
    public string CheckParametersAsString { get; set; }
  }
}
