using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.CreateTable
{
  /// <summary>
  /// The standalone table wizard's state that its pages share; each page records itself as the current one.
  /// </summary>
  public class CreateStandaloneTableWizardModel : PropertyChangedBase
  {
    private WizardPage _currentPage;
    public WizardPage CurrentPage
    {
      get { return _currentPage; }
      set { SetProperty(ref _currentPage, value, () => CurrentPage); }
    }
  }
}
