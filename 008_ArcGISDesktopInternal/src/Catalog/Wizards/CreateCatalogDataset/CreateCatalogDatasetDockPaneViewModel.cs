/*
 * Shows the create-catalog-dataset wizard in a dock pane, reusing the feature class dock pane view
 * model but supplying its own wizard model and its own wizard control id.
 */
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.CreateCatalogDataset
{
	internal class CreateCatalogDatasetDockPaneViewModel : CreateFeatureClass.CreateFeatureClassDockPaneViewModel
	{
		public CreateCatalogDatasetDockPaneViewModel() : base()
		{
		}

		protected override CreateFeatureClassWizardModel CreateWizardModel()
		{
			return new CreateCatalogDataset.CreateCatalogDatasetWizardModel();
		}

		public override UserControl WizardContent
		{
			get
			{
				// The control is built once, and only after initialization has passed; until then
				// the getter returns null.
				if (_usercontrol == null && PassedInitialization)
				{
					_usercontrol = FrameworkApplication.GetWizardControl("esri_catalog_createCatalogDatasetFromGDB_Wizard", _wizardData, OnComplete);
				}

				if (_wizardData != null)
				{
					_wizardData.WizardContent = _usercontrol;
				}

				return _usercontrol;
			}
		}
	}
}
