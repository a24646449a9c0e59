/*
 * Launches the create-topology wizard from a catalog context menu. It builds wizard data from the
 * right-clicked item with a default topology name and initializes it, then shows the wizard and
 * either commits or resets the shared model, depending on the result.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.LocalResources;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.CreateTopology
{
    internal class TopologyWizardModule : Module
    {
        private static TopologyWizardModule _this = null;
        /// <summary>
        /// The framework constructs the module, and storing it here lets Current return it without
        /// a lookup.
        /// </summary>
        internal TopologyWizardModule()
        {
            _this = this;
        }

        /// <summary>
        /// Retrieve the singleton instance to this module here
        /// </summary>
        public static TopologyWizardModule Current
        {
            get
            {
                // Falls back to looking up the module by its ID when no instance has been stored
                // yet.
                return _this ?? (_this = (TopologyWizardModule)FrameworkApplication.FindModule("esri_wizard_module"));
            }
        }

        /// <summary>
        /// Looked up on each access, and null when the module is missing or does not implement the
        /// interface.
        /// </summary>
        internal static IInternalCoreModule InternalCoreModule => FrameworkApplication.FindModule("esri_core_module") as IInternalCoreModule;

        protected override bool CanUnload()
        {
            return true;
        }

        internal bool CanShowCreateTopologyWizard
        {
            get
            {
                string[] types = { "dataset_fgdb", "dataset_egdb", "dataset_mgdb" };
                // The command is enabled only for the three listed feature-dataset item types.
                return GeoDatabaseModule.IsCatalogCmdEnabled(false, types, null, true);
            }
        }

        internal async Task<bool> ShowCreateTopologyWizard()
        {
            if(InternalCoreModule == null)
                return false;

            // Get context menu project item
            //
            Item cmPrjItem = InternalCoreModule.GetContextMenuProjectItem();
            if(cmPrjItem == null)
                return false;

            ProjectItemManager projectItemMgr = new ProjectItemManager(new List<Item>() { cmPrjItem });

            string itemName = cmPrjItem.ItemInfoValue.name;
            string dsTypeID = cmPrjItem.ItemInfoValue.typeID;
            string name = itemName + WizardsRes.Suffix_TopologyName;
            // Keeps the segment after the last dot, so an item named "owner.Roads" gives "Roads"
            // plus the suffix, provided the suffix contains no dot.
            string defaultName = name.Split('.').LastOrDefault();

            // Assigning TopologyName here writes the default name straight into the shared model.
            var wizardData = new TopologyWizardData() { ProjectItem = cmPrjItem, ProjectItemManager = projectItemMgr, TopologyName = defaultName, FeatureDatasetTypeID = dsTypeID };

            //initialize the wizard here

            await wizardData.InitializeAsync();

            // A null or false result means the user cancelled. Commit runs only on true, and
            // Uninitialize runs on null or false, so any cancel resets the wizard data.
            var finished = FrameworkApplication.ShowWizard("esri_catalog_createTopologyWizard", wizardData);

            //commit the wizard here

            if(finished ?? false)
                await wizardData.CommitAsyncInternal();

            //uninitialize
            if(!(finished ?? false))
                wizardData.Uninitialize();

            // A null result is treated the same as a cancel.
            return finished ?? false;
        }
    }
}
