namespace ArcGIS.Core.Data {
  /// <summary>
  /// All is 3. It is a separate value, not a combination of the other three.
  /// Session and Unknown are the design view's kinds (its rule type names and new reviewer rules); no file gives their numbers.
  /// </summary>
  public enum AttributeRuleType { Calculation, Constraint, Validation, All, Session = 3900, Unknown = 3901 }
}
