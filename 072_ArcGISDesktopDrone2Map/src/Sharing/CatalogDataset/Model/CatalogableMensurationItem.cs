/*
 * A feature-dataset catalog item for measurements, labeled Strings.Measurements and typed as
 * D2MOutputItemType.Measurements; its name drops the project prefix in the updated path format.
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
    internal class CatalogableMensurationItem : CatalogableFeatureDatasetItem
    {
        public override string ItemName
        {
            get
            {
                // In the updated format the bare geodatabase name is used, while the title always
                // keeps the sanitized project prefix.
                if (CatalogDatasetService.Instance.UseUpdatedCatalogPathFormat(_project))
                {
                    return OutputProjectGdbNames.Measurements;
                }
                return SanitizedProjectName + "_" + OutputProjectGdbNames.Measurements;
            }
        }

        public override string ItemTitle { get { return SanitizedProjectName + "_" + OutputProjectGdbNames.Measurements; } }

        public override D2MOutputItemType D2MOutputItemType => D2MOutputItemType.Measurements;

        public CatalogableMensurationItem(IDroneProject project, IList<IProjectOutput> outputs) : base(project, outputs)
        {
            Label = Strings.Measurements;
        }
    }

}
