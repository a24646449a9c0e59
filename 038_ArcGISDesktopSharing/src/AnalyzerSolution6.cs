using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework;
using System.Windows.Controls;
using System.Windows;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Sharing.Properties;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Sharing
{
    #region ShowManageDataStoresPaneSolution
    /// <summary>
    /// Implements AnalyzerSolution to 
    /// show Manage Data Stores pane.
    /// </summary>
    class ShowManageDataStoresPaneSolution : SolutionBase
    {
        /// <summary>
        /// Initialize class and set relevant information such as button text
        /// and help topic.
        /// </summary>
        /// <param name="resultItem">Analyzer result item</param>
        public ShowManageDataStoresPaneSolution(AnalyzeResultItems resultItem)
            : base(resultItem)
        {
            SolutionName = Resources.ShowManageDataStoresPane;
        }

        /// <summary>
        /// The solution that implements the button action
        /// </summary>
        /// <returns>False to indicate that the analyzer should not be rerun after this method terminates</returns>
        public override async Task<bool> RunSolution()
        {
            // The data stores pane is only activated after the result map is open.
            if (!await OpenResultMap())
                return false;

            ManageDataStoresPaneViewModel pane = FrameworkApplication.DockPaneManager.Find("esri_sharing_manageDataStoresPane") as ManageDataStoresPaneViewModel;
            if (pane == null)
                return false;

            // Activate shows the existing pane; Find returns null if it is not of the expected
            // type, and then nothing happens.
            pane.Activate();
            return false;
        }
    }

    #endregion ShowManageDataStoresPaneSolution

    #region ChangeMapSpatialReference
    /// <summary>
    /// Implements AnalyzerSolution to 
    /// Change map spatial reference to match map service base map
    /// </summary> 
    class ChangeMapSpatialReference : SolutionBase
    {
        /// <summary>
        /// Initialize class and set relevant information such as button text
        /// and help topic.
        /// </summary>
        /// <param name="resultItem">Analyzer result item</param>
        public ChangeMapSpatialReference(AnalyzeResultItems resultItem)
            : base(resultItem)
        {
            SolutionName = Resources.UpdateMapSRToMatchBasemap;
        }

        /// <summary>
        /// The solution that implements the button action
        /// </summary>
        /// <returns>False to indicate that the analyzer should not be rerun after this method terminates</returns>
        public override async Task<bool> RunSolution()
        {
            if (!await OpenResultMap())
                return false;

            Layer baseMapLayer = null;
            // Only basemap layers that are vector tile or tiled service layers count, because
            // their spatial reference fixes the tiling scheme the map must match.
            foreach (var lyr in SharingModule.MappingInternal.ActiveMapView.Map.Layers)
            {
                if (lyr.MapLayerType == MapLayerType.BasemapBackground || lyr.MapLayerType == MapLayerType.BasemapTopReference)
                {
                    var internalLyr = lyr as ArcGIS.Desktop.Internal.Mapping.IInternalLayer;
                    if (internalLyr != null)
                    {
                        if (internalLyr.LayerType == typeof(CIMVectorTileLayer).Name || internalLyr.LayerType == typeof(CIMTiledServiceLayer).Name)
                        {
                            baseMapLayer = lyr;
                            break;
                        }
                    }
                }
            }

            // If the map has no such basemap, the layer named by the result is used instead.
            if (baseMapLayer == null)
            {
                //Layer at the 1st index contains the layer path
                string layerPath = ResultItem.objectInfo.typeIDs[0];
                baseMapLayer = SharingModule.MappingInternal.GetLayer(layerPath);
            }

            // SetSpatialReference and GetSpatialReference must run on the main CIM thread, hence
            // QueuedTask. Returns true on success so the analyzer runs again and checks the new
            // spatial reference.
            return await QueuedTask.Run(() =>
            {
                try
                {
                    SharingModule.MappingInternal.ActiveMapView.Map.SetSpatialReference(baseMapLayer.GetSpatialReference());
                }
                catch (Exception)
                {
                    return AnalyzerSolutionErrorDialog.ShowErrorDialog();
                }
                return true;
            });
        }
    }

    #endregion ChangeMapSpatialReference

    #region SelectElevationLayer
    /// <summary>
    /// Implements AnalyzerSolution to 
    /// show select elevation layer in TOC control
    /// </summary> 
    class SelectElevationLayer : SolutionBase
    {
        /// <summary>
        /// Initialize class and set relevant information such as button text
        /// and help topic.
        /// </summary>
        /// <param name="resultItem">Analyzer result item</param>
        public SelectElevationLayer(AnalyzeResultItems resultItem)
            : base(resultItem)
        {
            SolutionName = Resources.SelectElevationLayerInTOC;
        }

        /// <summary>
        /// The solution that implements the button action
        /// </summary>
        /// <returns>False to indicate that the analyzer should not be rerun after this method terminates</returns>
        public override async Task<bool> RunSolution()
        {
            if (!await OpenResultMap())
                return false;

            var mapTOC = SharingModule.MappingInternal.ActiveTOC;

            string layerPath = string.Empty;
            // Type codes are read in order: type 11 sets the dataset path used by a later type 10
            // or 7 entry. Type 13 and type 15 end the scan. The order of the entries therefore
            // matters.
            for (int i = 0; i < ResultItem.objectInfo.numObjects; i++)
            {
                //Geoevenched type and path.
                if (ResultItem.objectInfo.types[i] == 11)
                    layerPath = ResultItem.objectInfo.typeIDs[i];
                else if (ResultItem.objectInfo.types[i] == 10 //multidimensional type and path.
                    || ResultItem.objectInfo.types[i] == 7) //Default layer
                {
                    //Layer path is set by Geoenrich solution.
                    if (!string.IsNullOrEmpty(ResultItem.objectInfo.typeIDs[i]))
                    {
                        // layerPath is still empty if no type 11 entry came before this one, so
                        // the dataset compare below only matches an empty Dataset.
                        await SelectElevationSource(ResultItem.objectInfo.typeIDs[i], layerPath);
                        break;
                    }
                }
                else if (ResultItem.objectInfo.types[i] == 13) //Not custom elevation source
                    break;
                else if (ResultItem.objectInfo.types[i] == 15) //Elevation layer
                {
                    SelectElevationSourceLayer(ResultItem.objectInfo.typeIDs[i]);
                    break;
                }
            }

            return false;
        }

        private async System.Threading.Tasks.Task SelectElevationSource(string connectionString, string datasetName)
        {
            var map = SharingModule.MappingInternal.ActiveMapView?.Map;
            if (map == null)
                return;
       
            string updateName = datasetName;
            // Only the text after the last "RasterDataset = " is kept; 16 is the length of that
            // marker. For "X;RasterDataset = dem;" the result is "dem".
            if (updateName.Contains("RasterDataset = "))
            {
                int iPos = updateName.LastIndexOf("RasterDataset = ");
                updateName = updateName.Remove(0, iPos + 16);
                updateName = updateName.TrimEnd(';');
            }
            SharingModule.MappingInternal.ActiveTOC.ClearSelection();
            Layer elevLayer = null;
            elevLayer = await QueuedTask.Run(() =>
            {
                // A source matches either a standard connection with the same workspace and
                // dataset, or a service connection with the same URL. && binds tighter than ||,
                // which gives these two separate cases.
                System.Func<ElevationSurfaceLayer, string, Layer> SelectSource =
                    (ElevationSurfaceLayer esl, string connStr) =>
                    {
                        if (esl == null)
                            return null;
                        foreach (var lyr in esl.Layers)
                        {
                            var con = lyr.GetDataConnection();
                            var stdCon = con as CIMStandardDataConnection;
                            var agsCon = con as CIMAGSServiceConnection;
                            if (stdCon != null && IsSameConnectionString(stdCon.WorkspaceConnectionString, connStr) &&  stdCon.Dataset == updateName|| agsCon != null && IsSameConnectionString(agsCon.URL, connStr))
                                return lyr;
                        }
                        return null;
                    };
              
                // The ground surface is searched first, then the custom surfaces in map order; the
                // first match wins.
                var mapDefinition = map.GetDefinition();
                var ground_esLayer = map.FindElevationSurfaceLayer(mapDefinition.GroundElevationSurfaceLayer);
                var selectedLayer = SelectSource(ground_esLayer, connectionString);
                if (selectedLayer != null)
                    return selectedLayer;

                foreach (var customLayerURI in mapDefinition.CustomElevationSurfaceLayers)
                {
                    var custom_esLayer = map.FindElevationSurfaceLayer(customLayerURI);
                    selectedLayer = SelectSource(custom_esLayer, connectionString);
                    if (selectedLayer != null)
                        return selectedLayer;
                }
                return null;
            });

            if (elevLayer != null)
                SharingModule.MappingInternal.ActiveTOC.SelectElevationSourceLayers(new List<Layer> { elevLayer });
        }

        //Removes the characters before SERVER=, the last character, DATABASE= and trailing '\' characters before comparing them.
        private bool IsSameConnectionString(string connection1, string connection2)
        {
            // The text before SERVER= and the last character are dropped.
            // "x;SERVER=s;DATABASE=d\;" becomes "SERVER=s;d\" and then "SERVER=s;d". Strings
            // without SERVER= keep their last character. Case is ignored.
            int index = connection1.IndexOf("SERVER=");
            if (index != -1)
                connection1 = connection1.Substring(index, connection1.Length - index - 1);
            index = connection2.IndexOf("SERVER=");
            if (index != -1)
                connection2 = connection2.Substring(index, connection2.Length - index - 1);
            connection1 = connection1.Replace("DATABASE=", "");
            connection1 = connection1.TrimEnd('\\');
            connection2 = connection2.Replace("DATABASE=", "");
            connection2 = connection2.TrimEnd('\\');
            return connection1.ToLower() == connection2.ToLower();
        }

        private void SelectElevationSourceLayer(string layerPath)
        {
            // An empty path leaves the current TOC selection unchanged; otherwise the selection is
            // replaced. A path that does not resolve gives a list holding only null.
            if (string.IsNullOrEmpty(layerPath))
                return;
            SharingModule.MappingInternal.ActiveTOC.ClearSelection();
            Layer lyr = SharingModule.MappingInternal.GetLayer(layerPath);
            SharingModule.MappingInternal.ActiveTOC.SelectElevationSourceLayers(new List<Layer>() { lyr });
        }

    }

    #endregion SelectElevationLayer

    #region ShowFieldsPaneSolution

    /// <summary>
    /// Implements AnalyzerSolution to 
    /// show Fields pane.
    /// </summary>
    class ShowFieldsPaneSolution : SolutionBase
    {
        /// <summary>
        /// Initialize class and set relevant information such as button text
        /// and help topic.
        /// </summary>
        /// <param name="resultItem">Analyzer result item</param>
        public ShowFieldsPaneSolution(AnalyzeResultItems resultItem)
            : base(resultItem)
        {
            SolutionName = Resources.ShowFieldsDesignView;
        }

        /// <summary>
        /// The solution that implements the button action
        /// </summary>
        /// <returns>False to indicate that the analyzer should not be rerun after this method terminates</returns>
        public override async Task<bool> RunSolution()
        {
            try
            {
                MapMember mapMember = null;
                // Only layers and standalone tables whose index 2 entry has the table type are
                // handled; any other result does nothing and returns false.
                if (ResultItem.resultObjectType == enumAnalyzerResultObjectType.analyzerResultObjectTypeLayer)
                {
                    string layerPath = ResultItem.objectInfo.typeIDs[0];
                    if (layerPath.Length <= 0)
                        return false;
                    mapMember = SharingModule.MappingInternal.GetLayer(layerPath);
                }
                else if (ResultItem.resultObjectType == enumAnalyzerResultObjectType.analyzerResultObjectTypeStandaloneTable && ResultItem.objectInfo.types[2] == (int)enumAnalyzerObjectType.analyzerObjectTypeTable)
                {
                    string tablePath = ResultItem.objectInfo.typeIDs[2];
                    if (tablePath.Length <= 0)
                        return false;
                    mapMember = SharingModule.MappingInternal.GetStandaloneTable(tablePath);
                }
                if (mapMember == null)
                    return false;

                // The map is opened only after the member is found, so a missing layer or table
                // does not switch maps.
                if (!await OpenResultMap())
                    return false;

                // The mapping module is cast to the design view interface; a null result throws
                // and is handled by the catch.
                var designView = FrameworkApplication.FindModule("esri_mapping") as ArcGIS.Desktop.Internal.Mapping.IInternalDesignView;
                if (SharingModule.MappingInternal.ActiveMapView.Map == null)
                    return AnalyzerSolutionErrorDialog.ShowErrorDialog();
                // An empty field list opens the fields view without choosing any field first.
                await designView.OpenFieldsViewFromMapMemberAsync(mapMember, new string[0]);
                return false;
            }
            catch (Exception)
            {
                return AnalyzerSolutionErrorDialog.ShowErrorDialog();
            }
        }
    }

    #endregion ShowFieldsPaneSolution

    #region SetFieldsReadOnlySolution

    /// <summary>
    /// Implements AnalyzerSolution to 
    /// Set fields read only
    /// </summary>
    class SetFieldsReadOnlySolution : SolutionBase
    {
        /// <summary>
        /// Initialize class and set relevant information such as button text
        /// and help topic.
        /// </summary>
        /// <param name="resultItem">Analyzer result item</param>
        public SetFieldsReadOnlySolution(AnalyzeResultItems resultItem)
            : base(resultItem)
        {
            SolutionName = Resources.SetFieldsReadOnly;
        }

        /// <summary>
        /// The solution that implements the button action
        /// </summary>
        /// <returns>False to indicate that the analyzer should not be rerun after this method terminates</returns>
        public override async Task<bool> RunSolution()
        {
            // The field descriptions are read and written on the main CIM thread. Returns true
            // when done, so the analyzer runs again and checks the read-only fields.
            return await QueuedTask.Run(() =>
            {
                try
                {
                    // third index is table name, fourth index is field name
                    if (ResultItem.objectInfo.typeIDs.Count() < 4)
                        return false;
                    string fieldNameList = ResultItem.objectInfo.typeIDs[3];
                    if (fieldNameList.Length == 0)
                        return false;
                    // Names are split on commas, trimmed and upper-cased, and compared to the
                    // upper-cased field names, so the match ignores case and spaces. For "a, B"
                    // the list is {"A","B"}.
                    List<string> fieldNames = (from fieldName in fieldNameList.Split(',')
                                               select fieldName.Trim().ToUpper()).ToList();
                    if (ResultItem.resultObjectType == enumAnalyzerResultObjectType.analyzerResultObjectTypeLayer)
                    {
                        string layerPath = ResultItem.objectInfo.typeIDs[0];
                        if (layerPath.Length <= 0)
                            return false;
                        Layer lyr = SharingModule.MappingInternal.GetLayer(layerPath);
                        // Layers that are not feature layers are left unchanged but still return
                        // true.
                        if (lyr is FeatureLayer)
                        {
                            var fieldDescriptions = (lyr as FeatureLayer).GetFieldDescriptions();
                            foreach (var fieldDesc in fieldDescriptions)
                            {
                                if (fieldNames.Contains(fieldDesc.Name.ToUpper()))
                                    fieldDesc.IsReadOnly = true;
                            }
                            (lyr as FeatureLayer).SetFieldDescriptions(fieldDescriptions);
                        }
                    }
                    else if (ResultItem.resultObjectType == enumAnalyzerResultObjectType.analyzerResultObjectTypeStandaloneTable && ResultItem.objectInfo.types[2] == (int)enumAnalyzerObjectType.analyzerObjectTypeTable)
                    {
                        string tablePath = ResultItem.objectInfo.typeIDs[2];
                        if (tablePath.Length <= 0)
                            return false;
                        StandaloneTable table = SharingModule.MappingInternal.GetStandaloneTable(tablePath);
                        var fieldDescriptions = table.GetFieldDescriptions();
                        foreach (var fieldDesc in fieldDescriptions)
                        {
                            if (fieldNames.Contains(fieldDesc.Name.ToUpper()))
                                fieldDesc.IsReadOnly = true;
                        }
                        // The changed list must be written back; setting IsReadOnly alone does not
                        // change the table.
                        table.SetFieldDescriptions(fieldDescriptions);
                    }
                }
                catch (Exception)
                {
                    return AnalyzerSolutionErrorDialog.ShowErrorDialog();
                }
                return true;
            });
        }
    }

    #endregion SetFieldsReadOnlySolution
}
