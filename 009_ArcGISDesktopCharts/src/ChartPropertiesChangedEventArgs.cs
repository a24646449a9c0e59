/*
 * Carries a chart property change: the layer URI and chart name that identify the chart, its CIM
 * definition, and a set of hints naming what changed.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Charts
{
  internal class ChartPropertiesChangedEventArgs : System.EventArgs
  {
    private HashSet<ChartPropertiesChangedHint> _hints;
    private string _layerURI;
    private string _chartName;
    private ArcGIS.Core.CIM.CIMChart _chartCIM;

    public ChartPropertiesChangedEventArgs(string layerURI, 
      string chartName, 
      HashSet<ChartPropertiesChangedHint> hints,
      ArcGIS.Core.CIM.CIMChart chartCIM)
    {
      _layerURI = layerURI;
      _chartName = chartName;
      // The set is stored by reference, so later changes to the caller's set show through Hints.
      _hints = hints;
      _chartCIM = chartCIM;
    }

    internal HashSet<ChartPropertiesChangedHint> Hints => _hints;

    internal string LayerURI => _layerURI;

    internal string ChartName => _chartName;

    internal ArcGIS.Core.CIM.CIMChart ChartCIM => _chartCIM;
  }
}
