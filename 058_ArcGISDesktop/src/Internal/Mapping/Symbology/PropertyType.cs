namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>The kind of editor a symbol property is shown with.</summary>
  public enum PropertyType
  {
    Boolean,
    Integer,
    Seed,
    PositiveDouble,
    SignedDoubleWithUnits,
    PositiveDoubleWithUnits,
    Percent,
    Angle,
    Dash,
    Enumerator
  }
}
