/*
 * Pyramid properties page view model that mirrors the wizard's IsPage3Valid into IsValid. It uses
 * a weak property-changed subscription set up in OnInitialize.
 */
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard.Pages
{
  internal sealed class Page3PyramidPropertiesViewModel : TerrainWizardPage
  {
    protected override void OnInitialize()
    {
      base.OnInitialize();

      NotifyPropertyChanged(nameof(WizardVM));

      PropertyChangedEventManager.AddHandler(WizardVM, IsPageValidChanged, nameof(WizardVM.IsPage3Valid));

      // Without this call, IsValid would stay at its default until IsPage3Valid changes.
      IsPageValidChanged(null, null);  // execute for initial setting
    }

    private void IsPageValidChanged(object sender, PropertyChangedEventArgs e)
    {
      IsValid = WizardVM.IsPage3Valid;
    }

    public TerrainWizardViewModel WizardVM => (TerrainWizardViewModel)Data;
  }
}
