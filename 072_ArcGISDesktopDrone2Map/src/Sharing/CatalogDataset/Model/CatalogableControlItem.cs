/*
 * A feature-dataset catalog item whose label is Strings.Control and whose title joins the
 * sanitized project name and OutputProjectGdbNames.Control with an underscore; all other behavior
 * comes from CatalogableFeatureDatasetItem.
 */
using ArcGIS.Desktop.Drone2Map.Product;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Service;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Mapping;
using System.Collections.Generic;
using CIM = ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Drone2Map.Sharing.CatalogDataset.Model
{
    internal class CatalogableControlItem : CatalogableFeatureDatasetItem
    {
        /// <summary>
        /// The title is built here directly, not from ItemName, so it does not follow the
        /// path-format switch in CatalogableFGDBItem.ItemName.
        /// </summary>
        public override string ItemTitle { get { return SanitizedProjectName + "_" + OutputProjectGdbNames.Control; } }

        public CatalogableControlItem(IDroneProject project, IList<IProjectOutput> outputs) : base(project, outputs)
        {

            Label = Strings.Control;
        }

    }



}
