/*
 * Pyramid levels page view model that copies the wizard's IsPage4Valid into IsValid and
 * Page4ValidationTooltip into InvalidTooltip. Both values are updated through weak handlers
 * registered in OnInitialize.
 */
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard.Pages
{
  internal sealed class Page4PyramidLevelsViewModel : TerrainWizardPage
  {
    protected override void OnInitialize()
    {
      base.OnInitialize();

      NotifyPropertyChanged(nameof(WizardVM));

      PropertyChangedEventManager.AddHandler(WizardVM, IsPageValidChanged, nameof(WizardVM.IsPage4Valid));

      PropertyChangedEventManager.AddHandler(WizardVM, OnPageValidationTooltipChanged, nameof(WizardVM.Page4ValidationTooltip));

      // Only validity is copied here, so InvalidTooltip stays unset until Page4ValidationTooltip
      // first changes.
      IsPageValidChanged(null, null);  // execute for initial setting
    }

    private void IsPageValidChanged(object sender, PropertyChangedEventArgs e)
    {
      IsValid = WizardVM.IsPage4Valid;
    }

    private void OnPageValidationTooltipChanged(object sender, PropertyChangedEventArgs e)
    {
      InvalidTooltip = WizardVM.Page4ValidationTooltip;
      NotifyPropertyChanged(nameof(Tooltip));
    }

    public TerrainWizardViewModel WizardVM => (TerrainWizardViewModel)Data;
  }
}
