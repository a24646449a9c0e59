using ArcGIS.Desktop.DataSourcesRaster.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.SpectralAnalysis
{
  /// <summary>
  /// A page of the anomaly detection wizard: the wizard's data as the pages of that wizard read it, or null when the
  /// page is hosted outside the wizard.
  /// </summary>
  internal abstract class AnomalyDetectionContentsProviderBase : WizardPageBase
  {
    protected AnomalyDetectionContentsProviderBase(IContentsProviderHost host, string uid, string title) : base(host, uid, title)
    {}

    public IAnomalyDetectionWizardData ADWizardData => HostIsWizard ? HostAsWizard.WizardData as IAnomalyDetectionWizardData : null;
  }
}
