using System.Collections.Generic;
using ArcGIS.Desktop.BusinessAnalyst.Common.Wizard;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.ViewModels.Common
{
  /// <summary>
  /// The target marketing wizard: its pages over the wizard model, with what the mapping and
  /// reporting pages share and the targets they offer.
  /// </summary>
  internal class TargetMarketingViewModel : BaseWizardViewModel
  {
    public TargetMarketingViewModel(TargetMarketingWizardModel model, IEnumerable<WizardPage> pages)
      : base(model, pages)
    {
      MappingAndReportingPageViewModel = new MappingAndReportingPageViewModel(this);
    }

    public MappingAndReportingPageViewModel MappingAndReportingPageViewModel { get; }

    public bool IsCommonViewModelInitialized => MappingAndReportingPageViewModel != null;

    public List<TargetViewModel> Targets { get; } = new List<TargetViewModel>();
  }
}
