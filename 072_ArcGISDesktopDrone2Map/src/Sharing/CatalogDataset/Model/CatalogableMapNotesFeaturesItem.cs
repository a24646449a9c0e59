/*
 * A feature-dataset catalog item for map notes, labeled Strings.MapNotes and typed as
 * D2MOutputItemType.MapNotes; unlike the flight data and measurement items, its name always
 * carries the project prefix.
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
    internal class CatalogableMapNotesFeaturesItem : CatalogableFeatureDatasetItem
    {
        public override string ItemName
        {
            // The path format is not checked, so the name equals the title in both formats.
            get { return SanitizedProjectName + "_" + OutputProjectGdbNames.MapNotes; }
        }

        public override string ItemTitle { get { return SanitizedProjectName + "_" + OutputProjectGdbNames.MapNotes; } }
        public override D2MOutputItemType D2MOutputItemType => D2MOutputItemType.MapNotes;

        public CatalogableMapNotesFeaturesItem(IDroneProject project, IList<Drone2Map.Product.IProjectOutput> outputs) : base(project, outputs)
        {
            Label = Strings.MapNotes;
        }
    }
}
