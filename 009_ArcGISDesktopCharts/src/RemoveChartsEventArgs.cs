/*
 * Lists charts to remove as two arrays, layer URIs and chart names, stored and returned by
 * reference without copying.
 */
namespace ArcGIS.Desktop.Charts
{
  internal sealed class RemoveChartsEventArgs : System.EventArgs
  {
    private string[] _layerURIs;
    private string[] _chartNames;
    public RemoveChartsEventArgs(string[] layerURIs, string[] chartNames)
    {
      _layerURIs = layerURIs;
      _chartNames = chartNames;
    }

    internal string[] LayerURIs => _layerURIs;
    internal string[] ChartNames => _chartNames;
  }
}
