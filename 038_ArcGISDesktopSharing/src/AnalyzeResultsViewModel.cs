using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Mapping;
using Microsoft.Win32;
using System.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Core.Geoprocessing;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Desktop.Sharing.Properties;

namespace ArcGIS.Desktop.Sharing
{
    #region ShowConfigurationParametersSolution

    /// <summary>
    /// Implements AnalyzerSolution to 
    /// show configuration parameter suggestions.
    /// </summary>
    class ShowConfigurationParametersSolution : SolutionBase
    {
        /// <summary>
        /// Initialize class and set relevant information such as button text
        /// and help topic.
        /// </summary>
        /// <param name="resultItem">Analyzer result item</param>
        public ShowConfigurationParametersSolution(AnalyzeResultItems resultItem)
            : base(resultItem)
        {
            // Code 374 gets its own button label; every code not listed in either branch falls
            // through to the time zone label.
            if (resultItem.CodeID == 374)
            {// SHOW_PROPERTIES_OPTION
               SolutionName = Resources.ChangeSetting;
            }
            else if (resultItem.CodeID == 24139 || resultItem.CodeID == 378 || resultItem.CodeID == 377 || resultItem.CodeID == 379 || resultItem.CodeID == 404)
            {// SHOW_RASTER_TIME_DIMENSION_INFO, SHOW_LOCATION_TIME_DIMENSION_OPTION, SHOW_TIME_FIELD_OPTION,  SHOW_TIME_FIELD_OPTION_ALL, SHOW_CACHE_OPTION 
                SolutionName = Resources.ShowDataSourceOption;
            }
            else
                SolutionName = Resources.ShowTimeZoneControl;
        }

        /// <summary>
        /// The solution that implements the button action
        /// </summary>
        /// <returns>False to indicate that the analyzer should not be rerun after this method terminates</returns>
        public override async Task<bool> RunSolution()
        {
            // Every step below works on the map the result refers to, so the action stops quietly
            // if that map cannot be opened.
            if (!await OpenResultMap())
                return false;

            // The sharing pane may be closed or of another type; the cast then yields null and the
            // action does nothing.
            SharingPaneViewModel sharingPane = FrameworkApplication.DockPaneManager.Find("esri_sharing_sharingPane") as SharingPaneViewModel;
            if (sharingPane == null)
                return false;

            WebMapViewModel webMapVM = sharingPane.CurrentViewModel as WebMapViewModel;
            if (webMapVM != null)
            {
                // When a web map shares several services, the configuration page only exists after
                // one service item is shown, so the service group of the selected result picks
                // which one to open first.
                if (webMapVM.ShowConfig == false)
                {
                    if (webMapVM.DockPaneVM != null && webMapVM.DockPaneVM.AnalyzerResultsVM != null
                        && webMapVM.DockPaneVM.AnalyzerResultsVM.SelectedResult != null)
                    {
                        var serviceGroup = webMapVM.DockPaneVM.AnalyzerResultsVM.SelectedResult.ResultItem.strServiceGroup;

                        // If no service item matches the group name this passes null, and the call
                        // below decides what to show.
                        var serviceItemVM = webMapVM.ServiceItemsVM.FirstOrDefault(x => x.Name == serviceGroup);
                        await webMapVM.ShowWebLayerConfigForServiceItem(serviceItemVM);
                    }
                }

                // The tab indices below are only set when a service configuration view model
                // exists after the step above.
                if (webMapVM.ServiceConfigVM != null)
                {
                    webMapVM.ServiceConfigVM.SelectedIndex = 1; // switch to service config
                    // Cached vector tile and scene services use their own tab control, where index
                    // 2 is the Configuration tab; all other services use the layer configuration
                    // tab at index 1.
                    if (webMapVM.ServiceConfigVM.VectorTileService && webMapVM.ServiceConfigVM.VectorTileCacheOnServer)
                    {
                        webMapVM.ServiceConfigVM.VectorTileConfigTabIndex 
                            = 2;//set VectorTileConfigTab to Configuration tab
                    }
                    else if (webMapVM.ServiceConfigVM.SceneService && webMapVM.ServiceConfigVM.SceneCacheOnServer)
                    {
                        webMapVM.ServiceConfigVM.SceneConfigTabIndex 
                            = 2;//set SceneConfigTab to Configuration tab
                    }
                    else
                        webMapVM.ServiceConfigVM.WebLayerConfigTabIndex = 1; // set WebLayerConfigTab to Layer Configuration tab
                }
                // A web map was handled, so the web layer branch below must not also run.
                return false;
            }

            // Sharing a single web layer: the same tab rules as for a web map, applied directly to
            // the layer view model.
            WebLayerViewModel webLayerVM = sharingPane.CurrentViewModel as WebLayerViewModel;
            if (webLayerVM != null)
            {
                webLayerVM.SelectedIndex = 1; // switch to service config
                if (webLayerVM.VectorTileService && webLayerVM.VectorTileCacheOnServer)
                {
                    webLayerVM.VectorTileConfigTabIndex
                        = 2;//set vector layer config to Configuration tab
                }
                else if (webLayerVM.SceneService && webLayerVM.SceneCacheOnServer)
                {
                    webLayerVM.SceneConfigTabIndex
                        = 2;//set vector layer config to Configuration tab
                }
                else
                    webLayerVM.WebLayerConfigTabIndex = 1; // set WebLayerConfigTab to Layer Configuration tab
            }

            // Returns false on every path, so the analyzer is never rerun after this action.
            return false;
        }
    }

