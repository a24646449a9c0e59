namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Represents an effect of the camera that draws a scene, such as depth of field. The concrete effects derive from this class and write their own members.
  /// </summary>
  public abstract class CIMCameraEffect : CIMObject
  {
  }
}
