namespace ArcGIS.Desktop.Mapping
{
  /// <summary>A sublayer of a WMS layer, one layer of the web map service.</summary>
  public sealed partial class WMSSubLayer : Layer
  {
    internal WMSSubLayer() { }
  }
}
