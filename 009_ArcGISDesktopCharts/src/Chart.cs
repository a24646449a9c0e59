using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ServiceManager = ArcGIS.Desktop.Internal.Framework.Utilities.ServiceManager;

// Written for this repo from its callers (the first commit lacks it): the chart that a chart pane
// shows, found by the layer or table that holds its definition and by the chart's name there.
// Its edits go through the charts service, which keeps the chart being edited and writes it into
// the layer or table definition on commit; the definition is read back from there.
namespace ArcGIS.Desktop.Charts
{
  public partial class Chart
  {
    private readonly string _layerURI;
    private readonly string _chartName;
    private IChartsService _service;

    public Chart(string layerURI, string chartName)
    {
      _layerURI = layerURI;
      _chartName = chartName;
    }

    public string LayerURI => _layerURI;

    public string ChartName => _chartName;

    /// <summary>The chart as its layer or table definition holds it (as last committed); null when it holds none of that name.</summary>
    public async Task<CIMChart> getCIMChartAsync()
    {
      var member = await (FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule).GetMapMemberAsync(_layerURI);
      return await QueuedTask.Run(() => ((member as Layer)?.GetDefinition()?.Charts ?? (member as StandaloneTable)?.GetDefinition()?.Charts)
        ?.FirstOrDefault(chart => chart.Name == _chartName));
    }

    /// <summary>Hands the edited definition to the charts service and, unless alsoCommit is false, commits it.</summary>
    public async Task updateCIMChart(CIMChart cimChart, bool alsoCommit = true)
    {
      await SetPropAsync("CIMChart", cimChart.ToXml());
      if (alsoCommit)
        await CommitAsync();
    }

    /// <summary>Has the charts service write the chart into its layer or table definition.</summary>
    public Task CommitAsync(bool saveAs = false) => QueuedTask.Run(() =>
    {
      Service.SetProp("SaveAs", saveAs.ToString());
      Service.CommitChanges();
    });

    // The hints that the service hands back (to ChartsModule) with the change the next commit makes.
    public Task setDataChanged(bool dataChanged) => SetPropAsync("HintDataChanged", dataChanged.ToString());

    public Task setNoFireOnChartPropertiesChanged(bool noFire) => SetPropAsync("NoFire", noFire.ToString());

    public Task setUpdateCimOnlyChanged(bool updateCimOnly) => SetPropAsync("UpdateCimOnly", updateCimOnly.ToString());

    /// <summary>Tells the next commit whether the categories' sort changed (ChartsModule reads the hint as chartSorted).</summary>
    public Task setChartSorted(bool chartSorted) => SetPropAsync("HintChartSorted", chartSorted.ToString());

    /// <summary>The distinct values of a field (or of an expression, as its CIM XML) over the chart's layer or table.</summary>
    public Task<string[]> getUniqueValuesAsync(string fieldName) => QueuedTask.Run(() => Service.QueryUniqueValues(fieldName));

    /// <summary>Whether the chart's data is queried in its database (the pages then offer what that engine computes).</summary>
    public Task<bool> getIsDBMSEngineEnabledAsync() => QueuedTask.Run(() => Service.IsDBMSEngineEnabled());

    /// <summary>The type that an Arcade expression returns over the chart's layer or table, and whether the service could tell it.</summary>
    public Task<(FieldType, bool)> getExpressionReturnTypeAsync(string expression) => QueuedTask.Run(() =>
    {
      try
      {
        return (Service.QueryExpressionReturnType(expression), true);
      }
      catch (System.Runtime.InteropServices.COMException)
      {
        return (FieldType.String, false);
      }
    });

    private IChartsService Service =>
      _service ??= ServiceManager.Find<IChartsModuleService>().GetChartsService(Project.Current.GetID(), _layerURI, _chartName);

    private Task SetPropAsync(string prop, string value) => QueuedTask.Run(() => Service.SetProp(prop, value));
  }
}
