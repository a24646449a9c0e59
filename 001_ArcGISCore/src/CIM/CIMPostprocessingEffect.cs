namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents an effect applied to a drawn scene after it is rendered, such as grain. The concrete effects derive from this class and write their own members.
  /// </summary>
  public abstract class CIMPostprocessingEffect : CIMObject
  {
  }
}
