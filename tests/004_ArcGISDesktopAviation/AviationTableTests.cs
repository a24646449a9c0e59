using System.Reflection;
using ArcGIS.Desktop.Aviation;
using ArcGIS.Desktop.Aviation.Utilities;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using Xunit;

namespace Tests.ArcGISDesktopAviation
{
  public class AviationTableTests
  {
    public class ChartingService : DispatchProxy
    {
      public int FieldReads;
      protected override object Invoke(MethodInfo method, object[] args)
      {
        Assert.Equal("GetTableFieldsFromConnection", method.Name);
        FieldReads++;
        return new[] { "aero.ATSRoute.NAME", "aero.ATSRoute.TYPE" };
      }
    }

    // Job: a connected table reads its fields once through the charting service, then answers from its cache.
    [Fact]
    public void FieldsAreReadOnceThroughTheChartingService()
    {
      var service = DispatchProxy.Create<ServiceContracts.IAviationChartingService, ChartingService>();
      ServiceManager.Register(service);
      try
      {
        var table = new AviationTable("ATSRoute", "<conn/>");
        Assert.Equal(new[] { "NAME", "TYPE" }, System.Array.ConvertAll(table.GetFields().GetAwaiter().GetResult(), f => f.Name));
        table.GetFields().GetAwaiter().GetResult();
        Assert.Equal(1, ((ChartingService)(object)service).FieldReads);
        Assert.True(table.ContainsField("aero.ATSRoute.TYPE"));
      }
      finally
      {
        ServiceManager.Register<ServiceContracts.IAviationChartingService>(null);
      }
    }

    // Job: a workspace whose reply lists no datasets (an empty geodatabase) answers its queries with empty lists.
    [Fact]
    public void WorkspaceWithoutDatasetsAnswersWithEmptyLists()
    {
      // InitializeAsync builds the workspace this way when the reply has no "DATASETS" entry.
      var workspace = (AviationWorkspace)typeof(AviationWorkspace)
        .GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, new[] { typeof(string), typeof(INativePropertySet) })
        .Invoke(new object[] { "<conn/>", null });

      Assert.Empty(workspace.GetDatasets());
      Assert.Empty(workspace.MissingExpectedDatasets);
    }
  }
}
