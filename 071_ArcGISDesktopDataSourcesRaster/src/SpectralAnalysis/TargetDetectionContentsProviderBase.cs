using ArcGIS.Desktop.DataSourcesRaster.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis
{
  /// <summary>
  /// A page of the target detection wizard: the wizard's data as the pages of that wizard read it, or null when the
  /// page is hosted outside the wizard.
  /// </summary>
  internal abstract class TargetDetectionContentsProviderBase : WizardPageBase
  {
    protected TargetDetectionContentsProviderBase(IContentsProviderHost host, string uid, string title) : base(host, uid, title)
    {}

    public ITargetDetectionWizardData TDWizardData => HostIsWizard ? HostAsWizard.WizardData as ITargetDetectionWizardData : null;
  }
}
