/*
 * Wraps an open Geodatabase together with a database name and owner, and opens the bathymetry
 * datasets stored in it. Each Get method builds the DBMS-qualified name of one fixed table through
 * the geodatabase's SQL syntax and opens it inside QueuedTask.Run. It then blocks the caller with
 * Wait until that work finishes. A failed open shows the exception message in an error box and
 * returns null instead of throwing. The instance owns the geodatabase: Dispose releases it, after
 * which none of the getters or Handle can be used.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.Mapping;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using System;
using System.IO;
using System.Threading.Tasks;


namespace ArcGIS.Desktop.Internal.Bathymetry.Controls
{
    class BISSource : IDisposable
    {
        /// <summary>
        /// The geodatabase is stored as given and is disposed by this object, so the caller must
        /// not dispose it separately; dbname and owner are only used to qualify table names.
        /// </summary>
        public BISSource(Geodatabase gdb, string dbname, string owner)
        {
            _gdb = gdb;
            _dbName = dbname;
            _owner = owner;
        }

        /// <summary>
        /// Internal rather than private because the filter view models read it to detect the DBMS
        /// type when formatting date literals.
        /// </summary>
        internal Geodatabase _gdb;
        private string _dbName = "";
        private string _owner = "";

        public Table GetBisDetailsTable()
        {
            Table? tbl = null;
            QueuedTask.Run(() =>
            {
                try
                {

                    // Qualification lets the same short table name resolve on enterprise
                    // databases, where the database and owner prefixes are part of the name.
                    string qualifiedTableName = _gdb.GetSQLSyntax().QualifyTableName(_dbName, _owner, "BisDetails");

                    tbl = _gdb.OpenDataset<Table>(qualifiedTableName);
                }
                catch (Exception ex)
                {
                    // Any failure, such as a missing table or a dataset of another type, ends
                    // here, so the method returns null and the caller must check the result.
                    _ = MessageBox.Show(ex.Message, "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }, TaskCreationOptions.None).Wait();
            return tbl;
        }

        public CatalogDataset? GetBisCatalog()
        {
            // With no geodatabase there is nothing to open, so the method returns null without
            // queuing any work.
            if (_gdb == null)
                return null;
            CatalogDataset? cd = null;

            QueuedTask.Run(() =>
            {
                try
                {
                    string qualifiedTableName = _gdb.GetSQLSyntax().QualifyTableName(_dbName, _owner, "BisCatalog");
                    cd = _gdb.OpenDataset<CatalogDataset>(qualifiedTableName);
                }
                catch (Exception ex)
                {
                    _ = MessageBox.Show(ex.Message, "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }, TaskCreationOptions.None).Wait();
            return cd;
        }

        public MosaicDataset? GetBisBDI()
        {
            MosaicDataset? md = null;
            QueuedTask.Run(() =>
            {
                try
                {
                    string qualifiedTableName = _gdb.GetSQLSyntax().QualifyTableName(_dbName, _owner, "BisBDI");
                    md = _gdb.OpenDataset<MosaicDataset>(qualifiedTableName);
                }
                catch (Exception ex)
                {
                    _ = MessageBox.Show(ex.Message, "Error", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }, TaskCreationOptions.None).Wait();
            return md;
        }

        public void Dispose()
        {
            // The null-conditional call makes Dispose harmless when the geodatabase was never set.
            _gdb?.Dispose();
        }

        public IntPtr Handle => _gdb.Handle;

        public string GetShortConnectionString()
        {
            if (_gdb == null)
                return "";
            var connector = _gdb.GetConnector();
            if (connector is DatabaseConnectionProperties dbConn)
            {
                // For enterprise connections only the instance part of the connection properties
                // is returned, not the full connection string.
                return dbConn.Instance;
            }
            else if (connector is FileGeodatabaseConnectionPath fgdbConn)
            {
                // File and mobile geodatabases are reduced to the last path segment, for example a
                // path ending in Survey.gdb yields "Survey.gdb".
                return Path.GetFileName(fgdbConn.Path.LocalPath);
            }
            else if (connector is MobileGeodatabaseConnectionPath mgdbConn)
            {
                return Path.GetFileName(mgdbConn.Path.LocalPath);
            }
            return "";
        }
    }
}
