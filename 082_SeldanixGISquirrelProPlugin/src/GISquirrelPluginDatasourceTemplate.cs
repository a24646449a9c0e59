/*
 * Connects the plugin datastore to a GISquirrel database file and hands out table templates for
 * its feature classes. Open takes the file path and creates the database once, loading the list of
 * feature classes. TableInfos lazily reloads that list whenever it is empty. OpenTable looks
 * tables up in the list and reloads it once before failing. A single-permit semaphore serializes
 * database creation and list loading, while the list itself is a cached field shared by these
 * members.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.PluginDatastore;
using Seldanix.GISquirrel.Pro.Db;
using Seldanix.GISquirrel.Pro.Db.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Seldanix.GISquirrel.Pro.Plugin
{
    public class GISquirrelPluginDatasourceTemplate : PluginDatasourceTemplate
    {
        private uint _threadId;
        private IDatabase _db;
        private Dictionary<string, PluginTableTemplate> _tables;
        public const string Identifier = "seldanix_GISquirrel_PluginDatasource";
        /// <summary>
        /// One permit, so only one of InitDatabase, InitDatabaseAsync or the TableInfos reload runs
        /// at a time.
        /// </summary>
        private SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        public override bool CanOpen(Uri connectionPath)
        {
            // Only the part before the first '|' is treated as the file. For example,
            // parcels.ASQ|roads passes if parcels.ASQ exists, because the leading dot is trimmed
            // and the extension check ignores case.
            return File.Exists(connectionPath.LocalPath.Split('|').First()) && Path.GetExtension(connectionPath.LocalPath.Split('|').First()).TrimStart('.').Equals("asq", StringComparison.OrdinalIgnoreCase);
        }

        public override string GetDatasetDescription(DatasetType datasetType)
        {
            switch (datasetType)
            {
                case DatasetType.FeatureClass:
                    {
                        return Resources.ApplicationName + " " + Resources.FeatureClass;
                    }

                case DatasetType.Table:
                    {
                        return Resources.ApplicationName + " " + Resources.Table;
                    }

                default:
                    {
                        return base.GetDatasetDescription(datasetType);
                    }
            }
        }
        public override string GetDatasourceDescription(bool inPluralForm)
        {
            if (inPluralForm)
            {
                return Resources.ApplicationName + " " + Resources.DatabaseConnections;
            }
            else
            {
                return Resources.ApplicationName + " " + Resources.DatabaseConnection;
            }
        }
        public override void Open(Uri connectionPath)
        {
            // Records the calling native thread's ID. The tables dictionary is recreated, so a
            // reopen starts with no table templates.
            _threadId = WinApi.GetCurrentThreadId();
            _tables = new Dictionary<string, PluginTableTemplate>();
            if (!string.IsNullOrEmpty(connectionPath?.LocalPath))
            {
                // InitDatabase does nothing once a database is open, so repeated Open calls keep
                // the first connection.
                InitDatabase(connectionPath.LocalPath.Split('|').First());
            }
        }
        public override void Close()
        {
        }

        public override PluginTableTemplate OpenTable(string tablePath)
        {
            bool hasCachedTables = false;
            GISquirrelTableInfo table = null;

            if (TableInfos != null)
            {
                table = TableInfos.Where(ti => ti.Name == tablePath).FirstOrDefault();
                // A non-empty cache means the failed lookup may have run against a stale list.
                hasCachedTables = _tableInfos.Count > 0;
            }

            if (table == null)
            {
                if (hasCachedTables)
                {
                    // Clearing makes the next TableInfos read query the database again, so a table
                    // created after the list was loaded can still be found.
                    _tableInfos.Clear();
                    table = TableInfos.Where(ti => ti.Name == tablePath).FirstOrDefault();
                }

                if (table == null)
                {
                    throw new GeodatabaseTableException(string.Format(Resources.ErrorTableNotFound, tablePath));
                }
            }

            // Keyed by TableName rather than the Name used for lookup. Opening the same table
            // again replaces the earlier template with a fresh one.
            _tables[table.TableName] = new GISquirrelPluginTableTemplate(_db, table);
            return _tables[table.TableName];
        }

        public override IReadOnlyList<string> GetTableNames()
        {
            return TableInfos
                .Select(i => i.Name)
                .ToList();
        }
        public override bool IsQueryLanguageSupported() { return true; }

        private List<GISquirrelTableInfo> _tableInfos;
        public List<GISquirrelTableInfo> TableInfos
        {
            get
            {
                // Reloads when the list is null or empty and a database exists. Without a database
                // the getter returns the current value, which may be null.
                if (!(_tableInfos?.Count > 0) && _db != null)
                {
                    _semaphore.Wait();
                    try
                    {
                        // RunSync blocks the calling thread until the asynchronous load finishes.
                        _tableInfos = AsyncHelpers.RunSync(() => _db.GetFeatureClasses());
                    }
                    finally
                    {
                        _semaphore.Release();
                    }
                }

                return _tableInfos;
            }
        }
        private void InitDatabase(string path)
        {
            if (_db == null && !string.IsNullOrEmpty(path))
            {
                // Errors are passed to the caller and leave the database unopened, so a later
                // Open can try again.
                try
                {
                    _semaphore.Wait();
                    _db = DbFactory.CreateDb(new ConnectionFile(path, false));
                    _tableInfos = AsyncHelpers.RunSync(() => _db.GetFeatureClasses());
                }
                catch
                {
                    _db = null;
                    throw;
                }
                finally
                {
                    _semaphore.Release();
                }
            }
        }

        /// <summary>
        /// Asynchronous counterpart of InitDatabase that does the work on the thread pool. The
        /// returned task completes once the feature class list is loaded, or faults with the
        /// creation error after _db is reset to null. With a database already open or an empty path
        /// it returns an already completed task.
        /// </summary>
        private Task InitDatabaseAsync(string path)
        {
            if (_db == null && !string.IsNullOrEmpty(path))
            {
                var tcs = new TaskCompletionSource<bool>();
                _ = Task.Run(async () =>
                {
                    try
                    {
                        await _semaphore.WaitAsync();
                        _db = DbFactory.CreateDb(path);
                        _tableInfos = await _db.GetFeatureClasses();
                        tcs.TrySetResult(true);
                    }
                    catch (Exception ex)
                    {
                        _db = null;
                        tcs.SetException(ex);
                    }
                    finally
                    {
                        _semaphore.Release();
                    }
                });
                return tcs.Task;
            }

            return Task.CompletedTask;
        }
    }


}
