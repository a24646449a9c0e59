/*
 * Contracts for a wizard built around MigrateGeometricNetworkToUtilityNetwork. The dependency
 * interface reads network and feature class properties from ItemInfoValue entries and runs the
 * migration with a CancelableProgressor. The model interface holds names, paths, option flags, the
 * current and summary pages, and the network and table collections. It also exposes asynchronous
 * steps to load items and run the tool, plus Validate methods to recheck input.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Threading.Tasks;
using System.Xml.Serialization;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.DatabaseConnectionServiceContract;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Wizards.GnToUnMigration.Models;
using ArcGIS.Desktop.Internal.Catalog.Wizards.GnToUnMigration.Pages;
using ArcGIS.Desktop.Core.Geoprocessing;
using System.ComponentModel.Design;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.GnToUnMigration
{
    internal interface IGnToUnMigrationWizardDependencyModel
    {
        Task<INativePropertySet> GetNetworkProperties(ItemInfoValue iiv);

        Task<INativePropertySet> GetFeatureClassProperties(ItemInfoValue iiv);

        /// <summary>
        /// The mapping, domain network and standalone class arguments each cross as one string, so
        /// any structured selection must be flattened into text by the caller.
        /// </summary>
        Task<IGPResult> MigrateGeometricNetworkToUtilityNetwork(string outputFolder,
            string serviceTerritoryPath,
            string unName,
            string featureDatasetName,
            string outputGdbName,
            string unMapping,
            string domainNetworks,
            string standaloneClasses,
            bool loadData,
            bool mergeFields,
            bool includeRelated,
            bool includeAttachments,
            string utilityNetworkVersion,
            CancelableProgressor progressor);
    }
}

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.GnToUnMigration.Models
{
    internal interface IGnToUnMigrationWizardModel
    {
        bool IsWizardInitialized { get; }

        string UtilityNetworkName { get; set; }

        string FeatureDatasetName { get; set; }

        string OutputName { get; set; }

        string ServiceAreaPath { get; set; }

        string OutputLocation { get; set; }

        bool MigrateFields { get; set; }

        bool IncludeRelated { get; set; }

        bool IncludeAttachments { get; set; }

        bool LoadData { get; set; }

        bool ErrorAnalysis { get; set; }

        bool ResolveGeometryErrors { get; set; }

        GnToUnMigrationWizardPageViewModelBase CurrentPage { get; set; }

        GnToUnMigrationWizardPageViewModelBase SummaryPage { get; set; }

        /// <summary>
        /// Each collection and its paired view are get-only, so callers can change contents but
        /// cannot replace the instances.
        /// </summary>
        ObservableCollection<GeometricNetworkViewModel> Networks { get; }

        ICollectionView NetworksView { get; }

        ObservableCollection<TableViewModel> UnTables { get; }

        ICollectionView UnTablesView { get; }

        ObservableCollection<TableViewModel> StandaloneTables { get; }

        ICollectionView StandaloneTablesView { get; }

        Task InitializeData(ArcGIS.Desktop.Core.Item projectItem);

        Task AddGnItem(ArcGIS.Desktop.Core.Item gnItem);

        /// <summary>
        /// Item overloads come in two forms, a project Item or an ItemInfoValue plus a path, and
        /// AddFcItem follows the same split. The addToStandalone default of false is applied at
        /// each call site.
        /// </summary>
        Task AddGnItem(ItemInfoValue fcItem, string path);

        Task<Tuple<bool, TableViewModel>> AddFcItem(ArcGIS.Desktop.Core.Item fcItem, bool addToStandalone = false);

        Task<Tuple<bool, TableViewModel>> AddFcItem(ItemInfoValue fcItem, string path, bool addToStandalone = false);

        Task AddDomainNetwork(bool addBlank = false);

        void SelectServiceArea();

        void SelectOutputLocation();

        Task AddUnClass();

        Task AddStandaloneClass();

        Task<bool> ExecuteTool();

        /// <summary>
        /// Passing null, the default, names no single changed network; ValidateUnMapping takes a
        /// changed table in the same way.
        /// </summary>
        void ValidateNetworks(GeometricNetworkViewModel changedNetwork = null);
        
        void ValidateUnMapping(TableViewModel changedTable = null);

        void ValidatePropertiesAndOptions();
    }

    /// <summary>
    /// TierType and SubnetworkControllerType list None first, so their default value is None.
    /// TargetType has no None member and defaults to Junction (0).
    /// </summary>
    internal enum TierType
    {
        None,
        Partitioned,
        Hierarchical
    }

    internal enum SubnetworkControllerType
    {
        None,
        Source,
        Sink
    }

    internal enum TargetType
    {
        Junction,
        Device,
        Line,
        Boundary
    }
}
