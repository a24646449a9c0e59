/*
 * Page view model that keeps IsValid equal to the shared wizard's IsPage2Valid. OnInitialize
 * subscribes weakly to that one property.
 */
using ArcGIS.Desktop.Internal.Analyst3D.Utils;
using ArcGIS.Desktop.Internal.Framework;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard.Pages
{
  internal sealed class Page2DefineParticipantsViewModel : TerrainWizardPage
  {
    protected override void OnInitialize()
    {
      base.OnInitialize();

      NotifyPropertyChanged(nameof(WizardVM));

      PropertyChangedEventManager.AddHandler(WizardVM, IsPageValidChanged, nameof(WizardVM.IsPage2Valid));

      // Copies the current value now, since the handler otherwise runs only after a later change.
      IsPageValidChanged(null, null);  // execute for initial setting
    }

    private void IsPageValidChanged(object sender, PropertyChangedEventArgs e)
    {
      IsValid = WizardVM.IsPage2Valid;
    }

    public TerrainWizardViewModel WizardVM => (TerrainWizardViewModel)Data;
  }
}
