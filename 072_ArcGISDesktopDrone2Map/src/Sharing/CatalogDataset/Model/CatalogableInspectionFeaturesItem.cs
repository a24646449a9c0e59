/*
 * A feature-dataset catalog item for inspection features, labeled Strings.InspectionFeatures and
 * typed as D2MOutputItemType.InspectionFeatures; its name drops the project prefix in the updated
 * path format.
 */
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service;
using ArcGIS.Desktop.Drone2Map.Util;
using ServiceContracts;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    internal class CatalogableInspectionFeaturesItem : CatalogableFeatureDatasetItem
    {
        /// <summary>
        /// The title is inherited as SanitizedProjectName + "_" + ItemName, so in the older format
        /// the project prefix appears twice in it.
        /// </summary>
        public override string ItemName
        {
            get
            {
                if (CatalogDatasetService.Instance.UseUpdatedCatalogPathFormat(_project))
                {
                    return OutputProjectGdbNames.InspectionFeatures;
                }
                return SanitizedProjectName + "_" + OutputProjectGdbNames.InspectionFeatures;
            }
        }

        public override D2MOutputItemType D2MOutputItemType => D2MOutputItemType.InspectionFeatures;

        public CatalogableInspectionFeaturesItem(IDroneProject project, IList<IProjectOutput> outputs) : base(project, outputs)
        {
            Label = Strings.InspectionFeatures;
        }

    }
}
