/*
 * Summary page view model that announces WizardVM on initialization and reports itself as valid
 * whatever the wizard state.
 */
namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard.Pages
{
  internal sealed class Page5SummaryViewModel : TerrainWizardPage
  {
    protected override void OnInitialize()
    {
      base.OnInitialize();

      NotifyPropertyChanged(nameof(WizardVM));
    }

    public override bool IsValid
    {
      get => true;
      // Assignments are ignored, so IsValid always reads true.
      set { }
    }

    public TerrainWizardViewModel WizardVM => (TerrainWizardViewModel)Data;
  }
}
