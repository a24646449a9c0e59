using System.Threading.Tasks;
using System.Windows.Controls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass
{
  /// <summary>
  /// The dock pane that runs the create feature class wizard for a workspace item: once initialized with the item,
  /// it builds the wizard's model and control; when the wizard completes the pane hides.
  /// </summary>
  internal class CreateFeatureClassDockPaneViewModel : DockPane
  {
    protected UserControl _usercontrol;
    protected CreateFeatureClassWizardModel _wizardData;
    private Item _projectItem;

    public CreateFeatureClassDockPaneViewModel()
    {
    }

    /// <summary>Set once the pane has a workspace item and a model; the wizard's control is built only then.</summary>
    protected bool PassedInitialization { get; private set; }

    protected virtual CreateFeatureClassWizardModel CreateWizardModel()
    {
      return new CreateFeatureClassWizardModel(_projectItem);
    }

    public virtual UserControl WizardContent
    {
      get
      {
        if (_usercontrol == null && PassedInitialization)
        {
          _usercontrol = FrameworkApplication.GetWizardControl("esri_geodatabase_createFeatureClassWizard", _wizardData, OnComplete);
        }
        if (_wizardData != null)
        {
          _wizardData.WizardContent = _usercontrol;
        }
        return _usercontrol;
      }
    }

    /// <summary>
    /// Starts the wizard over for the workspace item; a name given starts the new class from it.
    /// </summary>
    public Task Initialize(Item workspaceItem, string existingFeatureClassName = null)
    {
      _projectItem = workspaceItem;
      _usercontrol = null;
      _wizardData = CreateWizardModel();
      if (!string.IsNullOrEmpty(existingFeatureClassName))
      {
        _wizardData.Name = existingFeatureClassName;
      }
      PassedInitialization = workspaceItem != null;
      NotifyPropertyChanged(nameof(WizardContent));
      return Task.CompletedTask;
    }

    /// <summary>The wizard ended (finished or cancelled): the pane hides and the next run starts over.</summary>
    protected void OnComplete(bool completed)
    {
      PassedInitialization = false;
      _usercontrol = null;
      _wizardData = null;
      Hide();
    }
  }
}
