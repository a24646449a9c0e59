/*
 * Resolves table schemas and geodatabases from dataset paths or feature layers, and builds install
 * and support folder paths from registry values. A path is resolved through a map layer when it is
 * a CIM path, and otherwise by splitting it around ".gdb" to open a file geodatabase and the
 * dataset named by the last path segment. The synchronous data methods call ThrowOnWrongThread and
 * so must run on the queued worker thread, while GetFeatureClassDefinitionFromPathAsync schedules
 * its own work there through QueuedTask.Run. Exceptions caught in the data methods are logged and
 * turned into a null result.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Configuration.Models;
using ArcGIS.Desktop.Intelligence.Helpers;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using static ArcGIS.Core.Internal.Interop;
using EventLog = ArcGIS.Desktop.Framework.Utilities.EventLog;

namespace ArcGIS.Desktop.Intelligence.Configuration.Helpers
{

    internal class GDBHelper
    {
        public static List<Field> GetTableFieldsFromPath(string path)
        {
            // This check sits outside the try block, so a call from the wrong thread throws to the
            // caller instead of being logged.
            ThrowOnWrongThread();
            if (string.IsNullOrWhiteSpace(path))
                return null;
            FeatureLayer layer = null;
            // A CIM path is first looked up as a layer; if none is found, layer stays null and the
            // same string is then parsed as a file geodatabase path.
            if (path.IsCIMPATH())
            {
                layer = path.GetFeatureLayerFromURI();         
            }
            try
            {
                //Source path item exists in Content pane
                if (layer != null)
                {
                    // The field list is copied into a new List before the table is disposed at the
                    // end of the using block.
                    using (Table layerTable = layer.GetTable())
                        return layerTable?.GetDefinition()?.GetFields()?.ToList();
                }
                // Example: "C:\data\x.gdb\ds\Roads" splits into "C:\data\x" and "\ds\Roads"; a
                // path with no ".gdb" gives one part and one with two gives three, and both return
                // null.
                string[] saDataSetPaths = path.Split(new string[] { ".gdb" }, StringSplitOptions.None);
                if (saDataSetPaths.Length != 2)
                    return null;

                string gdbPath = saDataSetPaths[0] + ".gdb";
                // Only the last backslash segment is kept, "Roads" in the example, so any feature
                // dataset folder in between is dropped.
                string targetFC = saDataSetPaths[1].Split(new string[] { @"\" }, StringSplitOptions.None).LastOrDefault();
                using (Geodatabase inputGeodatabase = new Geodatabase(new FileGeodatabaseConnectionPath(new Uri(gdbPath))))
                using (Table dataTable = inputGeodatabase.OpenDataset<ArcGIS.Core.Data.Table>(targetFC))
                {
                    return dataTable?.GetDefinition()?.GetFields()?.ToList();
                }
            }
            catch (Exception ex)
            {
                // The layer's connection status in the message is empty when the path was not
                // resolved to a layer.
                ModuleICAP.Instance?.EventLogger?.EventLogWrite(EventLog.EventType.Error, $"{ex.Message}, {path}, flayer:{layer?.ConnectionStatus}", caller: "GetTableFieldsFromPath");
            }

            return null;
        }

        public async static Task<TableDefinition> GetFeatureClassDefinitionFromPathAsync(string path)
        {
            // Uses the same ".gdb" split and dataset-name rule as GetTableFieldsFromPath, but runs
            // on the worker thread and asks for the definition typed as a feature class.
            return await QueuedTask.Run(() =>
            {
                string[] saDataSetPaths = path.Split(new string[] { ".gdb" }, StringSplitOptions.None);
                if (saDataSetPaths.Length != 2)
                    return null;

                string gdbPath = saDataSetPaths[0] + ".gdb";
                string targetFC = saDataSetPaths[1].Split(new string[] { @"\" }, StringSplitOptions.None).LastOrDefault();
                using (Geodatabase inputGeodatabase = new Geodatabase(new FileGeodatabaseConnectionPath(new Uri(gdbPath))))              
                {
                    try
                    {
                        return inputGeodatabase.GetDefinition<FeatureClassDefinition>(targetFC);
                    }
                    catch (Exception ex)
                    {
                        // Only exceptions from GetDefinition are caught here; they are logged with
                        // the path and the lambda then returns null.
                        ModuleICAP.Instance?.EventLogger?.EventLogWrite(EventLog.EventType.Error, "path : " + path + ", msg : " + ex.Message, caller: "GetFeatureClassDefinitionFromPathAsync");
                    }
                    return null;
                }
            });
        }

        /// <summary>
        /// Get the geodatabase in which the table associated with the feature layer resides
        /// </summary>
        /// <param name="featureLayer"></param>
        /// <returns></returns>
        public static Geodatabase GetGeodatabaseFromFeatureLayer(FeatureLayer featureLayer)
        {
            ThrowOnWrongThread();
            if (featureLayer is null)
                return null;
            try
            {
                //featurelayer must be rooted to a geodatabase backed datasource
                using (var table = featureLayer.GetTable())
                {
                    var datastore = table?.GetDatastore();
                    // A missing datastore or an UnknownDatastore gives null, and any other
                    // non-geodatabase datastore also gives null through the as cast below.
                    if (datastore == null || datastore is UnknownDatastore)
                        return null;

                    return datastore as Geodatabase;
                }
            }
            catch (Exception ex)
            {
                ModuleICAP.Instance?.EventLogger?.EventLogWrite(EventLog.EventType.Error, $"featureLayer connection status : {featureLayer.ConnectionStatus}, msg = {ex.Message}", caller: "GetGeodatabaseFromFeatureLayer");
            }
            return null;
        }

        internal static string GetElraVoGPImagesFolder()
        {
            // If the install folder lookup returns an empty string, the result is just the
            // relative "Resources\ArcToolBox\Images" path.
            return Path.Combine(PythonHelper.GetElraVoInstallFolder(), @"Resources\ArcToolBox\Images");
        }


        internal static string GetICAPInstallFolder()
        {
            // Checks the machine-wide key first and falls back to the current user's key; a
            // missing key or value becomes an empty string.
            var icapInstallFolderPath = Microsoft.Win32.Registry.GetValue(Microsoft.Win32.Registry.LocalMachine?.ToString() + @"\SOFTWARE\ESRI\ElraVoIntelligence", "InstallDir", null)?.ToString() ?? "";
            if (string.IsNullOrWhiteSpace(icapInstallFolderPath))
                icapInstallFolderPath = Microsoft.Win32.Registry.GetValue(Microsoft.Win32.Registry.CurrentUser?.ToString() + @"\SOFTWARE\ESRI\ElraVoIntelligence", "InstallDir", null)?.ToString() ?? "";
            ModuleICAP.Instance.EventLogger.EventLogWrite(EventLog.EventType.Debug, "Intel install folder location = " + icapInstallFolderPath, caller: "GetICAPInstallFolder");
            return icapInstallFolderPath;
        }



        /// <summary>
        /// Folder that is the parent folder of icap folders
        /// </summary>
        /// <returns></returns>
        internal static string GetICAPSupportFilesFolder()
        {
            var icapSupportFilesFolderPath = "";
            var installFolder = GetICAPInstallFolder();
            // A path is built only when the install folder is non-blank and exists; otherwise the
            // empty string is logged and returned. The supportfiles folder itself is not checked.
            if (!string.IsNullOrWhiteSpace(installFolder) && Directory.Exists(installFolder))
            {
                icapSupportFilesFolderPath = Path.Combine(installFolder, @"supportfiles");
            }
            ModuleICAP.Instance.EventLogger.EventLogWrite(EventLog.EventType.Debug, "Intel support files folder location = " + icapSupportFilesFolderPath, caller: "GetICAPSupportFilesFolder");

            return icapSupportFilesFolderPath;
        }

     
    }
}
