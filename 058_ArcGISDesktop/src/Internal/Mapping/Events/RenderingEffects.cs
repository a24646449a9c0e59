using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.Events
{
  /// <summary>
  /// Visual effect event args
  /// </summary>
  public class VisualEffectEventArgs : RenderingEffectEventArgs
  {
    /// <summary>
    /// Args constructor
    /// </summary>
    public VisualEffectEventArgs(MapViewInternal mapView, bool oldUseEffect, bool newUseEffect, CIMVisualEffect oldEffect, CIMVisualEffect newEffect)
      : base(mapView, oldUseEffect, newUseEffect, oldEffect, newEffect)
    {

    }
  }

  /// <summary>
  /// Camera effect event args
  /// </summary>
  public class CameraEffectEventArgs : RenderingEffectEventArgs
  {
    /// <summary>
    /// Args constructor.
    /// </summary>
    public CameraEffectEventArgs(MapViewInternal mapView, bool oldUseEffect, bool newUseEffect, CIMCameraEffect oldEffect, CIMCameraEffect newEffect)
      : base(mapView, oldUseEffect, newUseEffect, oldEffect, newEffect)
    {

    }
  }
}
