/*
 * Plain model holding only a settable BaseWizardViewModel reference.
 */
namespace ArcGIS.Desktop.BusinessAnalyst.Common.Wizard
{
  internal class BaseWizardModel
  {
    #region Public Properties

    public BaseWizardViewModel ViewModel { get; set; }
    #endregion Public Properties
  }
}
