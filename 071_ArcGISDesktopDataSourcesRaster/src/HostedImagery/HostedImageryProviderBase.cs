/*
 * Base class for hosted imagery wizard pages: passes host, uid and title on to WizardPageBase and
 * exposes the host's wizard data as IHostedImageryWizardData.
 */
using ArcGIS.Desktop.DataSourcesRaster.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.HostedImagery
{
  abstract class HostedImageryProviderBase : WizardPageBase
  {
    public HostedImageryProviderBase(IWizard host, string uid, string title) : base(host, uid, title)
    {}

    public IHostedImageryWizardData HIWizardData
    {
      get
      {
        // The result is null both when the host is not a wizard and when its data does not
        // implement the interface.
        if (!HostIsWizard)
          return null;
        return HostAsWizard.WizardData as IHostedImageryWizardData;
      }
    }
  }
}
