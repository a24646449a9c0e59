/*
 * View model for the toolbox wizard page. It supplies the help id and the text box that gets first
 * focus to its base class. When initialized, it starts invalid and then recomputes IsValid from
 * the config view model's toolbox validation state. Its reset command is enabled only while the
 * toolbox is unlocked. Reset sets Toolbox to the custom path if there is one, otherwise to an
 * empty string.
 */
using System.ComponentModel;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Utilities;
using System.Windows;

namespace ArcGIS.Desktop.Core
{
  internal class DefaultToolboxPageViewModel : NewPortalProjectWizardPageBase
  {

    #region Constructor
    public DefaultToolboxPageViewModel()
    {
      // The can-execute delegate reads ToolboxIsUnlocked each time the command is queried, so
      // enablement follows the current lock state.
      this._resetCommand = new RelayCommand(() => ResetCommandExecute(), () => ResetCommandCanExecute());
    }
    #endregion

    #region Private Members

    #region Commands
    private RelayCommand _resetCommand;
    #endregion 

    #endregion

    #region Public Members

    protected override string HelpContextId
    {
      get
      {
        return "120005019";
      }
    }

    #region Commands
    /// <summary>
    /// Command for Resetting the toolbox
    /// </summary>
    public RelayCommand ResetCommand
    {
      get
      {
        return this._resetCommand;
      }
      set
      {
        this.SetProperty(ref this._resetCommand, value, "ResetCommand");
      }
    }
    #endregion

    protected override FrameworkElement FirstFocusControl
    {
      get
      {
        // Yields null until a DefaultToolboxPageView is attached as the view.
        return (((IView)this).View as DefaultToolboxPageView)?.ToolboxTextBox;
      }
    }


    protected override void OnInitialize()
    {
      base.OnInitialize();
      // Requires WizardData and its PortalProjectConfigViewModel to be set before OnInitialize
      // runs, or this line throws.
      this.WizardData.PortalProjectConfigViewModel.PropertyChanged += this.WizardData_PropertyChanged;

      //Do not allow finish if there are already null/empty entries.
      this.IsValid = false;
    }

    void WizardData_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only this property name triggers a recheck; the value itself is read from
      // ToolboxValidationIsError.
      if (e.PropertyName == "HasProjectCreationModeValidationErrors")
      {
        this.IsValid = !this.WizardData.PortalProjectConfigViewModel.ToolboxValidationIsError;
      }
    }

    private bool ResetCommandCanExecute()
    {
      return this.WizardData.PortalProjectConfigViewModel.ToolboxIsUnlocked;
    }

    private void ResetCommandExecute()
    {
      // For example, a custom path of D:\tools\a.tbx is copied into Toolbox, while a null or empty
      // path clears Toolbox to "".
      if (!string.IsNullOrEmpty(ProjectUtil.PortalProjectToolboxCustomPath))
      {
        this.WizardData.PortalProjectConfigViewModel.Toolbox = ProjectUtil.PortalProjectToolboxCustomPath;
      }
      else
      {
        this.WizardData.PortalProjectConfigViewModel.Toolbox = string.Empty;
      }

    }
    #endregion
  }
}
