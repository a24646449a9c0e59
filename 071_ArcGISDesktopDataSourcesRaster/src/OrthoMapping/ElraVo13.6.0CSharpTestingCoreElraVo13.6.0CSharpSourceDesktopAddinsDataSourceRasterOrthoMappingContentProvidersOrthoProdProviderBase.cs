/*
 * Base class for wizard pages that read the host wizard's data as IOrthoProductsWizardData and
 * report which products mode it is in. Every mode flag goes through the same data property, so
 * pages can branch on mode without casting the host themselves.
 */
using ArcGIS.Desktop.DataSourcesRaster.Controls;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
	internal abstract class OrthoProdProviderBase : WizardPageBase
	{
		public OrthoProdProviderBase(IWizard host, string uid, string title) : base(host, uid, title)
		{
		}

		/// <summary>
		/// Null when the host is not a wizard, and also when its WizardData is another type, since
		/// the as cast yields null instead of throwing.
		/// </summary>
		public IOrthoProductsWizardData OWPWizardData
		{
			get
			{
				if (!base.HostIsWizard)
				{
					return null;
				}
				return HostAsWizard.WizardData as IOrthoProductsWizardData;
			}
		}

		/// <summary>
		/// With no data the null-conditional yields a null mode, which equals no enum value, so
		/// every mode flag is then false.
		/// </summary>
		public bool IsDSMProductsWizardMode => OWPWizardData?.WizardMode == esriOrthoProductsWizardMode.DSM;

		public bool IsDTMProductsWizardMode => OWPWizardData?.WizardMode == esriOrthoProductsWizardMode.DTM;

		public bool IsOrthomosaicProductsWizardMode => OWPWizardData?.WizardMode == esriOrthoProductsWizardMode.Orthomosaic;

		public bool IsDSMOrthomosaicProductsWizardMode => OWPWizardData?.WizardMode == esriOrthoProductsWizardMode.DSMOrthomosaic;

		public bool IsDSMMeshProductsWizardMode => OWPWizardData?.WizardMode == esriOrthoProductsWizardMode.DSMMesh;

		public bool Is3DPointCloudProductsWizardMode => OWPWizardData?.WizardMode == esriOrthoProductsWizardMode.ThreeDPointCloud;

		public bool Is3DMeshProductsWizardMode => OWPWizardData?.WizardMode == esriOrthoProductsWizardMode.ThreeDMesh;

		public bool IsGaussianSplatsProductsWizardMode => OWPWizardData?.WizardMode == esriOrthoProductsWizardMode.GaussianSplats;

		public bool IsCustomProductsWizardMode => OWPWizardData?.WizardMode == esriOrthoProductsWizardMode.Custom;
	}
}
