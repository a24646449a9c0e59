using System;
using System.Linq.Expressions;
using System.Windows.Controls;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.Wizards.CreateSceneLayerPackage
{
  /// <summary>
  /// Dock pane hosting the scene layer package wizard; it clears itself when the project or
  /// application closes.
  /// </summary>
  internal class CreateSceneLayerPackageDockPaneViewModel : DockPane
  {
    private CreateSceneLayerPackageWizardModel _wizardData;
    private UserControl _usercontrol;

    public CreateSceneLayerPackageDockPaneViewModel()
    {
      ApplicationClosingEvent.Subscribe(ClearPane);
      ProjectClosingEvent.Subscribe(ClearPane);
    }

    /// <summary>
    /// Must run before WizardContent is read; a fresh model also drops any control built for the
    /// previous model.
    /// </summary>
    protected internal void Initialize()
    {
      //Hook up model
      _wizardData = new CreateSceneLayerPackageWizardModel();
      _usercontrol = null;
    }

    /// <summary>
    /// Get the Wizard Control
    /// </summary>
    public UserControl WizardContent
    {
      get
      {
        // Built lazily and only once the model found its geoprocessing helper; otherwise this
        // returns null and the pane shows nothing.
        if (_usercontrol == null && PassedInitialization)
        {
          _usercontrol = ArcGIS.Desktop.Internal.Framework.FrameworkApplication.GetWizardControl("esri_mapping_createSceneLayerPackage_Wizard", 
            _wizardData, OnComplete);
        }
        return _usercontrol;
      }
    }

    /// <summary>
    /// indicator to determine if the wizard model passed initialization
    /// </summary>
    public bool PassedInitialization
    {
      get
      {
        if (_wizardData == null)
          return false;

        return _wizardData.IsWizardInitialized;
      }
    }

    /// <summary>
    /// Delegate method for the wizard control when finished
    /// </summary>
    /// <param name="success"></param>
    private async void OnComplete(bool success)
    {
      // if success  - run geoprocessing tool
      if (success)
      {
        await _wizardData.Run_GPTool();
      }
      else
      {
        Hide();
      }
    }

    /// <summary>
    /// Notify when dockpane is in focus
    /// </summary>
    /// <param name="isActive"></param>
    protected override void OnActivate(bool isActive)
    {
      if (isActive)
      {
        // Re-reads WizardContent so a pane reopened after OnHidden rebuilds its control.
        this.NotifyPropertyChanged(() => WizardContent);
      }
    }
    /// <summary>
    /// Dropping both references means the next showing needs Initialize again, or
    /// PassedInitialization stays false.
    /// </summary>
    protected override void OnHidden()
    {
      _usercontrol = null;
      _wizardData = null;
    }

    /// <summary>
    ///  Cleanup the model data on shut down and upon project close event
    /// </summary>
    /// <param name="eventArgs">arguments when closing project/app ... not used in this case</param>
    /// <returns></returns>
    private System.Threading.Tasks.Task ClearPane(object eventArgs)
    {
      Hide();
      return System.Threading.Tasks.Task.FromResult(0);
    }
  }
}