    #endregion ShowConfigurationParametersSolution

    #region ShowDrawServiceOptionSolution

    /// <summary>
    /// Implements AnalyzerSolution to
    /// show option of draw service on client
    /// </summary>
    class ShowDrawServiceOptionSolution : SolutionBase
    {
        /// <summary>
        /// Initialize class and set relevant information such as button text
        /// and help topic.
        /// </summary>
        /// <param name="resultItem">Analyzer result item</param>
        public ShowDrawServiceOptionSolution(AnalyzeResultItems resultItem)
            : base(resultItem)
        {
            SolutionName = Resources.SwitchUsingExistingCache;
        }

        /// <summary>
        /// The solution that implements the button action
        /// </summary>
        /// <returns>False to indicate that the analyzer should not be rerun after this method terminates</returns>
        public override async Task<bool> RunSolution()
        {
            // Unlike the other actions this one does not open the result map first, because it
            // only changes the sharing pane.
            SharingPaneViewModel sharingPane = FrameworkApplication.DockPaneManager.Find("esri_sharing_sharingPane") as SharingPaneViewModel;
            if (sharingPane == null)
                return false;

            // For a web map the service configuration view model is the web layer view model, so
            // both cases end up with a single object to drive.
            WebMapViewModel webMapVM = sharingPane.CurrentViewModel as WebMapViewModel;
            WebLayerViewModel webLayerVM = null;
            if (webMapVM != null)
            {
                webLayerVM = webMapVM.ServiceConfigVM;
            }
            else
            {
                webLayerVM = sharingPane.CurrentViewModel as WebLayerViewModel;
            }

            if (webLayerVM == null)
                return false;

            //Set the volume options
            webLayerVM.SelectedIndex = 1;
            // Shows the first web layer configuration tab, where the drawing option is chosen.
            webLayerVM.WebLayerConfigTabIndex = 0;
            // The flag must be set before DrawServiceOption is changed, because it lets the code
            // change the selection; it is cleared again after the orphaned cache check.
            webLayerVM.AutoSwitchUsingOrphaneCache = true; //flag to allow change the selection programmatically

            // Only map image and image services get their properties page shown; other service
            // types keep the current page.
            if (webLayerVM.DynamicMapService)
                webLayerVM.ShowWebLayerProperties(WebLayerItemType.WebLayerItemTypeMapImage, "");
            else if (webLayerVM.ImageService)
                webLayerVM.ShowWebLayerProperties(WebLayerItemType.WebLayerItemTypeImageService, "");

            webLayerVM.DrawServiceOption = DrawingOption.UseExistingCache;
            // The cache check is awaited so the flag stays true until the check has finished.
            await webLayerVM.CheckOrphanedCache();

            webLayerVM.AutoSwitchUsingOrphaneCache = false; //resume it back to false (self-trigger on demand)
            return false;
        }
    }

    #endregion ShowDrawServiceOptionSolution

    #region ShowServiceMainPageSolution

    /// <summary>
    /// Implements AnalyzerSolution to 
    /// show service name in service id.
    /// </summary>
    class ShowServiceMainPageSolution : SolutionBase
    {
        /// <summary>
        /// Initialize class and set relevant information such as button text
        /// and help topic.
        /// </summary>
        /// <param name="resultItem">Analyzer result item</param>
        public ShowServiceMainPageSolution(AnalyzeResultItems resultItem)
            : base(resultItem)
        {
            // Code 365 means the name includes folders, so the button names both; every other code
            // only offers a name change.
            SolutionName = (resultItem.CodeID == 365 /*SERVICE_NAME_WITH_FOLDERS*/? Resources.ShowNameAndFolder : Resources.ChangeServiceName);
        }

