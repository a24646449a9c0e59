namespace ArcGIS.Desktop.Mapping
{
  /// <summary>What a procedural symbol's rule package describes of itself (ISymbolFactory.GetRulePackageDescription).</summary>
  public sealed class RulePackageDescription
  {
    internal RulePackageDescription() { }
  }
}
