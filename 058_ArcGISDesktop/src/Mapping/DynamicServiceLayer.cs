using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A layer that draws a map service; its sublayers are its layers.</summary>
  public class DynamicServiceLayer : ServiceLayer
  {
    internal DynamicServiceLayer() { }
  }
}
