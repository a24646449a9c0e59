using System.Collections.Generic;
using System.Linq;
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

    /// <summary>
    /// The targets that the create targets page has made (none before it has made them).
    /// </summary>
    public List<TargetViewModel> Targets =>
      (Pages.OfType<CreateTargetsPageViewModel>().FirstOrDefault()?.PageModel.GetTargets() ?? new List<Models.Target>())
        .Select(target => new TargetViewModel(target.Name)).ToList();
  }
}
