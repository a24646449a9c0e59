namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  /// <summary>
  /// A symbol property's value shown with the units it is given in (a line's width, an effect's strength).
  /// </summary>
  public interface IValueWithUnits
  {
  }
}
