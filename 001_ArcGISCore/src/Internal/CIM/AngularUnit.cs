namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// An angular unit in the form the CIM and the engine exchange it: its well-known ID and text
  /// and the radians in one unit.
  /// </summary>
  public class AngularUnit : Unit
  {
  }
}
