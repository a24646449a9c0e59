/*
 * Wraps native raster-type and remote-job services in tasks so UI code can await them. The
 * raster-type, trajectory, camera and frames-table calls run through QueuedTask.Run. Most turn a
 * COMException into a plain Exception with a fixed message, but a few return null or an empty
 * string instead. The remote raster analysis and ortho mapping calls run through
 * BackgroundTask.Run and share the lazily created RemoteTaskProcessorService. Some of them store
 * their first answer in static fields (_canDoRemoteRasterAnalysis, _canDoRemoteOrthoMapping,
 * _portalSharingPrivileges) and reuse it on later calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ESRI.ArcGIS.ItemIndex;
using Polyline = ArcGIS.Core.Geometry.Polyline;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Mapping.Events;
using Path = System.IO.Path;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.DataSourcesRaster
{
  public sealed partial class DataSourcesRasterModule
    {
    /// <summary>
    /// Returns the raster type names from RasterTypeService, running on the queued task with the
    /// caller's progressor; a COM failure surfaces as a generic Exception when the task is awaited,
    /// and the COM error details are not kept.
    /// </summary>
    internal static Task<string[]> QueryRasterTypeNames(Progressor prog)
    {
            return QueuedTask.Run(() => 
            {
                try
                {
                    return RasterTypeService.QueryRasterTypeNames();
                }
                catch (COMException)
                {
                    throw new Exception("Failed to query raster type names");
                }
      }, prog, TaskCreationOptions.None);
    }

    /// <summary>
    /// Same pattern as QueryRasterTypeNames, but for trajectory type names; the failure message it
    /// throws is the same text as the raster-type query's.
    /// </summary>
    internal static Task<string[]> QueryTrajectoryTypeNames(Progressor prog)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return RasterTypeService.QueryTrajectoryTypeNames();
        }
        catch (COMException)
        {
          throw new Exception("Failed to query raster type names");
        }
      }, prog, TaskCreationOptions.None);
    }

    /// <summary>
    /// An empty or null rasterTypeName returns a null Task, not a completed task holding null, so
    /// callers must check the result before awaiting it.
    /// </summary>
    internal static Task<INativePropertySet> QueryRasterTypeProperties(string rasterTypeName, CIMDataConnection dataConnection, Progressor progressor)
    {
            if (string.IsNullOrEmpty(rasterTypeName))
            {
                return null;
            }

            return QueuedTask.Run(() => 
            {
                try
                {
                    string xmlDataConnection = string.Empty;
                    // Without a connection, an empty string is passed as the serialized connection
                    // instead of null.
                    if (dataConnection != null)
                    {
                        xmlDataConnection = XmlUtil.SerializeCartoXObject(dataConnection);
                    }

                    return RasterTypeService.QueryRasterTypeParameters(rasterTypeName, xmlDataConnection);
                }
                catch (COMException)
                {
                    throw new Exception("QueryRasterTypeParameters failed");
                }
      }, progressor, TaskCreationOptions.None);
    }

    /// <summary>
    /// Unlike QueryRasterTypeProperties, this has no early check on rasterTypeName, so an empty
    /// name still goes to the native service.
    /// </summary>
    internal static Task<INativePropertySet> QueryUpdatedRasterTypeProperties(string rasterTypeName, CIMDataConnection dataConnection, INativePropertySet pCurrentProperties, Progressor progressor)
    {
      return QueuedTask.Run(() =>
        {
          try
          {
            string xmlDataConnection = string.Empty;
            if (dataConnection != null)
            {
              xmlDataConnection = XmlUtil.SerializeCartoXObject(dataConnection);
            }
            return RasterTypeService.QueryUpdatedRasterTypeParameters(rasterTypeName, xmlDataConnection, pCurrentProperties);
          }
          catch (COMException)
          {
            throw new Exception("QueryUpdatedRasterTypeParameters failed");
          }
        }, progressor, TaskCreationOptions.None);
    }

    /// <summary>
    /// Writes the serialized connection into the caller's property set under "MosaicConnection"
    /// before saving, so pPropertySet is changed in place; when dataConnection is null that key is
    /// left as it was.
    /// </summary>
    internal static Task<string> SetRasterTypeProperties(string inRasterTypeName, INativePropertySet pPropertySet, CIMDataConnection dataConnection, string outRasterTypeName, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
            try
            {
                string xmlDataConnection = string.Empty;
                if (dataConnection != null)
                {
                    xmlDataConnection = XmlUtil.SerializeCartoXObject(dataConnection);
                    // The serialized connection goes into the property set because
                    // SetRasterTypeParameters takes no separate connection argument.
                    pPropertySet.SetValue("MosaicConnection", xmlDataConnection);
                }

                // Returns whatever string the native SetRasterTypeParameters call produces for the
                // output raster type name.
                return RasterTypeService.SetRasterTypeParameters(inRasterTypeName, pPropertySet, outRasterTypeName);
            }
            catch (COMException)
            {
                throw new Exception("SetRasterTypeParameters failed");
            }
        }, progressor, TaskCreationOptions.None);
    }
    
    /// <summary>
    /// Passes the variable file path and the current properties straight to the service and returns
    /// the property set it yields.
    /// </summary>
    internal static Task<INativePropertySet> QueryVariables(string inVariableFilePath, INativePropertySet pProperties, Progressor progressor)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          return RasterTypeService.QueryVariables(inVariableFilePath, pProperties);
        }
        catch (COMException)
        {
          throw new Exception("QueryVariables failed");
        }
      }, progressor, TaskCreationOptions.None);
    }

    /// <summary>
    /// As with QueryRasterTypeProperties, an empty path returns a null Task rather than a finished
    /// one; pProperties is not forwarded to the service.
    /// </summary>
    internal static Task<INativePropertySet> QueryTrajectoryInfo(string inTrajFilePath, INativePropertySet pProperties, Progressor progressor)
    {
      if (string.IsNullOrEmpty(inTrajFilePath))
      {
        return null;
      }

      return QueuedTask.Run(() => 
      {
        try
        {
          return RasterTypeService.QueryTrajectoryInfo(inTrajFilePath);
        }
        catch (COMException)
        {
          throw new Exception("QueryTrajectoryInfo failed");
        }
      }, progressor, TaskCreationOptions.None);
    }
    
    /// <summary>
    /// Has no return value, so callers can only await completion; the service fills or updates the
    /// property sets passed in.
    /// </summary>
    internal static Task GetUpdatedVariableNamesAsync(string gribTabPaths, INativePropertySet pVariables, INativePropertySet pGDALProperties, Progressor progressor)
    {
      return QueuedTask.Run(() => 
      {
          try
          {
              RasterTypeService.GetUpdatedVariableNames(gribTabPaths, pVariables, pGDALProperties);
          }
          catch (COMException)
          {
              throw new Exception("GetUpdatedVariableNamesAsync failed");
          }
          return;
      }, progressor, TaskCreationOptions.None);
    }
    
    /// <summary>
    /// Returns the cell spacing as a double for the named variable, read from the GDAL metadata
    /// property set.
    /// </summary>
    internal static Task<double> GetCellSpacingAsync(string pVariableName, INativePropertySet pGDALMetadata, Progressor progressor)
    {
      return QueuedTask.Run(() => 
      {
        try
        {
          return RasterTypeService.GetCellSpacing(pVariableName, pGDALMetadata);
        }
        catch (COMException)
        {
          throw new Exception("GetCellSpacingAsync failed");
        }
      }, progressor, TaskCreationOptions.None);
    }
        
    internal static Task<INativePropertySet> GetUAVCameraParameters(string inCameraFilePath, Progressor progressor)
    {
      return QueuedTask.Run(() => 
        {
          try
          {
            return RasterTypeService.GetUAVCameraParameters(inCameraFilePath);
          }
          catch (COMException)
          {
            throw new Exception("GetUAVCameraParameters failed");
          }
      }, progressor, TaskCreationOptions.None);
    }
    
    /// <summary>
    /// Runs without progress reporting, and a COM failure yields a null property set instead of an
    /// exception, so callers must handle null.
    /// </summary>
    internal static Task<INativePropertySet> GetRasterTypeDataSourceInfoAsync(string rasterTypeName)
    {
      return QueuedTask.Run(() => 
      {
        try
        {
          return RasterTypeService.GetRasterTypeDataSourceInfo(rasterTypeName);
        }
        catch (COMException)
        {
          return null;
        }
      }, Progressor.None);
        }

        /// <summary>
        /// Any exception, not just COM, is caught, its message written to Trace, and null returned;
        /// the task therefore never faults for a service error.
        /// </summary>
        internal static Task<INativePropertySet> GetClosestMatchCameraParametersAsync(string cameraMake, string cameraModel, double focalLength, int columns, int rows)
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    return RasterTypeService.GetClosestMatchCameraParameters(cameraMake, cameraModel, focalLength, columns, rows);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
                return null;
            });
        }

        /// <summary>
        /// Returns the frames-table info as a dictionary, or null if the service gives nothing, the
        /// JSON cannot be read into a dictionary, or anything in the block throws.
        /// </summary>
        internal static Task<Dictionary<string, object>> TryGetInfoFromFramesTableAsync(string frameTablePath)
        {
            return QueuedTask.Run(() =>
            {
                try
                {
                    string prjWKT = string.Empty;
                    string info = RasterTypeService.TryGetInfoFromFramesTable(frameTablePath);
                    if (string.IsNullOrEmpty(info))
                        return null;
                    var deseralizedInfo = RasterFunctionEditor.RFxEditorUtils.DeserializeJSONObject<Dictionary<string, object>>(info);
                    if (deseralizedInfo == null)
                        return null;
                    // If the JSON carried a WKT string under "srWKT", it is turned into a spatial
                    // reference object and stored under "spatialReference", replacing the text
                    // entry.
                    var hasPrjWKT = PortalUtils.TryGetMemberValue(deseralizedInfo, "srWKT", out prjWKT);
                    if (hasPrjWKT && !string.IsNullOrEmpty(prjWKT))
                    {
                        var prjSpatialReference = SpatialReferenceBuilder.CreateSpatialReference(prjWKT);
                        // When no spatial reference is built, the raw "srWKT" string stays in the
                        // dictionary. Example: {"srWKT": "<wkt>", "x": 1} becomes {"x": 1,
                        // "spatialReference": <SpatialReference>}.
                        if (prjSpatialReference != null)
                        {
                            //remove the srWKT value
                            deseralizedInfo.Remove("srWKT");
                            //update the key to spatialReference
                            deseralizedInfo.Add("spatialReference", prjSpatialReference);
                        }
                    }
                    return deseralizedInfo;
                }
                catch (Exception ex)
                {
                    DataSourcesRasterUtils.ProcessException("DataSourcesRasterModule", "TryGetInfoFromFramesTableAsync", ex);
                }
                return null;
            });
        }

    /// <summary>
    /// Builds a per-camera map: each top-level key maps to a case-insensitive copy of that camera's
    /// parameter dictionary.
    /// </summary>
    internal static Task<Dictionary<string, object>> TryGetFrameCameraParametersAsync(string cameraTablePath, string[] cameraIDs)
    {
      return QueuedTask.Run(() =>
      {
        try
        {
          var result = RasterTypeService.TryGetFrameCameraParameters(cameraTablePath, cameraIDs);
          if (string.IsNullOrEmpty(result))
            return null;
          var deseralized = RasterFunctionEditor.RFxEditorUtils.DeserializeJSONObject<Dictionary<string, object>>(result);
          if (deseralized == null)
            return null;
          var retVal = new Dictionary<string, object>();
          foreach (var pair in deseralized)
          {
            // Entries whose value is not itself a dictionary are left out of the result.
            var value = pair.Value as Dictionary<string, object>;
            if (value != null)
            {
              // Dictionary.Add throws if "IsAdditionalOptionsRequired" is already present; that
              // exception is caught below and the whole call returns null.
              value.Add("IsAdditionalOptionsRequired", false);
              // The copy uses an ordinal case-insensitive comparer, so a lookup of "focallength"
              // finds a key stored as "FocalLength"; if two keys differ only by case, this
              // constructor throws and the result is null.
              retVal.Add(pair.Key, new Dictionary<string, object>(value, StringComparer.OrdinalIgnoreCase));
            }
          }
          return retVal;
        }
        catch (Exception ex)
        {
                    DataSourcesRasterUtils.ProcessException("DataSourcesRasterModule", "TryGetInfoFromFramesTableAsync", ex);
        }
        return null;
        });
    }

        /// <summary>
        /// If any of the three arguments is null or empty, a finished task holding an empty string
        /// is returned and the service is not called.
        /// </summary>
        internal static Task<string> SaveFramesTableWithUpdatedSRAsync(string wksGDBPath, string frTable, string wkidStr)
    {
      if (string.IsNullOrEmpty(wksGDBPath) || string.IsNullOrEmpty(frTable) || string.IsNullOrEmpty(wkidStr))
        return Task.FromResult(string.Empty);

      // The module and method names are passed to SafeQueuedTaskRunAsync with the work to run.
      return DataSourcesRasterUtils.SafeQueuedTaskRunAsync(() =>
      {
          return RasterTypeService.SaveFramesTableWithUpdatedSR(wksGDBPath, frTable, wkidStr);
      }, "DataSourcesRasterModule", "SaveFramesTableWithUpdatedSRAsync");
    }

        /// <summary>
        /// Looks up the geoprocessing toolboxes pane by its DAML id and activates it; the
        /// null-conditional call skips activation when no pane with that id is found.
        /// </summary>
        internal static void ShowGPDockPane()
        {
            var dockPane = FrameworkApplication.DockPaneManager.Find("esri_geoprocessing_toolBoxes");
            dockPane?.Activate();
        }

        /// <summary>
        /// Returns the spatial reference text the service reports for the sensor data in the folder
        /// under the given raster type.
        /// </summary>
        internal static Task<string> QuerySensorDataSRAsync(string inFolder, string rasterType, Progressor progressor)
    {
            return QueuedTask.Run(() => 
            {
                try
                {
                    return RasterTypeService.QuerySensorDataSR(inFolder, rasterType);
                }
                catch (COMException)
                {
                    throw new Exception("QuerySensorDataSR failed");
                }
            }, progressor, TaskCreationOptions.None);
    }
    
    /// <summary>
    /// Created on first access: the service is found through ServiceManager and the current module
    /// is registered with it via Advise, so later reads reuse the same instance and registration
    /// happens once.
    /// </summary>
    internal static IRemoteTaskProcessorService RemoteTaskProcessorService
    {
      get
      {
        if (_remoteTaskProcessorService == null)
        {
          _remoteTaskProcessorService = ServiceManager.Find<IRemoteTaskProcessorService>();
          ((_remoteTaskProcessorService) as IDesktopServiceRegisterSync).Advise(DataSourcesRasterModule.Current);
        }
        return _remoteTaskProcessorService;
      }
    }

    /// <summary>
    /// Runs the synchronous check on a background thread at normal priority with no progress shown.
    /// </summary>
    internal static Task<bool> DoesSupportRemoteTaskTypeAsync(string portalURL, esriRemoteTaskType taskType)
    {
      return BackgroundTask.Run(TaskPriority.normal, () => DoesSupportRemoteTaskType(portalURL, taskType), BackgroundProgressor.None);
    }

    internal static bool DoesSupportRemoteTaskType(string portalURL, esriRemoteTaskType taskType)
    {
      return RemoteTaskProcessorService.DoesSupportTaskType(portalURL, taskType);
    }

    internal static Task<bool> CanDoRemoteRasterAnalysisAsync(string portalURL)
    {
      return BackgroundTask.Run(TaskPriority.normal, () => CanDoRemoteRasterAnalysis(portalURL), BackgroundProgressor.None);
    }
    /// <summary>
    /// The first result is kept in _canDoRemoteRasterAnalysis and returned on later calls whatever
    /// portalURL they pass; any exception yields false and is not cached, so the next call tries
    /// again.
    /// </summary>
    internal static bool CanDoRemoteRasterAnalysis(string portalURL)
    {
      try
      {
        if (!_canDoRemoteRasterAnalysis.HasValue)
        {
          _canDoRemoteRasterAnalysis = DoesSupportRemoteTaskType(portalURL, esriRemoteTaskType.RasterAnalysis);
        }
        return _canDoRemoteRasterAnalysis.Value;
      }
      catch
      {
        return false;
      }
    }

    internal static Task<bool> CanDoRemoteOrthoMappingAsync(string portalURL)
    {
      return BackgroundTask.Run(TaskPriority.normal, () => CanDoRemoteOrthoMapping(portalURL), BackgroundProgressor.None);
    }
    /// <summary>
    /// Same caching rule as CanDoRemoteRasterAnalysis, kept in _canDoRemoteOrthoMapping for the
    /// OrthoMapping task type.
    /// </summary>
    internal static bool CanDoRemoteOrthoMapping(string portalURL)
    {
      try
      {
        if (!_canDoRemoteOrthoMapping.HasValue)
        {
          _canDoRemoteOrthoMapping = DoesSupportRemoteTaskType(portalURL, esriRemoteTaskType.OrthoMapping);
        }
        return _canDoRemoteOrthoMapping.Value;
      }
      catch
      {
        return false;
      }
    }

    internal static Task<INativePropertySet> GetPortalSharingPrivilegesAsync(string portalURL)
    {
      return BackgroundTask.Run(TaskPriority.normal, () => GetPortalSharingPrivileges(portalURL), BackgroundProgressor.None);
    }
    /// <summary>
    /// The property set from the first successful call is cached and reused for every later
    /// portalURL; a failure returns null, and because the field stays null the next call asks the
    /// service again.
    /// </summary>
    internal static INativePropertySet GetPortalSharingPrivileges(string portalURL)
    {
      try
      {
        if (_portalSharingPrivileges == null)
        {
          _portalSharingPrivileges = RemoteTaskProcessorService.GetPortalSharingPrivileges(portalURL);
        }
        return _portalSharingPrivileges;
      }
      catch
      {
        return null;
      }
    }

    internal static Task<string> SubmitJobAsync(string portalURL, esriRemoteTaskType taskType, string taskName, IDictionary<string, string> taskParams)
    {
      return BackgroundTask.Run<string>(TaskPriority.normal, () => SubmitJob(portalURL, taskType, taskName, taskParams), BackgroundProgressor.None);
    }
    /// <summary>
    /// Copies each parameter pair into a new native property set, then submits; there is no
    /// try/catch, so service errors propagate to the caller or fault the task from SubmitJobAsync.
    /// </summary>
    internal static string SubmitJob(string portalURL, esriRemoteTaskType taskType, string taskName, IDictionary<string, string> taskParams)
    {
      INativePropertySet taskPropSet = RasterFunctionEditorService.CreatePropertySet();
      foreach (var keyValuePair in taskParams)
        taskPropSet.AddKeyValue(keyValuePair.Key, keyValuePair.Value);

      return RemoteTaskProcessorService.SubmitJob(portalURL, taskType, taskName, taskPropSet);
    }

    internal static Task<esriRemoteJobStatus> GetJobStatusAsync(string portalURL, esriRemoteTaskType taskType, string taskName, string jobID)
    {
      return BackgroundTask.Run(TaskPriority.normal, () => GetJobStatus(portalURL, taskType, taskName, jobID), BackgroundProgressor.None);
    }
    /// <summary>
    /// Asks the service for the job's current status; errors are not caught here.
    /// </summary>
    internal static esriRemoteJobStatus GetJobStatus(string portalURL, esriRemoteTaskType taskType, string taskName, string jobID)
    {
      return RemoteTaskProcessorService.GetJobStatus(portalURL, taskType, taskName, jobID);
    }

    internal static Task<IReadOnlyList<RemoteTask.RemoteJobMessage>> GetJobMessagesAsync(string portalURL, esriRemoteTaskType taskType, string taskName, string jobID, bool latestOnTop = true)
    {
      return BackgroundTask.Run(TaskPriority.normal, () => GetJobMessages(portalURL, taskType, taskName, jobID, latestOnTop), BackgroundProgressor.None);
    }
    /// <summary>
    /// Deserializes the service's JSON array of job messages; with latestOnTop the order is
    /// reversed, so messages [a, b, c] come back as [c, b, a]. Any failure, including a null array,
    /// returns null.
    /// </summary>
    internal static IReadOnlyList<RemoteTask.RemoteJobMessage> GetJobMessages(string portalURL, esriRemoteTaskType taskType, string taskName, string jobID, bool latestOnTop = true)
    {
      try
      {
        var jobMessages = RasterFunctionEditor.RFxEditorUtils.DeserializeJSONArrayOfValues<RemoteTask.RemoteJobMessage>(RemoteTaskProcessorService.GetJobMessages(portalURL, taskType, taskName, jobID));
        return latestOnTop ? jobMessages.AsEnumerable().Reverse().ToList() : jobMessages.ToList();
      }
      catch
      {
        return null;
      }
    }


    internal static Task<RemoteTask.RemoteJobInfo> GetJobInfoAsync(string portalURL, esriRemoteTaskType taskType, string taskName, string jobID, bool latestMsgsOnTop = false)
    {
      return BackgroundTask.Run(TaskPriority.normal, () => GetJobInfo(portalURL, taskType, taskName, jobID, latestMsgsOnTop), BackgroundProgressor.None);
    }
    /// <summary>
    /// Deserializes the job info JSON; when latestMsgsOnTop is set and messages exist, the Messages
    /// list is replaced with a reversed copy. Any exception returns null.
    /// </summary>
    internal static RemoteTask.RemoteJobInfo GetJobInfo(string portalURL, esriRemoteTaskType taskType, string taskName, string jobID, bool latestMsgsOnTop = false)
    {
      try
      {
        var jobInfo = RasterFunctionEditor.RFxEditorUtils.DeserializeJSONObject<RemoteTask.RemoteJobInfo>(RemoteTaskProcessorService.GetJobInfo(portalURL, taskType, taskName, jobID));
        if (latestMsgsOnTop && jobInfo?.Messages != null)
        {
          jobInfo.Messages = jobInfo.Messages.AsEnumerable().Reverse().ToList();
        }
        return jobInfo;
      }
      catch
      {
        return null;
      }
    }

    internal static Task<bool> CancelJobAsync(string portalURL, esriRemoteTaskType taskType, string taskName, string jobID)
    {
      return BackgroundTask.Run(TaskPriority.normal, () => CancelJob(portalURL, taskType, taskName, jobID), BackgroundProgressor.None);
    }
    /// <summary>
    /// Returns the service's answer for the cancel request unchanged; exceptions are not caught.
    /// </summary>
    internal static bool CancelJob(string portalURL, esriRemoteTaskType taskType, string taskName, string jobID)
    {
      return RemoteTaskProcessorService.CancelJob(portalURL, taskType, taskName, jobID);
    }
    }
}
