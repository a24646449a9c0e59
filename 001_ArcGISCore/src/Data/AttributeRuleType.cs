namespace ArcGIS.Core.Data {
  /// <summary>
  /// All is 3. It is a separate value, not a combination of the other three.
  /// </summary>
  public enum AttributeRuleType { Calculation, Constraint, Validation, All }
}
