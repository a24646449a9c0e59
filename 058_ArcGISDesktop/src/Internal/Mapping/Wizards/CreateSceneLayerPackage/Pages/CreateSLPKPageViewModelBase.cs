using System.Linq.Expressions;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Wizards.CreateSceneLayerPackage.Pages
{
  /// <summary>
  /// Base for the wizard pages; every page shares the one model held in the wizard's Data.
  /// </summary>
  internal class CreateSLPKPageViewModelBase : WizardPage
  {
    private bool _isPageValid;
    public CreateSceneLayerPackageWizardModel WizardContent
    {
      get
      {
        // Direct cast: Data holding any other type throws InvalidCastException.
        return (CreateSceneLayerPackageWizardModel)this.Data;
      }
      set
      {
        this.Data = value;
        this.NotifyPropertyChanged("WizardContent");
      }
    }
    #region Wizard Validation Methods
    /// <summary>
    /// Gets or sets whether the wizard page is valid based on data validation within the page.
    /// </summary>
    public override bool IsValid
    {
      get
      {
        return _isPageValid;
      }
      set
      {
        // The tooltip is refreshed only when validity actually changes.
        if (SetProperty(ref _isPageValid, value, () => IsValid))
          SetValidationToolTip();
      }
    }
    /// <summary>
    /// Use this method in derrived classes to create an appropriate message
    /// to be used as the tooltip for disabled Next and Complete buttons when IsValid == false.
    /// </summary>
    protected virtual void SetValidationToolTip() {}
    #endregion Wizard Validation Methods

  }
}
