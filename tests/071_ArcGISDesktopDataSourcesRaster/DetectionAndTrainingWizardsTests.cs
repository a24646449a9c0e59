using System.Reflection;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.ImageClassification.DL;
using ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis;
using ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis.TD;
using Xunit;

namespace Tests.DataSourcesRaster
{
  public class DetectionAndTrainingWizardsTests
  {
    // A wizard that only hands out its data (what the pages read of their host).
    public class WizardHost : DispatchProxy
    {
      internal IWizardData Data;
      protected override object Invoke(MethodInfo targetMethod, object[] args) =>
        targetMethod.Name == "get_WizardData" ? Data : null;
    }

    private static IWizard Wizard(IWizardData data)
    {
      var host = DispatchProxy.Create<IWizard, WizardHost>();
      ((WizardHost)(object)host).Data = data;
      return host;
    }

    // The target detection pages read the wizard's shared data on each change: the thematic page
    // applies only when a thematic output is asked for, and the thresholds must cover every target.
    [Fact]
    public void TargetDetectionPagesFollowTheWizardData()
    {
      var data = new TargetDetectionWizardData();
      var host = Wizard(data);
      var thematic = new DefineThematicRasterViewModel(host);
      var thresholds = new ThresholdSetterViewModel(host);

      data.DefineThematicOutput = true;
      thematic.OnWizardDataChanged();
      Assert.True(thematic.Applies);
      Assert.False(thematic.IsValid);
      data.ThematicRaster = "targets.tif";
      thematic.OnWizardDataChanged();
      Assert.True(thematic.IsValid);

      data.TargetNames = new[] { "roof", "road" };
      data.TargetThresholds = new[] { 0.1 };
      thresholds.OnWizardDataChanged();
      Assert.False(thresholds.IsValid);
      data.TargetThresholds = new[] { 0.1, 0.2 };
      thresholds.OnWizardDataChanged();
      Assert.True(thresholds.IsValid);
    }

    // The training page runs the tool the configuration chose: automatic training unless turned off.
    [Fact]
    public void TrainingToolFollowsTheConfiguration()
    {
      var host = Wizard(new TrainDLModelWizardData());
      var config = new TrainDLModelWizardConfigurationViewModel(host);
      var tool = new TrainDLModelWizardGPToolViewModel(host);

      Assert.Equal(TrainDLModelWizardGPToolViewModel.c_AutoDLTool, tool.ToolName);
      config.TrainUsingAutoDL = false;
      Assert.Equal(TrainDLModelWizardGPToolViewModel.c_TrainTool, tool.ToolName);
    }
  }
}
