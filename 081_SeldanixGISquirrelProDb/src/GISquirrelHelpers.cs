/*
 * Extension methods that tell whether a feature layer or feature class is served by the GISquirrel
 * plugin datasource, read the connection file back out of that datasource's path, fetch table
 * details through an IDatabase, and add a GISquirrel table to the active map. The identifier
 * constant links them: the checks compare a datastore's plugin identifier with it, and
 * AddLayerToActiveMap builds a plugin datastore with it. GetTableInfo runs the chain in order: it
 * checks the layer or class, gets its connection file, creates and opens a database through
 * DbFactory, queries DatasetDetails by the feature class name, and closes the connection only if
 * it opened it. Calls to the ArcGIS datastore are wrapped in QueuedTask.Run.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.PluginDatastore;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using Microsoft.Data.SqlClient;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Seldanix.GISquirrel.Pro.Db
{
    public static class GISquirrelHelpers
    {
        // You must use the exact Name of the Datasource from the Config.Xml
        public const string GISquirrelPluginDatasourceIdentifier = "seldanix_GISquirrel_PluginDatasource";
        #region GISquirrel Layer

        /// <summary>
        /// Returns true if this layer is derived from GISquirrel
        /// </summary>
        /// <param name="fLayer"></param>
        /// <returns></returns>
        public static async Task<bool> IsGISquirrelLayer(this FeatureLayer fLayer)
        {
            // Stays false for a null layer, a layer with no feature class, or any exception raised
            // during the check.
            bool result = false;
            if (fLayer != null)
            {
                await QueuedTask.Run(async () =>
                {
                    try
                    {
                        FeatureClass fClass = fLayer.GetFeatureClass();
                        if (fClass != null)
                            result = await IsGISquirrelFeatureClass(fClass);
                    }
                    catch (Exception) { }
                });

            }
            return result;
        }

        #endregion

        #region Feature Class
        /// <summary>
        /// Returns true if this feature class is derived from GISquirrel
        /// </summary>
        /// <param name="fClass"></param>
        /// <returns></returns>
        public static async Task<bool> IsGISquirrelFeatureClass(this FeatureClass fClass)
        {
            bool result = false;
            if (fClass != null)
            {
                await QueuedTask.Run(() =>
                {
                    // Both pattern matches must succeed. A datastore that is not a plugin
                    // datastore, or a connector of another type, leaves the result false.
                    if (fClass.GetDatastore() is PluginDatastore pd && pd.GetConnector() is PluginDatasourceConnectionPath pdsPath)
                    {
                        result = GISquirrelPluginDatasourceIdentifier.Equals(pdsPath.PluginIdentifier, StringComparison.OrdinalIgnoreCase);
                    }
                });
            }
            return result;
        }

        #endregion

        #region Connection File

        /// <summary>
        /// Returns a valid GISquirrel Connection file from a datasource
        /// derived from a GISquirrel Layer
        /// </summary>
        /// <param name="fLayer"></param>
        /// <returns></returns>
        public static async Task<ConnectionFile> GetConnectionFile(this FeatureLayer fLayer)
        {
            ConnectionFile connectionFile = null;
            if (fLayer != null)
            {
                // If GetFeatureClass returns null, the FeatureClass overload is still called as an
                // extension method and returns null.
                await QueuedTask.Run(async () => { connectionFile = await fLayer.GetFeatureClass().GetConnectionFile(); });
            }
            return connectionFile;
        }

        /// <summary>
        /// Returns a valid GISquirrel Connection file from a datasource
        /// derived from a GISquirrel FeatureClass
        /// </summary>
        /// <param name="fClass"></param>
        /// <returns></returns>
        public static async Task<ConnectionFile> GetConnectionFile(this FeatureClass fClass)
        {
            ConnectionFile connectionFile = null;
            if (fClass != null)
            {
                await QueuedTask.Run(() =>
                {
                    if (fClass.GetDatastore() is PluginDatastore pd && pd.GetConnector() is PluginDatasourceConnectionPath pdsPath)
                    {
                        // A relative datasource URI yields a null connection file.
                        if (pdsPath.DatasourcePath.IsAbsoluteUri)
                        {
                            // The path is unescaped and everything from the first pipe onward is
                            // dropped. For example, "my%20db.sqc|Roads" becomes "my db.sqc|Roads",
                            // and then "my db.sqc".
                            string fileName = Uri.UnescapeDataString(pdsPath.DatasourcePath.AbsolutePath).Split('|').First();
                            // A path that is not an existing file gives null instead of an
                            // exception.
                            if (File.Exists(fileName))
                            {
                                // If the ConnectionFile constructor fails, the result stays null.
                                try
                                {
                                    connectionFile = new ConnectionFile(fileName, false);
                                }
                                catch (Exception) { }
                            }
                        }
                    }
                }
                );
            }
            return connectionFile;
        }
        #endregion

        /// <summary>
        /// Returns null when the layer is null or not GISquirrel. If the caller passes a database
        /// that is already open, it is used as it is and left open. If the database is closed, it
        /// is opened here and closed again. If no database is passed, one is created from the
        /// layer's connection file, used, and closed.
        /// </summary>
        public static async Task<GISquirrelTableInfo> GetTableInfo(this FeatureLayer fLayer, IDatabase db = null)
        {
            if (fLayer is not null && await IsGISquirrelLayer(fLayer))
            {
                bool closeConnection = false;
                try
                {
                    if (db == null)
                    {
                        // The connection file is read from the layer's datasource path and passed
                        // straight to DbFactory, with no check for null.
                        var c = await fLayer.GetConnectionFile();
                        db = DbFactory.CreateDb(c);
                        db.OpenConnection();
                        closeConnection = true;
                    }
                    else if ((db.ConnectionState & ConnectionState.Open) != ConnectionState.Open)
                    {
                        db.OpenConnection();
                        closeConnection = true;
                    }
                    // The feature class name is read inside QueuedTask.Run. Because the finally
                    // block runs only after DatasetDetails returns, the connection stays open for
                    // the whole query.
                    return db?.DatasetDetails(await QueuedTask.Run(() => { return fLayer.GetFeatureClass().GetName(); }));
                }
                finally
                {
                    // closeConnection is true only when this method opened the connection itself,
                    // so a connection the caller opened is never closed here.
                    if (closeConnection) { db?.CloseConnection(); }
                }
            }
            return null;
        }

        /// <summary>
        /// This works the same way as the FeatureLayer overload. A null feature class fails the
        /// GISquirrel check, so the method returns null.
        /// </summary>
        public static async Task<GISquirrelTableInfo> GetTableInfo(this FeatureClass fClass, IDatabase db = null)
        {
            if (await IsGISquirrelFeatureClass(fClass))
            {
                bool closeConnection = false;
                try
                {
                    if (db == null)
                    {
                        var c = await fClass.GetConnectionFile();
                        db = DbFactory.CreateDb(c);
                        db.OpenConnection();
                        closeConnection = true;
                    }
                    else if ((db.ConnectionState & ConnectionState.Open) != ConnectionState.Open)
                    {
                        db.OpenConnection();
                        closeConnection = true;
                    }
                    return db?.DatasetDetails(await QueuedTask.Run(() => { return fClass.GetName(); }));
                }
                finally
                {
                    if (closeConnection) { db?.CloseConnection(); }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null without touching the map when the table info or the connection file is
        /// null. Exceptions are rethrown to the caller, and the progress dialog is hidden either
        /// way.
        /// </summary>
        public static async Task<MapMember> AddLayerToActiveMap(this GISquirrelTableInfo featureClass, ConnectionFile connectionFile,GroupLayer group = null,FeatureLayer templateLayer = null)
        {
            MapMember layout = null;
            if (featureClass != null && connectionFile != null)
            {
                await QueuedTask.Run(() =>
                {
                    MapHelpers.ShowProgressDialog(string.Format(Properties.Resources.MesssageOpeningDatabase, Path.GetFileName(connectionFile.File)));
                    try
                    {
                        // The datastore path is built from the connection file's path.
                        // GetConnectionFile later reads that same path back by unescaping it and
                        // cutting it at the pipe.
                        using (PluginDatastore workspace = new PluginDatastore(new PluginDatasourceConnectionPath(GISquirrelPluginDatasourceIdentifier, new Uri(connectionFile.File))))
                        {
                            MapHelpers.ShowProgressDialog(string.Format(Properties.Resources.MessageAddingLayer, featureClass.Name));
                            // The table is opened by the name stored in the table info, so that
                            // name must match a dataset the plugin datasource exposes.
                            using (Table table = workspace.OpenTable(featureClass.Name))
                            {
                                // A spatial table opens as a FeatureClass and becomes a feature
                                // layer. Any other table becomes a standalone table.
                                if (table is FeatureClass fc)
                                {
                                    // A layer goes into the group when one is given, and otherwise
                                    // into the active map view's map.
                                    if (group != null)
                                    {
                                        layout =
                                        LayerFactory.Instance.CreateLayer<FeatureLayer>(new FeatureLayerCreationParams(fc), group);
                                    }
                                    else
                                    {
                                        layout =
                                        LayerFactory.Instance.CreateLayer<FeatureLayer>(new FeatureLayerCreationParams(fc), MapView.Active.Map);
                                    }
                                    // The renderer is copied only onto a newly created feature
                                    // layer. For standalone tables the template layer is ignored.
                                    if (templateLayer != null && layout is FeatureLayer fl)
                                    {
                                        fl.SetRenderer(templateLayer.GetRenderer());
                                    }
                                }
                                else
                                {
                                    // Standalone tables follow the same rule as layers: they go
                                    // into the group if one is given, and otherwise into the
                                    // active map.
                                    if (group != null)
                                    {

                                        layout =
                                        StandaloneTableFactory.Instance.CreateStandaloneTable(new StandaloneTableCreationParams(table), group);
                                    }
                                    else
                                    {
                                        layout =
                                        StandaloneTableFactory.Instance.CreateStandaloneTable(new StandaloneTableCreationParams(table), MapView.Active.Map);

                                    }

                                }
                            }

                        }

                    }
                    catch (Exception) { throw; }
                    finally
                    {
                        // This runs on success and on failure, so the dialog opened before the
                        // datastore was created is always closed.
                        MapHelpers.HideProgressDialog();
                    }
                });
            }
            return layout;
        }
    }
}