        /// <summary>
        /// The solution that implements the button action
        /// </summary>
        /// <returns>False to indicate that the analyzer should not be rerun after this method terminates</returns>
        public override async Task<bool> RunSolution()
        {
            SharingPaneViewModel sharingPane = FrameworkApplication.DockPaneManager.Find("esri_sharing_sharingPane") as SharingPaneViewModel;
            if (sharingPane == null)
                return false;

            WebMapViewModel webMapVM = sharingPane.CurrentViewModel as WebMapViewModel;
            if (webMapVM != null)
            {
                // If the configuration is hidden, showing the service item is the only step; index
                // 0 is set only when the configuration is already visible.
                if (webMapVM.ShowConfig == false)
                {
                    if (webMapVM.DockPaneVM != null && webMapVM.DockPaneVM.AnalyzerResultsVM != null 
                        && webMapVM.DockPaneVM.AnalyzerResultsVM.SelectedResult != null)
                    {
                        var serviceGroup = webMapVM.DockPaneVM.AnalyzerResultsVM.SelectedResult.ResultItem.strServiceGroup;

                        var serviceItemVM = webMapVM.ServiceItemsVM.FirstOrDefault(x => x.Name == serviceGroup);
                        await webMapVM.ShowWebLayerConfigForServiceItem(serviceItemVM);
                    }
                }
                else if (webMapVM.ServiceConfigVM != null)
                {
                    webMapVM.ServiceConfigVM.SelectedIndex = 0; // switch to service name
                }

                return false;
            }

            WebLayerViewModel webLayerVM = sharingPane.CurrentViewModel as WebLayerViewModel;
            if (webLayerVM != null)
            {
                webLayerVM.SelectedIndex = 0; // switch to service name
            }

            return false;
        }
    }

    #endregion ShowServiceMainPageSolution

    #region ShowFeatureServicePropertiesSolution

    /// <summary>
    /// Implements AnalyzerSolution to 
    /// show service properties for feature service. 
    /// </summary>
    class ShowFeatureServicePropertiesSolution : SolutionBase
    {
        /// <summary>
        /// Initialize class and set relevant information such as button text
        /// and help topic.
        /// </summary>
        /// <param name="resultItem">Analyzer result item</param>
        public ShowFeatureServicePropertiesSolution(AnalyzeResultItems resultItem)
            : base(resultItem)
        {
            SolutionName = Resources.ShowFeatureServiceProperties;
        }

        /// <summary>
        /// The solution that implements the button action
        /// </summary>
        /// <returns>False to indicate that the analyzer should not be rerun after this method terminates</returns>
        public override async Task<bool> RunSolution()
        {
            if (!await OpenResultMap())
                return false;

            SharingPaneViewModel sharingPane = FrameworkApplication.DockPaneManager.Find("esri_sharing_sharingPane") as SharingPaneViewModel;
            if (sharingPane == null)
                return false;

            WebMapViewModel webMapVM = sharingPane.CurrentViewModel as WebMapViewModel;
            // The web map branch sets the ServiceConfigVM tabs after the service item is shown.
            if (webMapVM != null)
            {
                if (webMapVM.ShowConfig == false)
                {
                    if (webMapVM.DockPaneVM != null && webMapVM.DockPaneVM.AnalyzerResultsVM != null
                        && webMapVM.DockPaneVM.AnalyzerResultsVM.SelectedResult != null)
                    {
                        var serviceGroup = webMapVM.DockPaneVM.AnalyzerResultsVM.SelectedResult.ResultItem.strServiceGroup;

                        var serviceItemVM = webMapVM.ServiceItemsVM.FirstOrDefault(x => x.Name == serviceGroup);
                        await webMapVM.ShowWebLayerConfigForServiceItem(serviceItemVM);
                    }
                }

                if (webMapVM.ServiceConfigVM == null)
                    return false;

                webMapVM.ServiceConfigVM.SelectedIndex = 1; // switch to service config
                // Scene services keep feature properties on tab 1 of their own tab control; other
                // services open the feature properties through the command, on a portal only, then
                // tab 0.
                if (webMapVM.ServiceConfigVM.SceneService)
                    webMapVM.ServiceConfigVM.SceneConfigTabIndex = 1;// switch to Layer Configuration tab
                else
                {
                    // DockPaneVM is not null-checked here, unlike the check at the top of this
                    // branch.
                    if (webMapVM.DockPaneVM.IsPortal && webMapVM.ServiceConfigVM.ShowFeaturePropertiesCmd.CanExecute(WebLayerItemType.WebLayerItemTypeFeature))
                        webMapVM.ServiceConfigVM.ShowFeaturePropertiesCmd.Execute(WebLayerItemType.WebLayerItemTypeFeature);

                    webMapVM.ServiceConfigVM.WebLayerConfigTabIndex = 0; // switch to advances tab
                }
                return false;
            }

            WebLayerViewModel webLayerVM = sharingPane.CurrentViewModel as WebLayerViewModel;
            if (webLayerVM == null)
                return false;

            // Same order as the web map branch, but for a single web layer.
            if (!webLayerVM.SceneService)
            {
                if (webLayerVM.DockPaneVM.IsPortal && webLayerVM.ShowFeaturePropertiesCmd.CanExecute(WebLayerItemType.WebLayerItemTypeFeature))
                    webLayerVM.ShowFeaturePropertiesCmd.Execute(WebLayerItemType.WebLayerItemTypeFeature);

                webLayerVM.SelectedIndex = 1; // switch to service config
                webLayerVM.WebLayerConfigTabIndex = 0; // switch to advances tab
            }
            else
            {
                webLayerVM.SelectedIndex = 1; // switch to service config
                webLayerVM.SceneConfigTabIndex = 1; // switch to advances tab
            }
            return false;
        }
        
    }

