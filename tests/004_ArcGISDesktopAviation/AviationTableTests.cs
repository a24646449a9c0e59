using System.Reflection;
using ArcGIS.Desktop.Aviation;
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
  }
}
