/*
 * View model for the details wizard page. After initialization it listens to WizardData and
 * recomputes IsValid whenever HasGeneralValidationErrors changes. The project name box receives
 * first focus.
 */
using System.ComponentModel;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Core
{
  internal class DetailsPageViewModel : NewPortalProjectWizardPageBase
  {
    #region Constructor
    public DetailsPageViewModel() 
    {
    }
    #endregion

    #region Public Members

    protected override FrameworkElement FirstFocusControl
    {
      get
      {
        return (((IView)this).View as DetailsPageView)?.ProjectNameTextBox;
      }
    }
    #endregion

    #region Overrides
    private void WizardData_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "HasGeneralValidationErrors")
      {
        // The page is valid only if both checks pass; for example, a folder error with a valid
        // name still gives false.
        this.IsValid = !this.WizardData.FolderValidationIsError && !this.WizardData.ProjectNameValidationIsError;
      }
    }

    protected override void OnInitialize()
    {
      base.OnInitialize();
      // WizardData must be set before OnInitialize, because the subscription dereferences it.
      this.WizardData.PropertyChanged += this.WizardData_PropertyChanged;
    }
    #endregion
  }
}
