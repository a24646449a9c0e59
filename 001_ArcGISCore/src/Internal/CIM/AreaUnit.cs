namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// An area unit in the form the CIM and the engine exchange it: its well-known ID and text and
  /// the square meters in one unit.
  /// </summary>
  public class AreaUnit : Unit
  {
  }
}
