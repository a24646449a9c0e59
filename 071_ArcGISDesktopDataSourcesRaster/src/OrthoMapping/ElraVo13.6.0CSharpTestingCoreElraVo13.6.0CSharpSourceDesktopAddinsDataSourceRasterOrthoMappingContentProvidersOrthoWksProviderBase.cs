/*
 * Base class for workspace wizard pages: OWCWizardData casts the host's data to
 * IOrthoWorkspaceWizardData, giving null if the host is not a wizard or holds other data.
 */
using ArcGIS.Desktop.DataSourcesRaster.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
	internal abstract class OrthoWksProviderBase : WizardPageBase
	{
		public OrthoWksProviderBase(IWizard host, string uid, string title) : base(host, uid, title)
		{
		}

		public IOrthoWorkspaceWizardData OWCWizardData
		{
			get
			{
				if (!base.HostIsWizard)
				{
					return null;
				}
				return HostAsWizard.WizardData as IOrthoWorkspaceWizardData;
			}
		}
	}
}
