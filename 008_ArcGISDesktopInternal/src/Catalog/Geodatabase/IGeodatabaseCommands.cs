/*
 * Command contract for geodatabase catalog actions: opening schema views, enterprise
 * administration, imports and exports. View openers take an IDatabaseItem and return a Task, while
 * admin commands and imports run synchronously. Most exports over several items return a Task, and
 * single-item exports return void.
 */
using ArcGIS.Desktop.Core;
using System.Collections.Generic;
using System.Data.Common;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase
{
    internal interface IGeodatabaseCommands
    {
        /// <summary>
        /// The false default for openedFromCatalogPane is compiled into each call site, so changing
        /// it needs callers rebuilt.
        /// </summary>
        Task OpenFieldsView(IDatabaseItem dbi, bool openedFromCatalogPane = false);
        Task OpenDomainsView(IDatabaseItem dbi);
        Task OpenSubtypesView(IDatabaseItem dbi);
        Task OpenVersionsView(IDatabaseItem dbi);

        void CompressEnterpriseGdb(Item pi);
        void CreateDatabaseUser(Item pi);
        void CreateRole(Item pi);
        void OpenConnectedUsersView(Item pi);
        void OpenWorkspaceLocksView(Item pi);
        void OpenEGDBItemLocksView(Item pi);

        void GeodatabaseImportFeatureClassToFeatureClasses(IDatabaseItem dbi);
        void GeodatabaseImportTableToTables(IDatabaseItem dbi);
        void GeodatabaseImportXMLDocumentToGeodatabase(IDatabaseItem dbi);

        /// <summary>
        /// Multi-item exports take an IEnumerable; GeodatabaseExportDataElementToXMLDocument is the
        /// only one of them that returns void.
        /// </summary>
        Task GeodatabaseExportFeatureClassToCAD(IEnumerable<Item> items);
        void GeodatabaseExportFeatureClassToFeatureClass(Item pi);
        void GeodatabaseExportFeatureClassToFeatureClassForShapefile(Item pi);
        Task GeodatabaseExportFeatureClassToGeodatabase(IEnumerable<Item> items);
        Task GeodatabaseExportFeatureClassToShapefile(IEnumerable<Item> items);
        void GeodatabaseExportDataElementToXMLDocument(IEnumerable<Item> items);
        void GeodatabaseExportGeodatabaseToXMLDocument(Item pi);
        void GeodatabaseExportTableToTable(Item pi);
        void GeodatabaseExportTableToTableGDB(Item pi);
        Task GeodatabaseExportTableToGeodatabase(IEnumerable<Item> items);
        Task GeodatabaseExportTableTodBASE(IEnumerable<Item> items);
    }
}
