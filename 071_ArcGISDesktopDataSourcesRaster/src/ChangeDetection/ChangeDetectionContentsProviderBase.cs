using ArcGIS.Desktop.DataSourcesRaster.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.ChangeDetection
{
  /// <summary>
  /// A page of the change detection wizard: the wizard's data as the pages of that wizard read it, or null when the
  /// page is hosted outside the wizard.
  /// </summary>
  internal abstract class ChangeDetectionContentsProviderBase : WizardPageBase
  {
    protected ChangeDetectionContentsProviderBase(IContentsProviderHost host, string uid, string title) : base(host, uid, title)
    {}

    public IChangeDetectionWizardData CDWizardData => HostIsWizard ? HostAsWizard.WizardData as IChangeDetectionWizardData : null;
  }
}