    #endregion ShowFeatureServicePropertiesSolution

    #region SelectLayerTableSolution
    /// <summary>
    /// Implements AnalyzerSolution to 
    /// select layers/tables in the TOC control. 
    /// </summary>
    class SelectLayerTableSolution : SolutionBase
    {
        /// <summary>
        /// Paths are stored as "layers;tables", each list separated by ':'. For "a:b;c" layersPath
        /// is {"a","b"} and tablesPath is {"c"}. tablesPath starts empty so a string with no ';'
        /// leaves no tables.
        /// </summary>
        private string[] layersPath = null;
        private string[] tablesPath = new string[0];

        /// <summary>
        /// Initialize class and set relevant information such as button text
        /// and help topic.
        /// </summary>
        /// <param name="resultItem">Analyzer result item</param>
        public SelectLayerTableSolution(AnalyzeResultItems resultItem)
            : base(resultItem)
        {
            // Index 3 of typeIDs must exist; an out-of-range index throws while the solution is
            // built.
            string[] paths = resultItem.ResultItem.objectInfo.typeIDs[3].Split(';');
            // RemoveEmptyEntries means "::" or an empty part gives zero entries instead of empty
            // paths.
            layersPath = paths[0].Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            if (paths.Length > 1)
                tablesPath = paths[1].Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

            // The label names both kinds when both exist, and uses singular or plural from the
            // count. With neither, the last branch gives the plural table label.
            if (layersPath.Length != 0 && tablesPath.Length != 0)
                SolutionName = string.Format(Resources.SelectLayerTableInTOC, Resources.Layers, Resources.AndStandaloneTables);
            else if (layersPath.Length != 0)
                SolutionName = string.Format(Resources.SelectLayerTableInTOC, layersPath.Length == 1 ? Resources.Layer : Resources.Layers, "");
            else
                SolutionName = string.Format(Resources.SelectLayerTableInTOC, tablesPath.Length == 1 ? Resources.StandaloneTable : Resources.StandaloneTables, "");
        }

        /// <summary>
        /// The solution that implements the button action
        /// </summary>
        /// <returns>False to indicate that the analyzer should not be rerun after this method terminates</returns>
        public override async Task<bool> RunSolution()
        {
            if (!await OpenResultMap())
                return false;

            ArcGIS.Desktop.Internal.Mapping.MapTOC mapTOC = SharingModule.MappingInternal.ActiveTOC;
            // clear TOC selection before making a new one.
            mapTOC.ClearSelection();
            List<Layer> layers = new List<Layer>();
            foreach (string lp in layersPath)
            {
                // Paths that no longer resolve to a layer are skipped instead of failing the whole
                // selection.
                Layer lyr = SharingModule.MappingInternal.GetLayer(lp);
                if (lyr != null)
                {
                    // Ancestor group layers are expanded so the selected layer is visible in the
                    // TOC.
                    await mapTOC.ExpandAncestors(lyr);
                    layers.Add(lyr);
                }
            }
            // Layers are selected before tables; both calls run even when their lists are empty.
            mapTOC.SelectLayers(layers, false);
            List<StandaloneTable> tables = new List<StandaloneTable>();
            foreach (string tp in tablesPath)
            {
                StandaloneTable tbl = SharingModule.MappingInternal.GetStandaloneTable(tp);
                if (tbl != null)
                    tables.Add(tbl);
            }
            mapTOC.SelectStandaloneTables(tables);

            return false;
        }
    }

