using System.Numerics;

namespace com.esri.tool
{
  /// <summary>
  /// Service interface to allow other MapTools to draw 3d overlays that are managed by the Editor3D code.
  /// </summary>
  public interface IOverlay3D
  {
    /// <summary>
    /// Set the points that are drawn.
    /// </summary>
    /// <param name="points">the points to be drawn</param>
    void SetPoints(params Vector3[] points);

    /// <summary>
    /// Remove this overlay from the Editor3D overlay list, and dispose it. Needs to be called when the MapTool uses this overlay is deactivated. 
    /// </summary>
    void RemoveAndDispose();
  }
}
