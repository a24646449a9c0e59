using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.ImageClassification.DL;
using ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis;
using ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.TD;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class DetectionAndTrainingWizardsTests
  {
    private sealed class Host : IRealHost
    {
      public void Close() { }
      public void SetTitle(string title) { }
      public void SetHelpContextID(string helpId) { }
    }

    // The target detection wizard builds its five pages; the data the pages share decides which of
    // them apply and when they are complete.
    [Fact]
    public async Task TargetDetectionPagesFollowTheWizardData()
    {
      var wizard = new TargetDetectionWizardViewModel();
      await wizard.InitializeAsync(new Host());
      Assert.Equal(5, wizard.Pages.Count);
      var data = (ITargetDetectionWizardData)wizard.WizardData;
      var thematic = wizard.Pages.OfType<DefineThematicRasterViewModel>().Single();
      var thresholds = wizard.Pages.OfType<ThresholdSetterViewModel>().Single();

      data.DefineThematicOutput = true;
      Assert.True(thematic.Applies);
      Assert.False(thematic.IsValid);
      data.ThematicRaster = "targets.tif";
      Assert.True(thematic.IsValid);

      data.TargetNames = new[] { "roof", "road" };
      data.TargetThresholds = new[] { 0.1 };
      Assert.False(thresholds.IsValid);
      data.TargetThresholds = new[] { 0.1, 0.2 };
      Assert.True(thresholds.IsValid);
    }

    // The training page runs the tool the configuration chose: automatic training unless turned off.
    [Fact]
    public async Task TrainingToolFollowsTheConfiguration()
    {
      var wizard = new TrainDLModelWizardViewModel();
      await wizard.InitializeAsync(new Host());
      var config = wizard.Pages.OfType<TrainDLModelWizardConfigurationViewModel>().Single();
      var tool = wizard.Pages.OfType<TrainDLModelWizardGPToolViewModel>().Single();

      Assert.Equal(TrainDLModelWizardGPToolViewModel.c_AutoDLTool, tool.ToolName);
      config.TrainUsingAutoDL = false;
      Assert.Equal(TrainDLModelWizardGPToolViewModel.c_TrainTool, tool.ToolName);
    }
  }
}