    #endregion SelectLayerTableSolution

    #region RemoveGPItemsWithErrorsSolution
    /// <summary>
    /// Implements AnalyzerSolution to 
    /// remove geoprocessing items with errors from the tool history. 
    /// </summary>
    class RemoveGPItemsWithErrorsSolution : SolutionBase
    {
        /// <summary>
        /// Initialize class and set relevant information such as button text
        /// and help topic.
        /// </summary>
        /// <param name="resultItem">Analyzer result item</param>
        public RemoveGPItemsWithErrorsSolution(AnalyzeResultItems resultItem)
            : base(resultItem)
        {
            SolutionName = Resources.RemoveGPItemsWithErrors;
        }

        /// <summary>
        /// The solution that implements the button action
        /// </summary>
        /// <returns>False to indicate that the analyzer should not be rerun after this method terminates</returns>
        public override async Task<bool> RunSolution()
        {
            // Runs the built-in geoprocessing command for removing failed entries from history,
            // only when it can run now; otherwise it does nothing.
            var tbCat = FrameworkApplication.GetPlugInWrapper("esri_geoprocessing_removeErrorsFromToolHistory", true) as ICommand;
            if ((tbCat != null) && (tbCat.CanExecute(null)))
                tbCat.Execute(null);
            return false;
        }
    }
    #endregion RemoveGPItemsWithErrorsSolution

    #region ShowLabelingPaneSolution
    /// <summary>
    /// Implements AnalyzerSolution to 
    /// select layer and show labeling ui automatically.
    /// </summary>
    class ShowLabelingPaneSolution : SolutionBase
    {
        /// <summary>
        /// Initialize class and set relevant information such as button text
        /// and help topic.
        /// </summary>
        /// <param name="resultItem">Analyzer result item</param>
        public ShowLabelingPaneSolution(AnalyzeResultItems resultItem)
            : base(resultItem)
        {
            SolutionName = Resources.ShowLabelingPane;
        }

        /// <summary>
        /// The solution that implements the button action
        /// </summary>
        /// <returns>False to indicate that the analyzer should not be rerun after this method terminates</returns>
        public override async Task<bool> RunSolution()
        {
            if (!await OpenResultMap())
                return false;

            ArcGIS.Desktop.Internal.Mapping.MapTOC mapTOC = SharingModule.MappingInternal.ActiveTOC;
            // typeIDs[0] holds the layer path; index 2 holds the label class name used below.
            string layerPath = ResultItem.objectInfo.typeIDs[0];
            Layer lyr = SharingModule.MappingInternal.GetLayer(layerPath);
            mapTOC.ClearSelection();
            // The labeling command acts on the TOC selection, so the layer must be the only
            // selected item before the command runs.
            mapTOC.SelectLayers(new Layer[] { lyr }, false);
            ICommand cmdProperty = FrameworkApplication.GetPlugInWrapper("esri_mapping_labelClassPropertiesButton", true) as ICommand;
            if (cmdProperty != null)
            {
                try
                {
                    cmdProperty.Execute(null);
                }
                catch (Exception)
                {
                    return AnalyzerSolutionErrorDialog.ShowErrorDialog();
                }
            }
            // fLyr is null when the layer is not a feature layer; the catch below then shows the
            // error dialog.
            FeatureLayer fLyr = lyr as FeatureLayer;
            string labelClassName = ResultItem.objectInfo.typeIDs[2];
            if (!string.IsNullOrWhiteSpace(labelClassName))
            {
                try
                {
                    // First throws when no label class has that name; this is also handled by the
                    // catch below.
                    LabelClass lc = (from x in fLyr.LabelClasses where x.Name == labelClassName select x).First();
                    mapTOC.SelectLabelClass(lc);
                }
                catch (Exception)
                {
                    return AnalyzerSolutionErrorDialog.ShowErrorDialog();
                }
            }
            return false;
        }
    }

    #endregion ShowLabelingPaneSolution
}
