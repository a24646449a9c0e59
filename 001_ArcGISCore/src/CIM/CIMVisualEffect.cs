namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents a visual effect that restyles how a map or scene is drawn, such as black and white, halftone or watercolor. The concrete effects derive from this class and write their own members.
  /// </summary>
  public abstract class CIMVisualEffect : CIMObject
  {
  }
}
