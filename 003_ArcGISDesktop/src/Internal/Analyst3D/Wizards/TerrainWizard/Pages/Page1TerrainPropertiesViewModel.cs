/*
 * Page view model that copies the shared wizard's page 1 validity and tooltip into its own IsValid
 * and InvalidTooltip. OnInitialize subscribes weakly to both wizard properties and then runs both
 * handlers once for the starting state. It also overrides the base page-change logging so that the
 * first time any page of this type becomes current is not logged.
 */
using ArcGIS.Desktop.Internal.Framework;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard.Pages
{
  internal sealed class Page1TerrainPropertiesViewModel : TerrainWizardPage
  {
    protected override void OnInitialize()
    {
      base.OnInitialize();

      NotifyPropertyChanged(nameof(WizardVM));

      PropertyChangedEventManager.AddHandler(WizardVM, OnIsPageValidChanged, nameof(WizardVM.IsPage1Valid));

      PropertyChangedEventManager.AddHandler(WizardVM, OnPageValidationTooltipChanged, nameof(WizardVM.Page1ValidationTooltip));

      OnIsPageValidChanged(null, null);  // execute for initial setting
      OnPageValidationTooltipChanged(null, null);
    }

    private void OnIsPageValidChanged(object sender, PropertyChangedEventArgs e)
    {
      IsValid = WizardVM.IsPage1Valid;
    }

    private void OnPageValidationTooltipChanged(object sender, PropertyChangedEventArgs e)
    {
      InvalidTooltip = WizardVM.Page1ValidationTooltip;
      // Raised explicitly so bindings to Tooltip read it again after InvalidTooltip changes.
      NotifyPropertyChanged(nameof(Tooltip));
    }

    public TerrainWizardViewModel WizardVM => (TerrainWizardViewModel)Data;

    /// <summary>
    /// Static, so only one skip happens per process, shared by every instance.
    /// </summary>
    static bool _skipFirstEueiReport = true;

    protected override void ReportPageChange(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(IsCurrentPage) && IsCurrentPage)
      {
        if (_skipFirstEueiReport)
        {
          _skipFirstEueiReport = false;
          return;
        }
        UserExperienceImprovementLog.Log(UserExperienceEventType.GenericSearchFilterDatasetTypes,
          string.Format("esri_analyst3D_TerrainWizard_GoTo_{0}", GetType().Name));
      }
    }
  }
}
