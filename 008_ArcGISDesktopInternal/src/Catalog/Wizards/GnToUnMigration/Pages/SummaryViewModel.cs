using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.Wizards.GnToUnMigration.Models;
using System.ComponentModel;
using LocalResources = ArcGIS.Desktop.Internal.Catalog.LocalResources.WizardsRes;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.GnToUnMigration.Pages
{
    /// <summary>
    /// View model for Summary page.
    /// </summary>
    internal class SummaryViewModel : GnToUnMigrationWizardPageViewModelBase
    {
        /// <summary>
        /// Networks.
        /// </summary>
        public ICollectionView Networks
        {
            // All three views come from the shared wizard content, so the summary shows whatever
            // the earlier pages left there.
            get { return GnToUnMigrationWizardContent.NetworksView; }
        }

        /// <summary>
        /// UN tables.
        /// </summary>
        public ICollectionView UnTables
        {
            get { return GnToUnMigrationWizardContent.UnTablesView; }
        }

        /// <summary>
        /// Standalone tables
        /// </summary>
        public ICollectionView StandaloneTables
        {
            get { return GnToUnMigrationWizardContent.StandaloneTablesView; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public SummaryViewModel()
        {
            // The summary page makes no choices of its own, so it is always valid.
            IsValid = true;
            PageIndex = 5;
        }

        /// <summary>
        /// Called when this page is initialized
        /// </summary>
        protected override void OnInitialize()
        {
            // Register this page with the shared content before base initialization. Anything the
            // base triggers can then already reach SummaryPage.
            GnToUnMigrationWizardContent.SummaryPage = this;
            base.OnInitialize();
        }
    }
}
