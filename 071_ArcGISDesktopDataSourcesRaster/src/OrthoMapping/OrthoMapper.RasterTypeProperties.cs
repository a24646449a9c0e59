/*
 * Builds raster type definitions from the data loader options collected for an ortho mapping
 * session and saves them as .art.xml files in the imagery folder. It also maps product names to
 * workspace item types and runs geoprocessing tools with logging.
 * SaveRasterTypeWithPropertiesAsync queries the named raster type's native property set, copies
 * band, stretch, pansharpen, orthorectification and template settings into it, adds fields for the
 * drone or aerial collection type, then saves it under a name from GetRasterTypeFileName.
 * ExecuteGPToolsAsync creates the shared _gpToolsHandler on first use, assigns the tools and hands
 * the handler to the GPJobsExecutionSynchronizer singleton. The logging helpers keep one
 * CompositeLogger in _logger, which holds the logs viewer and a file logger in the workspace Logs
 * folder.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.DataSourcesRaster.ImageClassification;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.DataSourcesRaster.Utils;
using ArcGIS.Desktop.DataSourcesRaster.Utils.FrameCamera;
using ArcGIS.Desktop.DataSourcesRaster.Utils.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class OrthoMapper : _IOrthoMappingServiceCallback
    {
        private partial class OrthoMapperSession : IInspectionViewerConfigProvider, IOrthoMapperSession, IBlockGeoreferencingSupport, IFiducialSupport
        {
            #region Private Methods
            /// <summary>
            /// Copies drone orientation, camera, radiometric quantity and panel reflectance
            /// settings from the loader options into the raster type property set. Before the copy,
            /// GPSSRS and HorizontalGeoTransformations are passed between the loader's
            /// OrientationParameters and the raster type's CurrentParameters through
            /// OrthoUtils.MoveProperty.
            /// </summary>
            private void UpdateUAVOrientationParameters(INativePropertySet rasterTypeProps, ObservableDynamicObject dataLoaderOptions)
            {
                // With either argument null, nothing is changed.
                if (rasterTypeProps == null || dataLoaderOptions == null)
                    return;

                // If CurrentParameters is missing or is not a property set, the move step is
                // skipped, but the four copies below still run.
                INativePropertySet nativeOrientationParams = rasterTypeProps.GetValue("CurrentParameters") as INativePropertySet;
                if (nativeOrientationParams != null)
                {
                    INativePropertySet loaderOrientationOptions = dataLoaderOptions["OrientationParameters"] as INativePropertySet;
                    if (loaderOrientationOptions != null)
                    {
                        OrthoUtils.MoveProperty<SpatialReference>(loaderOrientationOptions, nativeOrientationParams, "GPSSRS");
                        OrthoUtils.MoveProperty<string[]>(loaderOrientationOptions, nativeOrientationParams, "HorizontalGeoTransformations");
                        loaderOrientationOptions.RemoveKey("OMWorkspaceSR");
                    }
                }

                // Each call sets the key only when the loader options have a member of that name,
                // so an absent option leaves the raster type's existing value in place.
                UpdateNativePSFromLoaderOptions(rasterTypeProps, dataLoaderOptions, "OrientationParameters");
                UpdateNativePSFromLoaderOptions(rasterTypeProps, dataLoaderOptions, "CameraProperties");
                UpdateNativePSFromLoaderOptions(rasterTypeProps, dataLoaderOptions, "RadiometricQuantityType");
                UpdateNativePSFromLoaderOptions(rasterTypeProps, dataLoaderOptions, "PanelReflectanceFactors");
            }
            /// <summary>
            /// Returns the result of SetRasterTypeProperties. It returns an empty string when the
            /// options object is not an ObservableDynamicObject, when the raster type cannot be
            /// queried, or when any step throws. customName, when not empty, is used only for the
            /// file name: the property query and the save still use rasterTypeName.
            /// </summary>
            private async Task<string> SaveRasterTypeWithPropertiesAsync(esriOrthoWksType imgCollectionType, string rasterTypeName, object dataLoaderOptionsObj, string customName = "")
            {
                // A null options object also fails this type test and returns empty.
                if (!(dataLoaderOptionsObj is ObservableDynamicObject))
                    return string.Empty;

                // These locals are declared before the try block so the local function
                // UpdateOrientationParametersHelper at the end can capture them.
                INativePropertySet rtNativeProps = null;
                ObservableDynamicObject dataLoaderOptions = null;
                string rasterTypePath = string.Empty;

                try
                {
                    // A null property set means the raster type name could not be resolved, and
                    // nothing is saved.
                    rtNativeProps = await DataSourcesRasterModule.QueryRasterTypeProperties(rasterTypeName, null, Progressor.None);
                    if (rtNativeProps == null)
                        return string.Empty;

                    // For the plain Raster Dataset type, BuildFootprints and IsTransformPresent
                    // are forced to true, whatever the loader options hold.
                    if (rasterTypeName == "Raster Dataset")
                    {
                        rtNativeProps.SetValue("BuildFootprints", true);
                        rtNativeProps.SetValue("IsTransformPresent", true);
                    }

                    dataLoaderOptions = dataLoaderOptionsObj as ObservableDynamicObject;

                    // Each of the three processing blocks calls
                    // EnsureRasterTypeParametersExistAsync before its update, so the parameters
                    // exist when the update runs. When all three options are present, the ensure
                    // call runs three times.
                    if (dataLoaderOptions.HasDynamicMember("BandCombinationMethod"))
                    {
                        await OrthoUtils.EnsureRasterTypeParametersExistAsync(rtNativeProps);
                        UpdateExtractBandsParameters(rtNativeProps, dataLoaderOptions);
                    }
                    if (dataLoaderOptions.HasDynamicMember("StretchType"))
                    {
                        await OrthoUtils.EnsureRasterTypeParametersExistAsync(rtNativeProps);
                        UpdateStretchParameters(rtNativeProps, dataLoaderOptions);
                    }
                    if (dataLoaderOptions.HasDynamicMember("PansharpenType"))
                    {
                        await OrthoUtils.EnsureRasterTypeParametersExistAsync(rtNativeProps);
                        UpdatePansharpenParameters(rtNativeProps, dataLoaderOptions);
                    }
                    // The orthorectification settings are passed on as a raw object taken from the
                    // options.
                    if (dataLoaderOptions.HasDynamicMember("GeometricFxParameters"))
                        UpdateOrthorectificationParameters(rtNativeProps, dataLoaderOptions["GeometricFxParameters"]);

                    // A null, empty or non-string template leaves the raster type's
                    // ActiveItemTemplate unchanged.
                    if (dataLoaderOptions.HasDynamicMember("ActiveItemTemplate") && !string.IsNullOrEmpty(dataLoaderOptions["ActiveItemTemplate"] as string))
                        rtNativeProps.SetValue("ActiveItemTemplate", dataLoaderOptions["ActiveItemTemplate"]);

                    // Only Drone and the two aerial collection types get extra fields here.
                    // Satellite and every other type fall through to default and keep only the
                    // settings applied above.
                    switch (imgCollectionType)
                    {
                        case esriOrthoWksType.Drone:
                            UpdateUAVOrientationParameters(rtNativeProps, dataLoaderOptions);
                        break;

                        case esriOrthoWksType.AerialDigital:
                        case esriOrthoWksType.AerialScanned:
                            // Frame Camera and Scanned Aerial Imagery take edited spatial
                            // references and camera tables. The other aerial raster types below
                            // only rename loader keys into raster type properties.
                            if (rasterTypeName == "Frame Camera" || rasterTypeName == "Scanned Aerial Imagery")
                            {
                                //update output GCS with edited output spatial reference (WKT)
                                if (dataLoaderOptions.HasDynamicMember("EditedFramesTableSR"))
                                {
                                    // The edits are expected as a dictionary from frames table
                                    // path to WKT string. Anything else skips the rewrite.
                                    object editedFrameTableSRs = dataLoaderOptions["EditedFramesTableSR"];

                                    if (editedFrameTableSRs is Dictionary<string, object> editedSRs &&
                                        dataLoaderOptions.HasDynamicMember("InputImageCollection"))
                                    {
                                        if (dataLoaderOptions["InputImageCollection"] is List<string> inputFramesTables)
                                        {
                                            // Rewritten tables go to the active session's primary
                                            // geodatabase. When there is no session or workspace
                                            // info, the path is null and is passed as is.
                                            string wksGDBPath = DataSourcesRasterModule.OrthoMapper.ActiveSession?.WorkspaceInfo?.GetPrimaryDBPath();
                                            List<string> inputFramesTableList = new List<string>();

                                            //write edited table to a new fgdb table
                                            foreach (string fgdbTablePath in inputFramesTables)
                                            {
                                                // A table with no edited SR keeps its path. An
                                                // edited one is replaced by the path that
                                                // SaveFramesTableWithUpdatedSRAsync returns, and an
                                                // empty returned path drops that table. For example,
                                                // inputs [A, B] with an edit for B give [A, B2],
                                                // where B2 is the new table path.
                                                string tablePath = fgdbTablePath;
                                                if (editedSRs.TryGetValue(fgdbTablePath, out object editedWKTSR))
                                                {
                                                    tablePath = await DataSourcesRasterModule.SaveFramesTableWithUpdatedSRAsync(wksGDBPath, fgdbTablePath, editedWKTSR as string);
                                                }
                                                if (!string.IsNullOrEmpty(tablePath))
                                                {
                                                    inputFramesTableList.Add(tablePath);
                                                }
                                            }
                                            // If every table was dropped, InputImageCollection
                                            // keeps its original list instead of being set to an
                                            // empty one.
                                            if (inputFramesTableList.Count > 0)
                                                dataLoaderOptions["InputImageCollection"] = inputFramesTableList;
                                        }
                                    }
                                }

                                //save camera info in the art.xml in case they were edited & write the AllCameras.CSV file
                                if (dataLoaderOptions.HasDynamicMember("CamerasTable"))
                                {
                                    Dictionary<string, object> editedCameras = dataLoaderOptions["CamerasTable"] as Dictionary<string, object>;
                                    // The camera CSV always goes to AllCameras.csv in the imagery
                                    // folder. FrameCameraTablePath is set only when
                                    // WriteCamerasTable reports success, so a failed write leaves
                                    // the raster type without that path.
                                    string camerasFilePath = Path.Combine(ImageryFolder, "AllCameras.csv");
                                    if (FrameCameraInputsViewModel.WriteCamerasTable(editedCameras, camerasFilePath))
                                        rtNativeProps.SetValue("FrameCameraTablePath", camerasFilePath);
                                }

                            }

                            else if (rasterTypeName == "Match-AT")
                            {
                                // Loader option names map to different raster type property names
                                // here, such as MatchATCameraFile to CameraFile. ISATPhotoFile
                                // maps to PhotoFile, ApplanixInputFolder to ImageFolder, and so on
                                // below.
                                if (dataLoaderOptions.HasDynamicMember("MatchATCameraFile"))
                                    rtNativeProps.SetValue("CameraFile", dataLoaderOptions["MatchATCameraFile"]);
                            }

                            else if (rasterTypeName == "ISAT")
                            {
                                if (dataLoaderOptions.HasDynamicMember("ISATPhotoFile"))
                                    rtNativeProps.SetValue("PhotoFile", dataLoaderOptions["ISATPhotoFile"]);

                                if (dataLoaderOptions.HasDynamicMember("ISATCameraFile"))
                                    rtNativeProps.SetValue("CameraFile", dataLoaderOptions["ISATCameraFile"]);
                            }
                            else if (rasterTypeName == "Applanix")
                            {
                                if (dataLoaderOptions.HasDynamicMember("ApplanixInputFolder"))
                                    rtNativeProps.SetValue("ImageFolder", dataLoaderOptions["ApplanixInputFolder"]);

                                if (dataLoaderOptions.HasDynamicMember("ApplanixCameraProperties"))
                                    rtNativeProps.SetValue("CameraProperties", dataLoaderOptions["ApplanixCameraProperties"]);
                            }
                            else if (rasterTypeName == "MOD" || rasterTypeName == "PAR" || rasterTypeName == "Vexcel UltraCam")
                            {
                                // For MOD, PAR and Vexcel UltraCam, the values are written inside
                                // the nested OrientationParameters set rather than at the top
                                // level. IsScanned and PixelSize are copied only when the options
                                // contain IsScanned.
                                UpdateOrientationParametersHelper("ImageDataPath");
                                UpdateOrientationParametersHelper("ImageExtension");
                                if (dataLoaderOptions.HasDynamicMember("IsScanned"))
                                {
                                    UpdateOrientationParametersHelper("IsScanned");
                                    UpdateOrientationParametersHelper("PixelSize");
                                }
                                if (rasterTypeName == "Vexcel UltraCam")
                                {
                                    if (dataLoaderOptions.HasDynamicMember("ScenarioType") && dataLoaderOptions["ScenarioType"] is string comboValue)
                                    {
                                        // IsNadirOnly is true only when ScenarioType is exactly
                                        // "AERIAL_NADIR". Any other string sets it false, and a
                                        // non-string value leaves it unset.
                                        rtNativeProps.SetValue("IsNadirOnly", comboValue == "AERIAL_NADIR" ? true : false);
                                    }
                                    if (dataLoaderOptions.HasDynamicMember("AuxInputTable"))
                                    {
                                        rtNativeProps.SetValue("AdditionalOptions", dataLoaderOptions["AuxInputTable"]);
                                    }
                                }
                            }
                            break;

                        default:
                            break;
                    }

                    // For AerialDigital and AerialScanned the file name is fixed, so customName
                    // and rasterTypeName have no effect on it.
                    rasterTypePath = System.IO.Path.Combine(ImageryFolder, GetRasterTypeFileName(imgCollectionType, string.IsNullOrEmpty(customName) ? rasterTypeName : customName));

                    // The save uses the original rasterTypeName together with the property set
                    // modified above.
                    return await DataSourcesRasterModule.SetRasterTypeProperties(rasterTypeName, rtNativeProps, null, rasterTypePath, Progressor.None);
                }
                catch (Exception ex)
                {
                    // The exception is reported through ProcessException, and control falls
                    // through to the empty-string return.
                    ProcessException(nameof(SaveRasterTypeWithPropertiesAsync), ex);
                }

                return string.Empty;


                // Reads the raster type's nested OrientationParameters set, copies one named key
                // into it from the loader options, and stores the set back under the same key. If
                // the raster type has no such nested set, the key is skipped without notice.
                void UpdateOrientationParametersHelper(string propName)
                {
                    //get the nativeprop for OrientationParameters
                    INativePropertySet orientationProps = rtNativeProps.GetValue("OrientationParameters") as INativePropertySet;
                    if (orientationProps != null)
                    {
                        //update properties from loader options
                        UpdateNativePSFromLoaderOptions(orientationProps, dataLoaderOptions, propName);
                        //update orientation properties into raster type props
                        rtNativeProps.SetValue("OrientationParameters", orientationProps);
                    }
                }

            }
            /// <summary>
            /// Shared copy step for all the update paths. It does nothing for null arguments or an
            /// empty name. When the member exists, its value is copied even if that value is null.
            /// </summary>
            private void UpdateNativePSFromLoaderOptions(INativePropertySet pNativePS, ObservableDynamicObject loaderOptions, string propName)
            {
                if (pNativePS == null || loaderOptions == null || string.IsNullOrEmpty(propName))
                    return;

                if (loaderOptions.HasDynamicMember(propName))
                    pNativePS.SetValue(propName, loaderOptions[propName]);
            }
            #region Ortho Mapping Workspace items Helpers

            /// <summary>
            /// Matching is case-insensitive, so "true_ortho" gives ProductDSMOrthomosaic. Any
            /// unlisted name, including null, gives Unknown.
            /// </summary>
            private esriOrthoWksItemType GetProductItemType(string product)
            {
                if (string.Compare(product, "DSM", true) == 0)
                    return esriOrthoWksItemType.ProductDSM;
                else if (string.Compare(product, "DTM", true) == 0)
                    return esriOrthoWksItemType.ProductDTM;
                else if (string.Compare(product, "TRUE_ORTHO", true) == 0)
                    return esriOrthoWksItemType.ProductDSMOrthomosaic;
                else if (string.Compare(product, "DSM_MESH", true) == 0)
                    return esriOrthoWksItemType.ProductDSMMesh;
                else if (string.Compare(product, "MESH", true) == 0)
                    return esriOrthoWksItemType.ProductMesh;
                else if (string.Compare(product, "GAUSSIAN_SPLATS", true) == 0)
                    return esriOrthoWksItemType.ProductGaussianSplats;
                else if (string.Compare(product, "POINT_CLOUD", true) == 0)
                    return esriOrthoWksItemType.ProductPointCloud;
                else if (string.Compare(product, "Orthomosaic", true) == 0)
                    return esriOrthoWksItemType.ProductOrthomosaic;
                else
                    return esriOrthoWksItemType.Unknown;
            }
            /// <summary>
            /// Returns names in a different casing from the strings GetProductItemType accepts,
            /// such as "DSM_Mesh" for ProductDSMMesh. ProductOrthomosaic, Unknown and any other
            /// value give an empty string, so "Orthomosaic" maps to a type here but not back to a
            /// name.
            /// </summary>
            private string GetProductName(esriOrthoWksItemType itemType)
            {
                if (itemType == esriOrthoWksItemType.ProductDSM)
                    return "DSM";
                else if (itemType == esriOrthoWksItemType.ProductDTM)
                    return "DTM";
                else if (itemType == esriOrthoWksItemType.ProductDSMOrthomosaic)
                    return "True_Ortho";
                else if (itemType == esriOrthoWksItemType.ProductDSMMesh)
                    return "DSM_Mesh";
                else if (itemType == esriOrthoWksItemType.ProductMesh)
                    return "Mesh";
                else if (itemType == esriOrthoWksItemType.ProductGaussianSplats)
                    return "GAUSSIAN_SPLATS";
                else if (itemType == esriOrthoWksItemType.ProductPointCloud)
                    return "Point_Cloud";
                else
                    return string.Empty;
            }

            private string GetProductImageServiceName(string product)
            {
                // Without portal item defaults for this workspace, no recommended name can be
                // built, and the method returns an empty string.
                dynamic portalItemDefaults = OrthoUtils.GetPortalItemDefaults(this.WorkspaceInfo);
                return (portalItemDefaults != null) ? OrthoUtils.GetRecommendedPortalWksItemName(portalItemDefaults, product) : string.Empty;
            }
            private async Task<bool> ConnectOrDisconnectLayerAsync(string srcPaths, bool connect)
            {
                // Sends the ConnectOrDisconnectLayer command with a JSON object holding "paths"
                // and "connect". Any result that is not a bool counts as false.
                return (await DataSourcesRasterModule.OrthoMapper.ExecuteAsync(esriOrthoWksCommand.ConnectOrDisconnectLayer, OrthoUtils.ToJSONString(new Dictionary<string, object>() { { "paths", srcPaths }, { "connect", connect } }))) is bool result ? result : false;
            }
            #endregion
            #region Setup Long running operations (GP Run) Items
            /// <summary>
            /// The logger is created before the handler so that SetLogger receives the current
            /// composite logger. The cancel lambda reads _gpToolsHandler when it is invoked, so it
            /// cancels whichever handler is current at that time.
            /// </summary>
            private void SetupGPToolHandlerAndLogger(bool isSilent = false)
            {
                CreateLogger(isSilent);
                CreateGPToolsHandler();

                if (_gpToolsHandler != null)
                    _gpToolsHandler.SetLogger(_logger);

                // hook up cancel handler to the logs viewer
                if (!isSilent)
                {
                    (_logger?.GetLogger(typeof(IVisualLoggerSync)) as ILogsViewer)?.SetCancelHandler(() => _gpToolsHandler?.Cancel());
                }
            }

            private void CreateGPToolsHandler()
            {
                if (_gpToolsHandler == null)
                {
                    // The handler is created only once per session and is keyed by the session ID.
                    // Its status and message callbacks are the two handlers further down.
                    _gpToolsHandler = new GPToolExecuteHandler(this.ID, OnGPToolsHandlerStatusChanged, OnMessageRecievedFromGPT);
                }
            }

            private void DestroyGPToolsHandler()
            {
                // Jobs this session has in the synchronizer are cancelled before the handler is
                // disposed. Clearing the field lets the next CreateGPToolsHandler build a new
                // handler.
                GPJobsExecutionSynchronizer.Instance.CancelAll(this);

                if (_gpToolsHandler != null)
                    _gpToolsHandler.Dispose();

                _gpToolsHandler = null;
            }

            /// <summary>
            /// Execute GP Tools.
            /// </summary>
            /// <param name="isSilent">When true, won't report messages or use a logger. </param>
            private async Task<bool> ExecuteGPToolsAsync(IEnumerable<GPToolInfo> toolsList, GPExecuteToolFlags flags = GPExecuteToolFlags.None, IEnumerable<KeyValuePair<string, string>> gpEnvs = null, bool isSilent = false, bool shouldRlsAllRefs = false)
            {
                // Returns false without running anything when tool assignment fails or the handler
                // is invalid. The parallel processing factor comes from the workspace, with "50%"
                // passed as the default argument.
                CreateGPToolsHandler();

                // AddToHistory is OR-ed into the caller's flags rather than replacing them.
                if (AddToGPHistory)
                    flags |= GPExecuteToolFlags.AddToHistory;

                //the gp tool handler is valid only if tool(s) is/are valid  
                if (_gpToolsHandler == null || !_gpToolsHandler.AssignTools(toolsList, flags, gpEnvs, OrthoUtils.GetParallelProcessingFactor(this.WorkspaceInfo, "50%")) || !_gpToolsHandler.IsValid)
                    return false;

                // The viewer is shown before the portal and busy checks, so their error messages
                // appear in it.
                if (!isSilent)
                    ShowLogsViewer();

                //remote processing check to ensure the server is the same as connected to ActivePortal
                if (IsRemoteProcessingMode && !PortalUtils.IsActivePortal(this.HostPortal))
                {
                    // In remote mode the job must go to the hosting portal. If the active portal
                    // differs, the error is logged without a message box and nothing runs.
                    LogMessages(new[] { Tuple.Create<GPMessageType, string>(GPMessageType.Error, string.Format(OrthoMappingResources.ActivePortalIsNotTheHostingPortal, this.HostPortal)) }, showMsgBox: false);
                    return false;
                }

                // The handler runs one job at a time. A request made while it is queued or running
                // is logged as an error and returns false.
                if (_gpToolsHandler.IsQueued || _gpToolsHandler.IsRunning)
                {
                    LogMessages(new[] { Tuple.Create<GPMessageType, string>(GPMessageType.Error, OrthoMappingResources.HasProcessInProgress) }, showMsgBox: false);
                    return false;
                }

                //actually run the tool(s)
                bool status = false;

                try
                {
                    // The start event is published before execution, and the matching end event is
                    // published in finally. Listeners therefore see the end even when execution
                    // throws.
                    if (shouldRlsAllRefs)
                        await OrthoMappingProcessRunEvent.PublishAsync(new OrthoMappingProcessRunEventArgs(this, true));

                    status = await GPJobsExecutionSynchronizer.Instance.ExecuteAsync(this, _gpToolsHandler);
                }
                finally
                {
                    if (shouldRlsAllRefs)
                        await OrthoMappingProcessRunEvent.PublishAsync(new OrthoMappingProcessRunEventArgs(this, false));
                }
                return status;
            }

            private void OnMessageRecievedFromGPT(string eventName, object o)
            {
                // Message events whose name begins with "http" carry the remote task ID. A
                // non-string payload resets the stored ID to an empty string.
                if (eventName.StartsWith("http"))
                    _currentRemoteTaskID = o as string ?? string.Empty;
            }

            private void OnGPToolsHandlerStatusChanged(GPToolExecuteHandler handler, IGPResult result)
            {
                // Status changes from any handler other than the current one are ignored.
                if (_gpToolsHandler == null || handler != _gpToolsHandler)
                    return;

                if (result == null)
                {
                    return;
                }
            }

            /// <summary>
            /// Reconstruction progress callback, and it always returns null. A null argument
            /// triggers a progress query. Any other text is passed on as a status update. Both
            /// paths block on the async call through GetResult.
            /// </summary>
            private string OnQueryReconProgress(string info = null)
            {
                if (info == null) // query reoncstuction progress
                {
                    DataSourcesRasterModule.OrthoMapper.QueryReconProgressAsync(this, this.WorkspaceInfo.GetID()).GetAwaiter().GetResult();
                }
                else // message from Recon progress tool run
                {
                    // The first characters of info are compared, case-insensitively, with the
                    // {"errorMessage" prefix. A match means a geoprocessing error payload, which
                    // is skipped.
                    if (string.Compare(info, 0, "{\"errorMessage\"", 0, "{\"errorMessage\"".Length, true) == 0)
                        return null; // do not process GP error messages

                    DataSourcesRasterModule.OrthoMapper.UpdateReconStatusInfoEntitiesAsync(this, info).GetAwaiter().GetResult();
                }

                return null;
            }

            #endregion
            #region Logging & Log Viewer Helpers

            /// <summary>
            /// Get the most recent log file in the Logs folder.
            /// </summary>
            private string GetMostRecentLogFilePath()
            {
                try
                {
                    // Any exception, a missing folder or an empty folder path gives an empty
                    // string. A folder with no files gives null from lastLog?.FullName instead.
                    string logFolder = WorkspaceInfo.GetFolderPath(esriOrthoWksFolderType.Logs);

                    if (String.IsNullOrEmpty(logFolder))
                        return String.Empty;

                    DirectoryInfo di = new DirectoryInfo(logFolder);
                    if (!di.Exists)
                        return String.Empty;

                    // Picks the file with the latest last-write time. Ties keep whichever the sort
                    // puts first.
                    FileInfo lastLog = di.GetFiles()
                    .OrderByDescending(f => f.LastWriteTime)
                    .FirstOrDefault();

                    return lastLog?.FullName;
                }
                catch
                {
                    return String.Empty;
                }
            }

            /// <summary>
            /// Progress Logger to log to the Log Viewer & a log file.
            /// </summary>
            private void CreateLogger(bool isSilent = false)
            {
                // The composite logger is reused across calls. LinkFileLoggers runs after both
                // loggers have been added. In silent mode only the file logger is added.
                if (_logger == null)
                {
                    _logger = new CompositeLogger();
                }

                if (!isSilent)
                    _logger.AddLogger(this.CreateOrGetLogsViewer());

                _logger.AddLogger(this.CreateOrGetFileLogger());

                _logger.LinkFileLoggers();
            }

            private ILoggerSync CreateOrGetLogsViewer()
            {

                // Expects _logger to be non-null, which CreateLogger ensures before it calls this
                // method.
                ILogsViewer logsViewer = _logger.GetLogger(typeof(IVisualLoggerSync)) as ILogsViewer;

                // An existing viewer is reused only when it belongs to this session and is still
                // open. Otherwise one is created or fetched through LogsManager with the session
                // ID, the newest log file path and true.
                if (logsViewer == null || logsViewer.SessionID != this.ID || logsViewer.IsClosed)
                {
                    var options = new Tuple<string, string, bool>(this.ID, this.GetMostRecentLogFilePath(), true);
                    logsViewer = LogsManager.Instance.CreateOrGetLogsViewer(options) as ILogsViewer;

                    FrameworkApplication.ActivateTab(IsRealityMapping ? c_RealityMapperTabID : c_OrthoMapperTabID);
                    var pane = (logsViewer as Pane);
                    // Reality mapping chooses between the satellite and standard reality map
                    // states through IsSATWks. Ortho mapping uses its own single state.
                    pane?.State.Activate(IsRealityMapping ? (OrthoMapper.IsSATWks ? c_MapIsSatRealityMapperMapStateID : c_MapIsRealityMapperMapStateID) : c_MapIsOrthoMapperMapStateID);
                }
                return logsViewer;
            }

            private ILoggerSync CreateOrGetFileLogger()
            {
                // An existing file logger in the composite is returned, so a second one is not
                // created for the same session.
                if (_logger?.GetLogger(typeof(IFileLoggerSync)) != null)
                {
                    return _logger.GetLogger(typeof(IFileLoggerSync));
                }
                else
                {
                    string logFolder = WorkspaceInfo.GetFolderPath(esriOrthoWksFolderType.Logs);
                    // The new file logger writes to the workspace Logs folder and is named by the
                    // session ID.
                    return new FileLogger(logFolder, this.ID, 2095172L);
                }
            }
            #endregion
            #region General Helpers
            private string GetRasterTypeFileName(esriOrthoWksType imgCollType, string rasterTypeName)
            {
                string rasterTypeBasename = string.Empty;

                switch (imgCollType)
                {
                    case esriOrthoWksType.Drone:
                        if (!string.IsNullOrWhiteSpace(rasterTypeName))
                            rasterTypeBasename = string.Concat(ImageClassificationUtils.RemoveInvalidFileNameChars(rasterTypeName), ".art.xml");
                        else
                            rasterTypeBasename = "Drone.art.xml";
                        break;
                    case esriOrthoWksType.Satellite:
                        if (!string.IsNullOrWhiteSpace(rasterTypeName))
                            rasterTypeBasename = string.Concat(ImageClassificationUtils.RemoveInvalidFileNameChars(rasterTypeName), ".art.xml");
                        else
                            rasterTypeBasename = DataSourcesRasterUtils.GetUniqueFileName(ImageryFolder, "Satellite", "art.xml");
                        break;
                    case esriOrthoWksType.AerialDigital:
                        rasterTypeBasename = "AerialDigital.art.xml";
                        break;
                    case esriOrthoWksType.AerialScanned:
                        rasterTypeBasename = "AerialScanned.art.xml";
                        break;
                    default:
                        break;
                }

                return rasterTypeBasename;
            }
            #endregion
            #endregion
        }

    }
}
