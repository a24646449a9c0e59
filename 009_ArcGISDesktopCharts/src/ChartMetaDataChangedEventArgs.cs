/*
 * Carries a metadata change for one chart, identified by layer URI and chart name, flagged by
 * whether the JS chart made it.
 */
namespace ArcGIS.Desktop.Charts
{
  internal class ChartMetaDataChangedEventArgs : System.EventArgs
  {
    private string _metaData;
    private string _layerURI;
    private string _chartName;
    private bool _bIsUpdatedFromJsChart;
    private string _option;
    public ChartMetaDataChangedEventArgs(string layerURI, 
      string chartName, 
      string metaData, 
      bool isUpdatedFromJsChart, 
      string option = "")
    {
      _layerURI = layerURI;
      _chartName = chartName;
      _metaData = metaData;
      _bIsUpdatedFromJsChart = isUpdatedFromJsChart;
      _option = option;
    }
    internal string MetaData => _metaData;

    internal string LayerURI => _layerURI;

    internal string ChartName => _chartName;

    internal bool IsUpdatedFromJsChart => _bIsUpdatedFromJsChart;

    internal string Option => _option;
  }
}
