/*
 * Wizard model for creating a catalog dataset feature class: it reuses the feature class wizard
 * model, labels its type as a layer catalog and filters which fields may be imported from an
 * existing item.
 */
using System;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Desktop.Internal.Core;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass;
using ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass.AnnoAndDimsUtil;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.CreateCatalogDataset
{
	public class CreateCatalogDatasetWizardModel : CreateFeatureClassWizardModel
	{
		private bool _populateDataNow;

		public CreateCatalogDatasetWizardModel() : base(null)
		{
			FeatureClassType = CreateFeatureClassWizardRes.LayerCatalog;		
		}

		/// <summary>
		/// A null item imports nothing, and an item whose TypeID does not end with
		/// "fc_catalog_dataset" (in any case) imports every field. A catalog dataset item imports
		/// only the fields that are not its default catalog dataset fields.
		/// </summary>
		protected internal override bool CanImportField(Item projectItem, string fieldName)
		{
			if (projectItem is null)
			{
				return false;
			}
			else if (!projectItem.TypeID.EndsWith("fc_catalog_dataset", StringComparison.InvariantCultureIgnoreCase))
			{
				return true;
			}
			else if (AnnoDimsAndLCFieldUtils.IsDefaultCatalogDatasetField(fieldName))
			{
				return false;
			}
			return true;
		}

		public bool PopulateDataNow
		{
			get { return _populateDataNow; }
			set { SetProperty(ref _populateDataNow, value, () => PopulateDataNow); }
		}
	}
}
