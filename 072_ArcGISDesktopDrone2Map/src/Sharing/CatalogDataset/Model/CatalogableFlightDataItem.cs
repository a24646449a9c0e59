/*
 * A feature-dataset catalog item for flight data, labeled Strings.FlightData and typed as
 * D2MOutputItemType.FlightData; its name drops the project prefix in the updated path format.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service;
using ArcGIS.Desktop.Drone2Map.Util;
using ServiceContracts;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    internal class CatalogableFlightDataItem : CatalogableFeatureDatasetItem
    {
        public override string ItemName
        {
            get
            {
                // In the updated format the bare geodatabase name is used, but the title below
                // keeps the prefix, so name and title then differ.
                if (CatalogDatasetService.Instance.UseUpdatedCatalogPathFormat(_project))
                {
                    return OutputProjectGdbNames.FlightData;
                }
                return SanitizedProjectName + "_" + OutputProjectGdbNames.FlightData;
            }
        }

        public override string ItemTitle { get { return SanitizedProjectName + "_" + OutputProjectGdbNames.FlightData; } }
        public override D2MOutputItemType D2MOutputItemType => D2MOutputItemType.FlightData;

        public CatalogableFlightDataItem(IDroneProject project, IList<IProjectOutput> outputs) : base(project, outputs)
        {
            Label = Strings.FlightData;
        }

    }

}
