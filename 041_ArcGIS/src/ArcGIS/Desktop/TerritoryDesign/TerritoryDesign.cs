/*
 * Connects a desktop framework Module to a service of type ITerritoryDesignService that it finds
 * through ServiceManager, and exposes that service to the rest of the add-in. On construction the
 * module registers itself with the service as the callback sink, so the service's operation start
 * and finish callbacks come back here and are republished as TDOperationEvent messages. The
 * internal wrapper methods check the solution path and other required arguments, turn read-only
 * lists into arrays or build JSON strings, call the matching service method, and in most cases let
 * COMException propagate. Callers reach the single module through the static Instance property,
 * which looks it up by ID once and caches it. Dispose unregisters from the service and disposes
 * the model. A small static helper class compares two TerritoryProperties values member by member.
 */
using System;
using System.Diagnostics;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using esriMapping = ArcGIS.Desktop.Mapping;
using esriGisCore = ArcGIS.Desktop.Core;
using esriEditing = ArcGIS.Desktop.Editing;
using esriInternalCore = ArcGIS.Desktop.Internal.Core;
using esriSystem = braroZo;
using System.Windows.Media;
using System.Windows.Controls;

using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.TerritoryDesign
{
    // Inside the namespace: the name seldaRex is also a namespace of the program (085).
    using seldaRex = ESRI.ArcGIS.TerritoryDesign;
    /// <summary>
    /// The module is both a framework Module and the synchronous callback interface of the service,
    /// which lets the constructor register this very object with the service through Advise.
    /// </summary>
    public sealed class TerritoryDesignModule : Module, ServiceContracts.ITerritoryDesignServiceSync, IDisposable
    {
        /// <summary>
        /// Cache behind Instance; it stays null until the first access finds the module through
        /// FrameworkApplication.
        /// </summary>
        private static TerritoryDesignModule _thisModule = null;
        /// <summary>
        /// Created together with the module and released in Dispose; other code reaches it only
        /// through the static Model property.
        /// </summary>
        private TerritoryDesignModel _model = new TerritoryDesignModel();
        /// <summary>
        /// Assigned in the constructor, which throws if no service is found, so a constructed
        /// module always holds a non-null service.
        /// </summary>
        private ServiceContracts.ITerritoryDesignService _service = null;

        /// <summary>
        /// One entry per layer for FeatureServiceToOnlineSolution: the layer is found in the active
        /// map by LayerURI, and ServiceID is written into that layer's JSON entry.
        /// </summary>
        internal class LayerURIToServiceID
        {
            public string LayerURI;
            public int ServiceID;
        }

        ~TerritoryDesignModule()
        {
            Dispose();
        }

        public void Dispose()
        {
            // The as-cast yields null instead of throwing when the service lacks the register
            // interface, so unregistering is skipped in that case and the model is still disposed.
            IDesktopServiceRegisterSync serviceRegister = _service as IDesktopServiceRegisterSync;
            if (serviceRegister != null) {
                serviceRegister.Unadvise();
            }

            _model.Dispose();
        }

        /// <summary>
        /// Identifiers and keys shared across the module; the template ID and the parameter keys
        /// are the ones FeatureServiceToOnlineSolution uses to read layer templates and to name
        /// JSON properties.
        /// </summary>
        internal static class Constants
        {
            /// <summary>
            ///       Constant value.
            /// </summary>
            public const string TDCaption = "SyriTro";

            /// <summary>
            ///       Constant value.
            /// </summary>
            public const string TDModuleID = "esri_territorydesign_module";

            public const string TerritoryDesignLayerSelectedStateID = "esri_businessAnalyst_territoryDesignLayerSelectedState";

            public const string TDMapToolID = "esri_territorydesign_selectTerritoryByRectangleTool";

            public const string TDMapToolMenuID = "esri_territorydesign" + "_SelectFeatures_MapTool_Menu";

            public const string ChartModuleID = "esri_charts";

            /// <summary>
            /// A layer is included in the JSON sent by FeatureServiceToOnlineSolution only when its
            /// template ID equals this value exactly.
            /// </summary>
            public const string TerritoryDesignLayerTemplateID = "TerritoryDesignSolution";
            /// <summary>
            /// LayerType and LayerLevelId act both as keys into a layer template's Parameters and
            /// as property names in the JSON entry; ServiceId only names a JSON property.
            /// </summary>
            public const string LayerType = "LayerType";
            public const string LayerDatasource = "Datasource";
            public const string LayerLevelId = "LevelID";
            public const string ServiceId = "ServiceID";
        }

        /// <summary>
        /// Construction fails with an exception when ServiceManager has no such service; the direct
        /// cast in Advise throws if the service does not implement the register interface, and
        /// after Advise the service's callbacks arrive at this instance.
        /// </summary>
        internal TerritoryDesignModule()
        {
            _service = ServiceManager.Find<ServiceContracts.ITerritoryDesignService>();
            if (_service == null) {
                throw new Exception("SyriTro service not found");
            }

            ((IDesktopServiceRegisterSync)_service).Advise(this);
        }

        /// <summary>
        /// Goes through Instance, so it throws in the same cases Instance does.
        /// </summary>
        internal static TerritoryDesignModel Model
        {
            get
            {
                return TerritoryDesignModule.Instance._model;
            }
        }

        internal static TerritoryDesignModule Instance
        {
            get
            {
                // The lookup runs only while the cache is empty; later calls return the stored
                // module. The ID literal has the same value as Constants.TDModuleID.
                if (_thisModule == null)
                {
                    _thisModule = FrameworkApplication.FindModule("esri_territorydesign_module") as TerritoryDesignModule;
                    // The as-cast turns both "not found" and "found but of another type" into
                    // null, and either case ends in the exception below.
                    if (_thisModule == null)
                        throw new Exception("Unable to load SyriTro module");
                }
                return _thisModule;
            }
        }

        /// <summary>
        /// Service callback at the start of an operation: the arguments are repackaged into
        /// TDOperationEventArgs with the Starting kind and published, so subscribers learn the
        /// operation ID, name, solution path, level and JSON.
        /// </summary>
        public void OnOperationStarting(string operation, int operationID, string solutionPath, int terrLevelID, string operationJSON, out string clientFeedbackJSON)
        {
           Events.TDOperationEvent.Publish(new Events.TDOperationEventArgs(operationID,
                operation,
                solutionPath,
                terrLevelID,
                Events.TDOperationEventArgs.OperationEvent.Starting,
                operationJSON));

            // The out parameter has to be assigned before returning; null is handed back, so the
            // service never receives feedback from this client.
            clientFeedbackJSON = null;
        }

        /// <summary>
        /// This callback and the progress and state callbacks below have empty bodies; they exist
        /// only to satisfy the interface, so their data is dropped.
        /// </summary>
        public void OnMessageAdded(int operationID, string message, int errCode, int messageType)
        {
        }

        public void OnProgressSetup(int operationID, int minPos, int maxPos, int step, bool show)
        {

        }

        public void OnProgressMessage(int operationID, string message)
        {
        }

        public void OnProgressPos(int operationID, int pos)
        {
        }

        public void OnStateChanged(int operationID, string stateJSON)
        {
        }

        /// <summary>
        /// Always reports not canceled, so the service never receives a cancel request from this
        /// client.
        /// </summary>
        public void IsCanceled(int operationID, out bool isCanceled)
        {
            isCanceled = false;
        }

        /// <summary>
        /// Publishes the Finished kind with the success and cancel flags and the result JSON,
        /// pairing with the Starting event by operation ID.
        /// </summary>
        public void OnOperationFinished(int operationID, bool isSucceeded, bool isCanceled, string resultJSON)
        {
            Events.TDOperationEvent.Publish(new Events.TDOperationEventArgs(operationID,
                Events.TDOperationEventArgs.OperationEvent.Finished,
                isSucceeded, isCanceled, resultJSON));
        }

        /// <summary>
        /// Returns true only when there is an active map view, a current project and the service
        /// reports success; any exception in that path is written to Trace and gives false. An
        /// empty URI throws before the try block, so that case reaches the caller.
        /// </summary>
        internal bool UpdateSolutionLayer(string layerURI)
        {
            if (string.IsNullOrEmpty(layerURI))
            {
                throw new ArgumentNullException();
            }

            bool result = false;
            try
            {                
                // The null-conditional gives a null map when no map view is active, which leaves
                // the result false without calling the service.
                esriMapping.Map map = esriMapping.MapView.Active?.Map;
                if (map != null)
                {
                    esriGisCore.Project project = esriGisCore.CoreModule.CurrentProject;
                    if (project != null)
                    {
                        // The service receives the project's ID from
                        // InternalProjectExtensions.GetID together with the active map's URI and
                        // the layer URI.
                        result = _service.UpdateSolutionLayer(esriInternalCore.InternalProjectExtensions.GetID(project), map.URI, layerURI);
                    }
                }

            }
            catch (Exception ex)
            {
                Trace.WriteLine("TD: Failed to update solution layer: " + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Every exception from the service is discarded, so the caller gets no signal whether the
        /// cache was reset.
        /// </summary>
        internal void ResetServiceCache(string layerDatasource)
        {
            try
            {
                _service.ResetCache(layerDatasource);
            } catch { }
        }

        /// <summary>
        /// Builds a JSON array with one object per mapped layer built from the solution template,
        /// sends it with the URL, and returns true only if everything succeeded. A missing map, an
        /// unknown layer or a null mapping list throws inside the try, is traced, and gives false.
        /// Example: two entries whose second layer has another template produce an array holding a
        /// single object with ServiceID, LayerType and LevelID.
        /// </summary>
        internal bool FeatureServiceToOnlineSolution(string featureServiceURL, IReadOnlyList<LayerURIToServiceID> layerToServiceMap)
        {            
            if (string.IsNullOrEmpty(featureServiceURL))
            {
                throw new ArgumentNullException();
            }

            bool result = false;
            try
            {                
                esriMapping.Map map = esriMapping.MapView.Active?.Map;
                if (map == null) {
                    throw new Exception("No active map.");
                }

                esriSystem.IJSONArray layerServices = new esriSystem.JSONArray();

                foreach (LayerURIToServiceID layerService in layerToServiceMap)
                {
                    // A layer that cannot be found aborts the whole conversion rather than being
                    // skipped, so no partial JSON is sent.
                    esriMapping.Layer layer = map.FindLayer(layerService.LayerURI, true);
                    if (layer == null) {
                        throw new Exception("Layer not found.");
                    }

                    // Layers not built from the syritro template are skipped without
                    // error and leave no entry in the JSON.
                    if (layer.LayerTemplate?.LayerTemplateId == Constants.TerritoryDesignLayerTemplateID)
                    {
                        esriSystem.IJSONObject layerParams = new esriSystem.JSONObject();
                        layerParams.AddLong(Constants.ServiceId, layerService.ServiceID);

                        // If the template has no LayerType parameter, val stays null and the
                        // property is added with a null value.
                        object val = null;
                        layer.LayerTemplate?.Parameters.TryGetValue(Constants.LayerType, out val);
                        layerParams.Add(Constants.LayerType, val);

                        // Resetting val keeps the LayerType value from being reused for LevelID if
                        // the lookup below does not assign it.
                        val = null;
                        layer.LayerTemplate?.Parameters.TryGetValue(Constants.LayerLevelId, out val);
                        layerParams.Add(Constants.LayerLevelId, val);

                        layerServices.AddJSONObject(layerParams);
                    }
                }

                // If no layer matched the template, the array is empty and is still sent to the
                // service.
                string layerServicesString = layerServices.ToJSONString(null);
                _service.FeatureServiceToOnlineSolution(featureServiceURL, layerServicesString);

                result = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("TD: Failed to update feature service: " + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Returns whatever level IDs the service gives; a COMException is traced and rethrown, and
        /// other exceptions propagate unchanged.
        /// </summary>
        internal int[] GetSolutionLevels(string solutionPath, Progressor progress)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            int[] result = null;

            try
            {                                
                result = _service.GetLevels(solutionPath);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                Trace.WriteLine("Failed to get solution levels!");
                throw;
            }            

            return result;
        }

        /// <summary>
        /// Pass-through to the service; the solution path has to be non-empty and COMException
        /// reaches the caller.
        /// </summary>
        internal string GetSolutionLevelName(string solutionPath, int levelID, Progressor progress)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            string result = null;

            try
            {                
                result = _service.GetLevelName(solutionPath, levelID);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {                
                throw;
            }            

            return result;
        }

        /// <summary>
        /// The service returns JSON text, which is parsed into a JSON object and then deserialized
        /// into a new TDLevelBasicOptions through IJSONObjectSerialize. A COMException from the
        /// call or the parsing is rethrown.
        /// </summary>
        internal seldaRex.ITDLevelBasicOptions GetSolutionLevelBasicOptions(string solutionPath, int levelID, Progressor progress)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            seldaRex.ITDLevelBasicOptions result = null;

            try
            {                
                string basicOptionsJSON = _service.GetLevelBasicOptions(solutionPath, levelID);

                esriSystem.IJSONObjectEx basicOptionsJSONObject = new esriSystem.JSONObject() as esriSystem.IJSONObjectEx;
                basicOptionsJSONObject.ParseString(basicOptionsJSON);

                seldaRex.TDLevelBasicOptions basicOptions = new seldaRex.TDLevelBasicOptions();
                (basicOptions as esriSystem.IJSONObjectSerialize).DeserializeJSONObject(null, basicOptionsJSONObject);

                result = basicOptions;
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {                
                throw;
            }            

            return result;
        }

        /// <summary>
        /// Inverse of GetSolutionLevelBasicOptions: both arguments are checked before any work, the
        /// options serialize themselves into a JSON object, and its string form goes to the
        /// service.
        /// </summary>
        internal void SetSolutionLevelBasicOptions(string solutionPath, int levelID, seldaRex.ITDLevelBasicOptions basicOptions, Progressor progress)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            if (basicOptions == null)
            {
                throw new ArgumentNullException();
            }

            try
            {
                esriSystem.IJSONObjectEx basicOptionsJSONObject = new esriSystem.JSONObject() as esriSystem.IJSONObjectEx;
                (basicOptions as esriSystem.IJSONObjectSerialize).SerializeJSONObject(null, basicOptionsJSONObject);

                string basicOptionsJSON = basicOptionsJSONObject.ToJSONString(null);
                _service.SetLevelBasicOptions(solutionPath, levelID, basicOptionsJSON);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {                
                throw;
            }            
        }

        /// <summary>
        /// Same parse-then-deserialize sequence as GetSolutionLevelBasicOptions, producing a
        /// TDDistanceSolverSettings.
        /// </summary>
        internal seldaRex.ITDDistanceSolverSettings GetSolutionLevelDistanceSolverSettings(string solutionPath, int levelID, Progressor progress)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            seldaRex.ITDDistanceSolverSettings result = null;

            try
            {                
                string settingsJSON = _service.GetLevelDistanceSolverSettings(solutionPath, levelID);

                esriSystem.IJSONObjectEx settingsJSONObject = new esriSystem.JSONObject() as esriSystem.IJSONObjectEx;
                settingsJSONObject.ParseString(settingsJSON);

                seldaRex.TDDistanceSolverSettings settings = new seldaRex.TDDistanceSolverSettings();
                (settings as esriSystem.IJSONObjectSerialize).DeserializeJSONObject(null, settingsJSONObject);

                result = settings;
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {                
                throw;
            }            

            return result;
        }

        /// <summary>
        /// Same serialize-then-send sequence as SetSolutionLevelBasicOptions, with a null settings
        /// object rejected up front.
        /// </summary>
        internal void SetSolutionLevelDistanceSolverSettings(string solutionPath, int levelID, seldaRex.ITDDistanceSolverSettings settings, Progressor progress)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            if (settings == null)
            {
                throw new ArgumentNullException();
            }

            try
            {
                esriSystem.IJSONObjectEx settingsJSONObject = new esriSystem.JSONObject() as esriSystem.IJSONObjectEx;
                (settings as esriSystem.IJSONObjectSerialize).SerializeJSONObject(null, settingsJSONObject);

                string settingsJSON = settingsJSONObject.ToJSONString(null);
                _service.SetLevelDistanceSolverSettings(solutionPath, levelID, settingsJSON);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {                
                throw;
            }            
        }

        /// <summary>
        /// Unlike the neighbouring getters, a COMException here is caught without rethrow, so the
        /// method returns null and callers have to check for null.
        /// </summary>
        internal seldaRex.ITDLevelVariables GetSolutionLevelVariables(string solutionPath, int levelID, Progressor progress)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            seldaRex.ITDLevelVariables result = null;

            try
            {                                
                var variablesJSON = _service.GetLevelVariables(solutionPath, levelID);

                esriSystem.IJSONObjectEx variablesJSONObject = new esriSystem.JSONObject() as esriSystem.IJSONObjectEx;
                variablesJSONObject.ParseString(variablesJSON);

                seldaRex.TDLevelVariables variables = new seldaRex.TDLevelVariables();
                (variables as esriSystem.IJSONObjectSerialize).DeserializeJSONObject(null, variablesJSONObject);

                result = variables;
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {                
            }            

            return result;
        }

        /// <summary>
        /// The name array must be non-null; an empty array is passed to the service unchanged.
        /// </summary>
        internal void DeleteSolutionLevelVariables(string solutionPath, int levelID, string[] variableFieldNames, Progressor progress)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            if (variableFieldNames == null)
            {
                throw new ArgumentNullException();
            }

            try
            {                
                _service.DeleteLevelVariables(solutionPath, levelID, variableFieldNames);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {                
                throw;
            }            
        }

        /// <summary>
        /// The layer type selects which class of the given level the service deletes.
        /// </summary>
        internal void DeleteSolutionLevelClass(string solutionPath, int levelID, ServiceContracts.ETDTerritoryLayerType classType, Progressor progress)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            try
            {                
                _service.DeleteLevelClass(solutionPath, levelID, classType);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {                
                throw;
            }            
        }

        /// <summary>
        /// Returns the service's datasource string for the layer type and level unchanged.
        /// </summary>
        internal string GetLevelLayerDatasource(string solutionPath, ServiceContracts.ETDTerritoryLayerType layerType, int levelID, Progressor progress)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            string result = null;

            try
            {
                result = _service.GetLevelLayerDatasource(solutionPath, layerType, levelID);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {                
                throw;
            }            

            return result;
        }

        /// <summary>
        /// A null or empty OID list is sent as a null array rather than an empty one; propsToGet
        /// goes to the service as given.
        /// </summary>
        internal TerritoryProperties[] GetLevelTerritoryProperties(string solutionPath, int levelID, int propsToGet, IReadOnlyList<int> territoryOIDs, Progressor progress)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            TerritoryProperties[] result = null;

            try
            {                
                int[] territoryOIDsArray = territoryOIDs != null && territoryOIDs.Count > 0 ? territoryOIDs.ToArray() : null;

                result = _service.GetLevelTerritoryProperties(solutionPath, levelID, propsToGet, territoryOIDsArray);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {                
                throw;
            }            

            return result;
        }

        /// <summary>
        /// The array's length is sent with it, so territoryProperties must not be null: reading
        /// Length would throw before the service is called.
        /// </summary>
        internal void SetLevelTerritoryProperties(string solutionPath, int levelID, TerritoryProperties[] territoryProperties, int nPropsToSet, Progressor progress)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            try
            {                
                _service.SetLevelTerritoryProperties(solutionPath, levelID, territoryProperties, territoryProperties.Length, nPropsToSet);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {                
                throw;
            }            
        }

        /// <summary>
        /// Each list becomes an array sent with its length, and a null list becomes a null array
        /// with length 0. For example three base properties give an array of 3 and a count of 3.
        /// The delete list also maps an empty list to null, while the other lists keep an empty
        /// array.
        /// </summary>
        internal void RestoreLevelSolution(string solutionPath, int baseLevelID, int terrLevelID,
            IReadOnlyList<TerritoryProperties> baseTerrProps, int basePropsToSet,
            IReadOnlyList<TerritoryProperties> terrPropsToUpdate, int terrPropsToUpdateToUse,
            IReadOnlyList<TerritoryProperties> terrPropsToCreate, int terrPropsToCreateToUse,
            IReadOnlyList<object> terrIDsToDelete, Progressor progress)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            try
            {
                TerritoryProperties[] baseTerrPropsArray = baseTerrProps != null ? baseTerrProps.ToArray() : null;
                TerritoryProperties[] terrPropsToUpdateArray = terrPropsToUpdate != null ? terrPropsToUpdate.ToArray() : null;
                TerritoryProperties[] terrPropsToCreateArray = terrPropsToCreate != null ? terrPropsToCreate.ToArray() : null;
                object[] terrIDsToDeleteArray = terrIDsToDelete != null && terrIDsToDelete.Count > 0 ? terrIDsToDelete.ToArray() : null;

                _service.RestoreLevelSolution(solutionPath, baseLevelID, terrLevelID,
                    baseTerrPropsArray, baseTerrPropsArray != null ? baseTerrPropsArray.Length : 0, basePropsToSet,
                    terrPropsToUpdateArray, terrPropsToUpdateArray != null ? terrPropsToUpdateArray.Length : 0, terrPropsToUpdateToUse,
                    terrPropsToCreateArray, terrPropsToCreateArray != null ? terrPropsToCreateArray.Length : 0, terrPropsToCreateToUse,
                    terrIDsToDeleteArray);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {                
                throw;
            }
        }

        /// <summary>
        /// Unlike the other OID-based methods, a null or empty OID list is rejected here with
        /// ArgumentNullException before the service is called.
        /// </summary>
        internal TerritoryProperties[] GetAdjacentTerritoryProperties(string solutionPath, int levelID, IReadOnlyList<int> territoryOIDs, Progressor progress)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            int[] territoryOIDsArray = territoryOIDs != null && territoryOIDs.Count > 0 ? territoryOIDs.ToArray() : null;
            if (territoryOIDsArray == null)
            {
                throw new ArgumentNullException();
            }

            TerritoryProperties[] result = null;
            try
            {
                result = _service.GetAdjacentTerritoryProperties(solutionPath, levelID, territoryOIDsArray);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {                
                throw;
            }            

            return result;
        }

        /// <summary>
        /// Every out value comes straight from the service; the calc flags tell it which value
        /// arrays to compute. A null or empty OID list is sent as null, and a COMException is
        /// rethrown.
        /// </summary>
        internal void GetTerritoryVariableValues(string solutionPath, object terrID, int terrLevelID, IReadOnlyList<int> territoryOIDs, 
            string[] variableFieldNames, bool calcCurrentValues, bool calcTransferIn, bool calcTransferOut, bool calcAssign, bool calcUnassign,
            out double[] currentValues, out double[] transferInValues, out double[] transferOutValues, out double[] assignValues, out double[] unassignValues,
            out int inCnt, out int outCnt)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            try
            {                
                int[] territoryOIDsArray = territoryOIDs != null && territoryOIDs.Count > 0 ? territoryOIDs.ToArray() : null;

                _service.GetTerritoryVariableValues(solutionPath, terrID, terrLevelID, territoryOIDsArray, variableFieldNames, 
                    calcCurrentValues, calcTransferIn, calcTransferOut, calcAssign, calcUnassign, 
                    out currentValues, out transferInValues, out transferOutValues, out assignValues, out unassignValues, out inCnt, out outCnt);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                int hr = ex.HResult;
                throw;
            }
        }

        /// <summary>
        /// The service returns field names and aliases as separate arrays, which are paired by
        /// position into TDFieldInfo. Zip stops at the shorter array, so names A, B, C with aliases
        /// a, b give two entries; null names give a null result. keyField and labaelField are
        /// returned as the service sets them.
        /// </summary>
        internal TDFieldInfo[] GetLevelChartFields(string solutionPath, int levelID, out string keyField, out string labaelField, Progressor progress)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            TDFieldInfo[] result = null;

            try
            {                
                string[] chartFieldNames, chartFieldAliases;
                _service.GetLevelChartFields(solutionPath, levelID, out keyField, out labaelField, out chartFieldNames, out chartFieldAliases);

                result = (chartFieldNames != null) ? chartFieldNames.Zip(chartFieldAliases, (n, a) => new TDFieldInfo() { name = n, alias = a }).ToArray() : null;
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {                
                throw;
            }            

            return result;
        }

        /// <summary>
        /// Returns the new territory's ID object from the service; a null or empty OID list is sent
        /// as null.
        /// </summary>
        internal object CreateTerritory(string solutionPath, IReadOnlyList<int> territoryOIDs, int territoryLevelID, 
            ServiceContracts.ETDTerritoryLayerType territoryLayerType, TerritoryProperties props, Progressor progress)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            object result = null;

            try
            {                
                int[] territoryOIDsArray = territoryOIDs != null && territoryOIDs.Count > 0 ? territoryOIDs.ToArray() : null;

                result = _service.CreateTerritory(solutionPath, territoryOIDsArray, territoryLevelID, 
                    territoryLayerType, props, 8);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {                
                throw;
            }            

            return result;
        }

        /// <summary>
        /// The array goes to the service together with its length and the count of properties to
        /// use, and a null list is sent as a null array with length 0.
        /// </summary>
        internal int[] CreateTerritories(string solutionPath, int territoryLevelID, IReadOnlyList<TerritoryProperties> terrPropsToCreate, int terrPropsToCreateToUse, Progressor progress)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            int[] result = null;

            try
            {                
                TerritoryProperties[] terrPropsToCreateArray = terrPropsToCreate != null ? terrPropsToCreate.ToArray() : null;

                result = _service.CreateTerritories(solutionPath, territoryLevelID, 
                    terrPropsToCreateArray, terrPropsToCreateArray != null ? terrPropsToCreateArray.Length : 0, terrPropsToCreateToUse);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {                
                throw;
            }            

            return result;
        }

        /// <summary>
        /// Territories are addressed here by ID objects rather than feature OIDs; a null list
        /// becomes a null array, while an empty list stays an empty array.
        /// </summary>
        internal void DeleteTerritories(string solutionPath, IReadOnlyList<object> territoryIDs, int territoryLevelID, Progressor progress)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            try
            {                
                _service.DeleteTerritories(solutionPath, territoryIDs != null ? territoryIDs.ToArray() : null, territoryLevelID);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {                
                throw;
            }            
        }

        /// <summary>
        /// Selects the parent territories through feature OIDs of the given layer type and level; a
        /// null OID list is sent as null.
        /// </summary>
        internal void DeleteParentTerritories(string solutionPath, IReadOnlyList<int> territoryOIDs, int territoryLevelID, 
            ServiceContracts.ETDTerritoryLayerType territoryLayerType, Progressor progress)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            try
            {                
                _service.DeleteParentTerritories(solutionPath, territoryOIDs != null ? territoryOIDs.ToArray() : null, territoryLevelID, territoryLayerType);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {                
                throw;
            }            
        }

        internal void RenameTerritory(string solutionPath, object terrID, int terrLevelID, string newTerritoryName)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            try
            {                
                _service.RenameTerritory(solutionPath, terrID, terrLevelID, newTerritoryName);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {                
                throw;
            }            
        }

        /// <summary>
        /// Locks or unlocks the territories given by ID; applyToCenter is passed through with the
        /// lock flag.
        /// </summary>
        internal void SetLockToTerritory(string solutionPath, IReadOnlyList<object> territoryIDs, int territoryLevelID, bool applyToCenter, bool locked, Progressor progress)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            try
            {                
                _service.SetTerritoryLocked(solutionPath, territoryIDs != null ? territoryIDs.ToArray() : null, territoryLevelID, applyToCenter, locked);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {                
                throw;
            }            
        }

        /// <summary>
        /// Same as SetLockToTerritory, but the territories are selected through feature OIDs of the
        /// given layer type.
        /// </summary>
        internal void SetLockToTerritoryWithOIDs(string solutionPath, IReadOnlyList<int> territoryOIDs, int territoryLevelID, 
            ServiceContracts.ETDTerritoryLayerType territoryLayerType, bool applyToCenter, bool locked, Progressor progress)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            try
            {                
                _service.SetTerritoryLockedWithOIDs(solutionPath, territoryOIDs != null ? territoryOIDs.ToArray() : null, territoryLevelID, territoryLayerType, applyToCenter, locked);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {                
                throw;
            }            
        }

        /// <summary>
        /// Applies the lock flag to the parents of the territories selected by OID.
        /// </summary>
        internal void SetLockToParentTerritory(string solutionPath, IReadOnlyList<int> territoryOIDs, int territoryLevelID, 
            ServiceContracts.ETDTerritoryLayerType territoryLayerType, bool applyToCenter, bool locked, Progressor progress)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            try
            {                
                _service.SetParentTerritoryLocked(solutionPath, territoryOIDs != null ? territoryOIDs.ToArray() : null, territoryLevelID, territoryLayerType, applyToCenter, locked);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {                
                throw;
            }            
        }

        /// <summary>
        /// Moves the territories selected by OID to the territory identified by destTerrID.
        /// </summary>
        internal void ReassignTerritories(string solutionPath, IReadOnlyList<int> territoryOIDs, int territoryLevelID,
            ServiceContracts.ETDTerritoryLayerType territoryLayerType, object destTerrID, Progressor progress)
        {
            if (string.IsNullOrEmpty(solutionPath))
            {
                throw new ArgumentNullException();
            }

            try
            {
                _service.ReassignTerritories(solutionPath, territoryOIDs != null ? territoryOIDs.ToArray() : null, territoryLevelID, territoryLayerType, destTerrID);
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                throw;
            }
        }

        /// <summary>
        /// Returning true lets the framework unload the module whenever it asks.
        /// </summary>
        protected override bool CanUnload()
        {
            return true;
        }
    }



    /// <summary>
    ///TerritoryDesignServiceOperations
    /// </summary>
    internal static class TerritoryDesignServiceOperations
    {
        public const string SolveOperationName = "SolveTerritories";

        public const int TERR_PROPS_GEOM_MASK = -20545;

        /// <summary>
        /// Only these eight members decide equality, and the first mismatch returns false.
        /// object.Equals compares the values by content and treats two nulls as equal, and
        /// string.Equals likewise returns true when both strings are null.
        /// </summary>
        public static bool IsEqualProperties(TerritoryProperties p1, TerritoryProperties p2)
        {
            if (!object.Equals(p1.TerritoryLockedStates, p2.TerritoryLockedStates))
                return false;
            if (!object.Equals(p1.ParentID, p2.ParentID))
                return false;
            if (!object.Equals(p1.m_CenterX, p2.m_CenterX))
                return false;
            if (!object.Equals(p1.m_CenterY, p2.m_CenterY))
                return false;
            if (!string.Equals(p1.Name, p2.Name))
                return false;
            if (!string.Equals(p1.ValidationErrors, p2.ValidationErrors))
                return false;
            if (!string.Equals(p1.FeatureErrors, p2.FeatureErrors))
                return false;
            if (!string.Equals(p1.Color, p2.Color))
                return false;
            return true;
        }
    }

}
