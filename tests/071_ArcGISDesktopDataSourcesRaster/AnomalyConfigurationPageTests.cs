using System;
using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class AnomalyConfigurationPageTests
  {
    internal class AnomalyData : TargetDetectionWizardData, IAnomalyDetectionWizardData
    {
      public string DIAToolInputImage { get; set; }
      public string DIAToolOutputRaster { get; set; }
    }

    // A wizard that hands out its data and, once asked to, runs what it is given to run while busy.
    public class BusyWizard : DispatchProxy
    {
      internal IWizardData Data;
      internal bool RunBusyWork;
      protected override object Invoke(MethodInfo targetMethod, object[] args)
      {
        if (targetMethod.Name == "get_WizardData")
          return Data;
        if (targetMethod.Name == "RunWithBusyStateAsync" && RunBusyWork)
          return ((Delegate)args[0]).DynamicInvoke();
        return null;
      }
    }

    // The anomaly detection configuration page: a trimmed input image makes it valid; moving on with all
    // bands and no processing extent hands the image to the detection as it is, named by its file.
    [Fact]
    public async Task AllBandsWithoutExtentHandTheImageOnAsItIs()
    {
      var data = new AnomalyData();
      var host = DispatchProxy.Create<IWizard, BusyWizard>();
      ((BusyWizard)(object)host).Data = data;
      var page = new ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.ConfigurationViewModel(host);

      page.Settings.InputImage = " /data/scene1.tif ";
      Assert.Equal("/data/scene1.tif", (string)page.Settings.InputImage);
      Assert.True(page.IsValid);

      ((BusyWizard)(object)host).RunBusyWork = true;
      Assert.True(await page.OnBeforeWizardMovingToNextPageAsync());
      Assert.Equal("/data/scene1.tif", data.DIAToolInputImage);
      Assert.Equal("scene1", data.InputImageName);
    }
  }
}
