/*
 * Prepares and fills mosaic datasets for a drone project: it checks that a mosaic dataset exists,
 * builds and queries raster type property sets through the native Drone2Map service, copies values
 * from observable dynamic objects into those sets, and runs the AddRastersToMosaicDataset,
 * RemoveRastersFromMosaicDataset and SetMosaicDatasetProperties geoprocessing tools. Property sets
 * are passed in by the caller and changed in place, so a caller can query a set, adjust it with
 * the Update methods, then register it with SetRasterTypePropertiesAsync to get the raster type
 * name used when adding rasters. Each geoprocessing step needs the project to be an
 * IGeoprocessingProject and returns false otherwise. Most failures are logged and reported as
 * false or an empty string; QueryRasterTypeProperties instead throws.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.DataSourcesRaster.OrthoMapping;
using ArcGIS.Desktop.Drone2Map.GP;
using GPToolInfo = ArcGIS.Desktop.Drone2Map.GP.GPToolInfo;
using ArcGIS.Desktop.Drone2Map.Logging;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Project.Interfaces;
using ArcGIS.Desktop.Drone2Map.Util;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Drone2Map;
using ObservableDynamicObject = ArcGIS.Desktop.Internal.Drone2Map.ObservableDynamicObject;

namespace ArcGIS.Desktop.Drone2Map.MosaicDataset
{
    /// <summary>
    /// Abstract, with the add and remove steps protected virtual, so subclasses can change how
    /// rasters are added or removed while reusing the property helpers.
    /// </summary>
    abstract class MosaicDatasetSupport
    {
        /// <summary>
        /// Public static and not readonly, so any code can reassign this shared value for every
        /// user of the class.
        /// </summary>
        public static string RasterType_RasterDataset = "Raster Dataset";

        /// <summary>
        /// A precondition check meant to run before adding rasters: a project without geoprocessing
        /// support fails silently, while a missing mosaic dataset is reported both to the project
        /// log and to the application logger.
        /// </summary>
        internal async Task<bool> CanAddRastersAsync(IDroneProject project, string mdPath)
        {
            // Runs before the existence check, so the dataset lookup happens only after the thread
            // check.
            Drone2MapModule.EnsureWorkerThread();

            if (!(project is IGeoprocessingProject))
                return false;

            if (!await DatasetUtils.Instance.MosaicDatasetExistsAsync(mdPath))
            {
                project.Log("Cannot create mosaic dataset output. Mosaic dataset does not exist.",
                                ProjectWorkflowCategory.Product, Logging.ProjectLogLevel.Basic, Logging.MessageType.Error);
                Drone2MapLogger.Error("Error Adding Rasters. mosaic dataset " + mdPath + " does not exist.", nameof(MosaicDatasetSupport), nameof(mdPath));
                return false;
            }


            return true;
        }

        /// <summary>
        /// Sets the raster type parameters on the worker thread.
        /// </summary>
        /// <param name="inRasterTypeName">name of raster type and properties to update.  Could be a raster or a scan/photo folder</param>
        /// <param name="pPropertySet">PropertySet from CreateMosaicDataset result messages, or may be hard-coded, e.g. for "RasterDataset"</param>
        /// <param name="dataConnection">dataConnection from result messages, or may be <code>null</code></param>
        /// <param name="outRasterTypeName">Output name for the raster type in the mosaic dataset</param>
        /// <param name="progressor">progressor object passed to QueuedTask.Run(func, progressor)</param>
        /// <returns>Raster type name created for use with AddRastersToMosaicDataset</returns>
        internal Task<string> SetRasterTypePropertiesAsync(string inRasterTypeName, INativePropertySet pPropertySet, CIMDataConnection dataConnection, string outRasterTypeName, Progressor progressor)
        {
            // QueuedTask.Run moves the work onto the ArcGIS Pro worker thread and hands the
            // progressor to it; the returned task carries the raster type name.
            return QueuedTask.Run(() =>
            {
                try
                {
                    //add the data connection to the property set.  
                    var strDataConnection = string.Empty;
                    // With no data connection, the property set gets no MosaicConnection entry at
                    // all rather than an empty one.
                    if (dataConnection != null)
                    {
                        strDataConnection = XmlUtil.SerializeCartoXObject(dataConnection);                        
                        // This writes into the caller's property set, so the connection stays on
                        // it after this method returns.
                        pPropertySet.SetValue("MosaicConnection", strDataConnection);
                    }

                    // A null result from the native service becomes an empty string, so callers
                    // only need to test for empty to detect failure.
                    return Drone2MapModule.Instance.D2MService.Drone2MapNativeService.SetRasterTypeParameters(inRasterTypeName, pPropertySet, outRasterTypeName) ?? string.Empty;
                }
                catch (COMException e)
                {
                    // Only COMException is caught here; any other exception escapes and faults the
                    // returned task.
                    Drone2MapLogger.Error(e, nameof(MosaicDatasetSupport), nameof(SetRasterTypePropertiesAsync));
                    Drone2MapLogger.Error("SetRasterTypeParameters failed", nameof(MosaicDatasetSupport), nameof(SetRasterTypePropertiesAsync));
                }
                // Reached only after a COMException has been logged, giving the same empty result
                // as a null name.
                return string.Empty;
            }, progressor);
        }

        /// <summary>
        /// Merges the members of the dynamic object into the nested GeometricFunctionParameters set
        /// rather than replacing it. For example, an object with members A and B sets A and B
        /// there, and any other existing entries keep their values.
        /// </summary>
        internal void UpdateOrthorectificationParameters(INativePropertySet rasterTypeProps, dynamic geometricFxArgsObj)
        {
            // A wrong type or null input is ignored without logging; the property set is left
            // unchanged.
            if (rasterTypeProps == null || !(geometricFxArgsObj is ObservableDynamicObject))
                return;
            try
            {
                dynamic geometricFxArgs = geometricFxArgsObj as ObservableDynamicObject;
                // The member names are collected first, then each value is read back through the
                // dynamic indexer when it is written.
                List<string> orthoFxList = new List<string>();
                foreach (var memberName in geometricFxArgs.DynamicMemberNames)
                {
                    orthoFxList.Add(memberName);
                }
                // The as cast gives null when the entry is missing or is not a property set, in
                // which case nothing is copied.
                INativePropertySet existingFxArgs = rasterTypeProps.GetValue("GeometricFunctionParameters") as INativePropertySet;
                if (existingFxArgs != null)
                {
                    foreach (var paramName in orthoFxList)
                    {
                        existingFxArgs.SetValue(paramName, (object)geometricFxArgs[paramName]);
                    }
                }
            }
            catch(Exception ex)
            {
                // Breaks into an attached debugger before logging; without one, the exception is
                // only logged and never rethrown.
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
                Drone2MapLogger.Error(ex.Message, nameof(MosaicDatasetSupport), nameof(UpdateOrthorectificationParameters));
            }
        }

        /// <summary>
        /// Copies each entry of the object's CurrentParameters set into the CurrentParameters set
        /// already held in the raster type properties, one value at a time.
        /// </summary>
        internal void UpdateCurrentParameters(INativePropertySet rasterTypeProps, dynamic parametersArgsObj)
        {            
            if (rasterTypeProps == null || !(parametersArgsObj is ObservableDynamicObject))
                return;
            try
            {
                dynamic parametersArgs = parametersArgsObj as ObservableDynamicObject;
                // Assigned from a dynamic member, so a missing member or wrong type fails at run
                // time and is caught below.
                INativePropertySet currentParams = parametersArgs.CurrentParameters;

                // There is no null check here. Any exception in the copy loop stops it and is
                // logged, and values already copied stay in place.
                INativePropertySet existingParameters = rasterTypeProps.GetValue("CurrentParameters") as INativePropertySet;
                // The observable wrapper is used only to list the member names and is disposed
                // once the loop ends. The values themselves are read from the underlying set.
                using (var observablePS = currentParams.MakeObservable())
                {
                    foreach (var paramName in observablePS.DynamicMemberNames)
                    {
                        var val = currentParams.GetValue(paramName);
                        existingParameters.SetValue(paramName, val);
                    }
                }
            }
            catch(Exception ex)
            {
                Drone2MapLogger.Error(ex.Message, nameof(MosaicDatasetSupport), nameof(UpdateCurrentParameters));
            }
        }

        /// <summary>
        /// Replaces the whole OrientationParameters entry with the object's value instead of
        /// merging individual fields.
        /// </summary>
        internal void UpdateOrientationParameters(INativePropertySet rasterTypeProps, dynamic orientationArgsObj)
        {
            if (rasterTypeProps == null || !(orientationArgsObj is ObservableDynamicObject))
                return;
            try
            {
                dynamic orientationArgs = orientationArgsObj as ObservableDynamicObject; rasterTypeProps.SetValue("OrientationParameters", (object)orientationArgs.OrientationParameters);
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex.Message, nameof(MosaicDatasetSupport), nameof(UpdateOrientationParameters));
            }
        }

        /// <summary>
        /// Like the orientation update, this overwrites the CameraProperties entry as a whole.
        /// </summary>
        internal void UpdateCameraProperties(INativePropertySet rasterTypeProps, dynamic cameraArgsObj)
        {
            if (rasterTypeProps == null || !(cameraArgsObj is ObservableDynamicObject))
                return;
            try
            {
                dynamic cameraArgs = cameraArgsObj as ObservableDynamicObject;
                rasterTypeProps.SetValue("CameraProperties", (object)cameraArgs.CameraProperties);
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex.Message, nameof(MosaicDatasetSupport), nameof(UpdateCameraProperties));
            }
        }

        /// <summary>
        /// RadiometricQuantityType is always written. PanelReflectanceFactors is written only when
        /// non-empty, so a null or empty value keeps whatever the property set already had.
        /// </summary>
        internal void UpdateRadiometricCalibrationProperties(INativePropertySet rasterTypeProps, dynamic calibrationArgsObj)
        {
            if (rasterTypeProps == null || !(calibrationArgsObj is ObservableDynamicObject))
                return;
            try
            {
                dynamic calibrationArgs = calibrationArgsObj as ObservableDynamicObject;
                rasterTypeProps.SetValue("RadiometricQuantityType", (object)calibrationArgs.RadiometricQuantityType);

                if (!string.IsNullOrEmpty(calibrationArgs.PanelReflectanceFactors))
                {
                    rasterTypeProps.SetValue("PanelReflectanceFactors", (object)calibrationArgs.PanelReflectanceFactors);
                }
            }
            catch (Exception ex)
            {
                Drone2MapLogger.Error(ex.Message, nameof(MosaicDatasetSupport), nameof(UpdateRadiometricCalibrationProperties));
            }
        }

        /// <summary>
        /// Runs synchronously on the calling thread with no dispatch through QueuedTask, and
        /// returns the native service's property set directly.
        /// </summary>
        internal INativePropertySet QueryRasterTypeProperties(string rasterTypeName, CIMDataConnection dataConnection, Progressor progressor)
        {
            try
            {
                string dataConnectionJson = string.Empty;
                if (dataConnection != null)
                {
                    // The data connection is serialized the same way as in
                    // SetRasterTypePropertiesAsync, and an empty string is sent when it is null.
                    dataConnectionJson = XmlUtil.SerializeCartoXObject(dataConnection);
                }
                return Drone2MapModule.Instance.D2MService.Drone2MapNativeService.QueryRasterTypeParameters(rasterTypeName, dataConnectionJson);
            }
            catch (COMException)
            {
                // Callers get a plain Exception with this message in place of the COMException.
                // Other exception types pass through unchanged.
                throw new Exception("QueryRasterTypeParameters failed");
            }
        }

        /// <summary>
        /// Runs AddRastersToMosaicDataset as a one-tool list: it builds optional environments,
        /// converts the parameters, sets a raster registry value, checks for cancellation, runs the
        /// tool and then clears the registry key on both the success and failure paths.
        /// </summary>
        protected virtual async Task<bool> AddRastersInternalAsync(IDroneProject project, 
                                                                    object[] addRastersParameters,
                                                                    string parallelProcessingFactor = "")
        {
            var gpProj = project as IGeoprocessingProject;
            if (gpProj == null) return false;

            var gpEnvs = new List<KeyValuePair<string, string>>();
            // A null, empty or whitespace factor adds no environment, so the tool uses its
            // default. A value such as "50%" becomes a parallelProcessingFactor environment for
            // this run only.
            if (!string.IsNullOrWhiteSpace(parallelProcessingFactor))
            {
                gpEnvs.Add(new KeyValuePair<string, string>("parallelProcessingFactor", parallelProcessingFactor));
            }

            // MakeValueArray turns the caller's objects into the string values the tool expects,
            // keeping their order, which must match the tool's parameter positions.
            IReadOnlyList<string> gpAddRastersParams = Geoprocessing.MakeValueArray(addRastersParameters);

            GPToolInfo gpAddToolInfo = new GPToolInfo(Properties.GeoprocessingLabels.AddingRastersToMosaicDataset, "management.AddRastersToMosaicDataset",
                                                ProjectWorkflowCategory.Product, gpAddRastersParams, GPExecuteToolFlags.RefreshProjectItems, gpEnvs);
            IList<GPToolInfo> gpToolList = new List<GPToolInfo>(1)
                                                {
                                                    gpAddToolInfo
                                                };

            Drone2MapLogger.Debug("Adding Rasters to mosaic dataset...", nameof(MosaicDatasetSupport), nameof(AddRastersInternalAsync));
            // Sets the raster registry value MosaicDataset.Synchronize.ParallelThreshold to 1
            // before the tool runs. The matching user key is deleted after the run, whether it
            // succeeds, fails or is cancelled.
            DataSourcesRasterModule.SaveToRasterRegistry("MosaicDataset.Synchronize.ParallelThreshold", 1);

            // Cancellation is checked once, before the tool starts. If it is already cancelled,
            // the tool never runs and the method takes the failure branch, logging an error and
            // clearing the registry key.
            bool success = !Drone2MapModule.Instance.D2MService.IsProcessingCancelled;
            if (success)
            {
                // The flag asks for project items to be refreshed after the tool runs, so new
                // content appears in the project.
                success = await gpProj.ExecuteGPToolsAsync(gpToolList, GPExecuteToolFlags.RefreshProjectItems);
            }
            if (!success)
            {
                Drone2MapLogger.Error("Error adding Rasters to mosaic dataset", nameof(MosaicDatasetSupport), nameof(AddRastersInternalAsync));
                D2MRegistryUtils.DeleteUserKey("SOFTWARE\\ESRI\\Drone2Map\\Raster\\MosaicDataset.Synchronize.ParallelThreshold");
                return false;
            }

            Drone2MapLogger.Debug("Rasters added to mosaic dataset.", nameof(MosaicDatasetSupport), nameof(AddRastersInternalAsync));
            Drone2MapLogger.Debug("mosaic dataset loaded.");
            D2MRegistryUtils.DeleteUserKey("SOFTWARE\\ESRI\\Drone2Map\\Raster\\MosaicDataset.Synchronize.ParallelThreshold");
            return true;
        }

        /// <summary>
        /// Follows the same pattern as the add step but takes parameters that are already strings,
        /// passes no environments and changes no registry values.
        /// </summary>
        protected virtual async Task<bool> RemoveRastersInternalAsync(IDroneProject project,
                                    IReadOnlyList<string> removeRastersParams)
        {
            var gpProj = project as IGeoprocessingProject;
            if (gpProj == null) return false;

            GPToolInfo gpRemoveToolInfo = new GPToolInfo(Properties.GeoprocessingLabels.RemovingRastersFromMosaicDataset, "management.RemoveRastersFromMosaicDataset",
                                                ProjectWorkflowCategory.Product, removeRastersParams, GPExecuteToolFlags.RefreshProjectItems);
            IList<GPToolInfo> gpToolList = new List<GPToolInfo>(1)
                                                {
                                                    gpRemoveToolInfo
                                                };

            Drone2MapLogger.Debug("Removing Rasters from mosaic dataset...", nameof(MosaicDatasetSupport), nameof(RemoveRastersInternalAsync));

            // As with adding, a cancellation requested before this point skips the tool and is
            // logged as an error.
            bool success = !Drone2MapModule.Instance.D2MService.IsProcessingCancelled;
            if (success)
            {
                success = await gpProj.ExecuteGPToolsAsync(gpToolList, GPExecuteToolFlags.RefreshProjectItems);
            }
            if (!success)
            {
                Drone2MapLogger.Error("Error removing Rasters from mosaic dataset", nameof(MosaicDatasetSupport), nameof(RemoveRastersInternalAsync));
                return false;
            }

            Drone2MapLogger.Debug("Rasters removed from mosaic dataset.", nameof(MosaicDatasetSupport), nameof(RemoveRastersInternalAsync));
            return true;
        }

        /// <summary>
        /// Returns false without running anything when the path is null or empty or the project
        /// cannot run geoprocessing; otherwise the result is the tool's success flag.
        /// </summary>
        public async Task<bool> SetMosaicDatasetPropertiesAsync(IDroneProject project, string mdPath, string applyCC, string mosaicOp,
            string mosaicMethod, string blendWidth)
        {
            if (string.IsNullOrEmpty(mdPath))
            {
                return false;
            }

            var gpProj = project as IGeoprocessingProject;
            if (gpProj == null) return false;

            // The list is positional: 39 values in the tool's parameter order, where "#" leaves a
            // parameter at its default. applyCC is the 12th value, the allowed mosaic methods list
            // the 15th, the chosen method the 16th, mosaicOp the 20th and blendWidth the 21st, so
            // adding or removing any "#" shifts every later value onto the wrong parameter. Empty
            // inputs default to APPLY, Seamline and BLEND, but blendWidth is passed as given, even
            // when null.
            var gpParams = Geoprocessing.MakeValueArray(
                new List<object>{
                    mdPath,

                    //Do not support
                    "#",
                    "#",
                    "#",
                    "#",
                    "#",
                    "#",
                    "#",
                    "#",
                    "#",
                    "#",

                    //2-2-23 workflow use case for CC has changed to 'applyCC' option
                    (String.IsNullOrEmpty(applyCC) ? "APPLY" : applyCC),

                    "#", //Do not support.
                    "#", //Do not support.

                    "None;Center;NorthWest;LockRaster;ByAttribute;Nadir;Viewpoint;Seamline", // mosaic_method
                    (String.IsNullOrEmpty(mosaicMethod) ? "Seamline" : mosaicMethod),

                    "#", //Do not support
                    "#",
                    "#",

                    (String.IsNullOrEmpty(mosaicOp) ? "BLEND" : mosaicOp),// mosaic_operator

                    blendWidth, //blend_width

                    //Do not support
                    "#",
                    "#",
                    "#",
                    "#",
                    "#",
                    "#",
                    "#",
                    "#",
                    "#",
                    "#",
                    "#",
                    "#",
                    "#",
                    "#",
                    "#",
                    "#",
                    "#",

                    "NONE",
        }.ToArray());

            // Logged under the Processing workflow category, unlike the add and remove steps,
            // which use Product.
            GPToolInfo gpAddToolInfo = new GPToolInfo(Properties.GeoprocessingLabels.SettingMDProperties, "management.SetMosaicDatasetProperties",
                                                ProjectWorkflowCategory.Processing, gpParams, GPExecuteToolFlags.RefreshProjectItems);

            // Runs a single tool directly with no cancellation check beforehand, and reads success
            // from the result object.
            var gpResult = await gpProj.ExecuteGPToolAsync(gpAddToolInfo);
            if (gpResult.Success == false)
            {
                return false;
            }
            return true;
        }
    }
}
