namespace ArcGIS.Core.Arcade
{
  /// <summary>
  /// The context an Arcade expression runs in: which profile variables it gets and what it may
  /// return.
  /// </summary>
  public enum ArcadeProfile
  {
    Alias,
    AttributeRuleCalculation,
    AttributeRuleConstraint,
    AttributeRuleValidation,
    CalculateField,
    Charts,
    FieldMapping,
    GeoAnalytics,
    Labeling,
    Layout,
    MeasureVisualization,
    ModelBuilder,
    Popup,
    PopupElementVoxel,
    PopupVoxel,
    Tasks,
    Visualization,
    None
  }
}
