using System.Linq;
using System.Windows.Controls;
using ArcGIS.Desktop.BusinessAnalyst.Common.Wizard;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Common;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.ViewModels.Common;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Views;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.ViewModels
{
  /// <summary>
  /// The target marketing dock pane (TargetMarketingUtilities.TargetMarketingDockPaneId): the target
  /// marketing wizard and its pages.
  /// </summary>
  internal class TargetMarketingDockPaneViewModel : DockPane
  {
    /// <summary>
    /// The pane once the framework has made it; null before, so that asking does not make it.
    /// </summary>
    public static TargetMarketingDockPaneViewModel Instance =>
      FrameworkApplication.DockPaneManager.IsDockPaneCreated(TargetMarketingUtilities.TargetMarketingDockPaneId)
        ? FrameworkApplication.DockPaneManager.Find(TargetMarketingUtilities.TargetMarketingDockPaneId) as TargetMarketingDockPaneViewModel
        : null;

    public BaseWizardViewModel Wizard { get; } = new TargetMarketingViewModel(new TargetMarketingWizardModel(),
      new WizardPage[] { new CreateTargetsPageViewModel(), new MappingPageViewModel() });

    /// <summary>The wizard's page of the type; null when it has none.</summary>
    public T FindPage<T>() where T : WizardPage
    {
      return Wizard.Pages.OfType<T>().FirstOrDefault();
    }

    protected override Control OnCreateContent()
    {
      return new TargetMarketingDockPaneView();
    }
  }
}
