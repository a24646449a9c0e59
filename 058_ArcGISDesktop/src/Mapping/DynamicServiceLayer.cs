using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A layer that draws a map service; its sublayers are its layers.</summary>
  public class DynamicServiceLayer : CompositeLayer
  {
    internal DynamicServiceLayer() { }

    /// <summary>The service's URL, from the layer's service connection.</summary>
    public string URL => (GetDataConnection() as CIMAGSServiceConnection)?.URL;
  }
}
