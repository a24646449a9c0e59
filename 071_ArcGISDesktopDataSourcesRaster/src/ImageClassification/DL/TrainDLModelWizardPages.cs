using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification.DL
{
  /// <summary>The deep learning training wizard's pages' shared data.</summary>
  internal abstract class TrainDLModelWizardPageBase : WizardPageBase
  {
    protected TrainDLModelWizardPageBase(IContentsProviderHost host, string uid, string title) : base(host, uid, title)
    {
      IsValid = true;
    }

    protected ITrainDLModelWizardData DLWizardData => HostIsWizard ? HostAsWizard.WizardData as ITrainDLModelWizardData : null;

    public override void OnWizardDataChanged() { }
  }

  /// <summary>First page: whether the model trains automatically (AutoDL) or with a chosen architecture.</summary>
  internal class TrainDLModelWizardConfigurationViewModel : TrainDLModelWizardPageBase
  {
    public TrainDLModelWizardConfigurationViewModel(IContentsProviderHost host)
      : base(host, "esri_deepLearning_TrainModelWizardConfiguration", "Configure") { }

    public bool TrainUsingAutoDL
    {
      get => DLWizardData?.TrainUsingAutoDL ?? true;
      set
      {
        if (DLWizardData != null)
          DLWizardData.TrainUsingAutoDL = value;
        NotifyPropertyChanged(nameof(TrainUsingAutoDL));
      }
    }
  }

  /// <summary>Second page: the training tool the configuration chose, opened in the geoprocessing pane; its output is the result.</summary>
  internal class TrainDLModelWizardGPToolViewModel : TrainDLModelWizardPageBase
  {
    internal const string c_AutoDLTool = "TrainUsingAutoDL_ia";
    internal const string c_TrainTool = "TrainDeepLearningModel_ia";

    public TrainDLModelWizardGPToolViewModel(IContentsProviderHost host)
      : base(host, "esri_deepLearning_TrainModelWizardGPTool", "Train") { }

    internal string ToolName => DLWizardData?.TrainUsingAutoDL != false ? c_AutoDLTool : c_TrainTool;

    public override Task OnBeforeActivateAsync()
    {
      Geoprocessing.OpenToolDialog(ToolName, null, null, false, OnToolEvent);
      return base.OnBeforeActivateAsync();
    }

    // A finished run's output model is the wizard's result.
    private void OnToolEvent(string eventName, object o)
    {
      if (eventName == "OnEndExecute" && o is IGPResult result && !result.IsFailed && DLWizardData != null)
        DLWizardData.TrainingResultPath = result.ReturnValue;
    }
  }

  /// <summary>Last page: the trained model's path.</summary>
  internal class TrainDLModelWizardResultsViewModel : TrainDLModelWizardPageBase
  {
    public TrainDLModelWizardResultsViewModel(IContentsProviderHost host)
      : base(host, "esri_deepLearning_TrainModelWizardResults", "Results") { }

    public string TrainingResultPath => DLWizardData?.TrainingResultPath ?? string.Empty;

    public override void OnWizardDataChanged() => NotifyPropertyChanged(nameof(TrainingResultPath));
  }
}
