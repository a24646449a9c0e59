using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A layer that draws a service; its sublayers are the service's layers.</summary>
  public abstract class ServiceLayer : CompositeLayer
  {
    internal ServiceLayer() { }

    /// <summary>The service's URL, from the layer's service connection.</summary>
    public string URL => (GetDataConnection() as CIMAGSServiceConnection)?.URL;
  }
}
