namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// A linear unit in the form the CIM and the engine exchange it (a page's units, a display
  /// unit's): its well-known ID and text and the meters in one unit.
  /// </summary>
  public class LinearUnit : Unit
  {
  }
}
