// Written for this repo from its callers (the first commit lacks it): the chart that a chart pane
// shows, found by the layer or table that holds its definition and by the chart's name there.
// Its reading and writing of the definition go through the charts service, which waits on the
// mapping part's service declarations; only the members that compiled callers use stand here.
namespace ArcGIS.Desktop.Charts
{
  public class Chart
  {
    private readonly string _layerURI;
    private readonly string _chartName;

    public Chart(string layerURI, string chartName)
    {
      _layerURI = layerURI;
      _chartName = chartName;
    }

    public string LayerURI => _layerURI;

    public string ChartName => _chartName;
  }
}
