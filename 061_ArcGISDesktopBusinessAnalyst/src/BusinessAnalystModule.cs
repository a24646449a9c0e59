/*
 * Sets up the Business Analyst module inside ArcGIS Pro and gives its ribbon and context-menu
 * commands their entry points. Initialize subscribes to the map-closed and active-portal-changed
 * events, and Uninitialize removes the same two handlers, so the two lists must stay paired. Most
 * internal command methods just forward to a feature API, some awaited and some started without
 * waiting. The TOC helpers read the active map view's selected layers and the active pane's state,
 * while StateManager turns named application-wide states on and off. ExecuteCommandArgs sends the
 * area-of-interest button to a handler that writes the new layer's name back into the clicked
 * control.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Markup;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.BusinessAnalyst.AddData;
using ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons;
using ArcGIS.Desktop.BusinessAnalyst.BenchmarkComparisons.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools.ElraVo;
using ArcGIS.Desktop.BusinessAnalyst.Controls.ProjectBrowser;
using ArcGIS.Desktop.BusinessAnalyst.Controls.ReportPlayer;
using ArcGIS.Desktop.BusinessAnalyst.Controls.Subscription;
using ArcGIS.Desktop.BusinessAnalyst.Controls.Suitability;
using ArcGIS.Desktop.BusinessAnalyst.Controls.TargetGroupList;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.SiteSuitability.Source;
using ArcGIS.Desktop.BusinessAnalyst.GeographyTreeControl;
using ArcGIS.Desktop.BusinessAnalyst.GeographyTreeControl.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.HuffModel;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.VariableList;
using ArcGIS.Desktop.BusinessAnalyst.LocalResources.WebAppSites;
using ArcGIS.Desktop.BusinessAnalyst.Modelling;
using ArcGIS.Desktop.BusinessAnalyst.Modules;
using ArcGIS.Desktop.BusinessAnalyst.ReportEditor;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection;
using ArcGIS.Desktop.BusinessAnalyst.Suitability.Source;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Common;
using ArcGIS.Desktop.BusinessAnalyst.VariableList.Common;
using ArcGIS.Desktop.BusinessAnalyst.WebAppSites;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Foundation;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Internal.Mapping.Utilities;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.TaskAssistant;
using static ArcGIS.Desktop.Internal.Mapping.Ribbon_ImageConverters;
using Item = ArcGIS.Desktop.Core.Item;

namespace ArcGIS.Desktop.BusinessAnalyst
{
    /// <summary>
    /// Framework module whose overrides manage event subscriptions; its other members are command
    /// entry points and TOC selection helpers.
    /// </summary>
    public class BusinessAnalystModule : Module, IInternalBusinessAnalystHelper
    {

        #region Overrides

        /// <summary>
        /// Called by Framework when the Module is initialized
        /// </summary>
        /// <returns>False if initialization failed, otherwise True</returns>
        protected override bool Initialize()
        {
            // Returning before the subscriptions means a module whose base initialization failed
            // never registers these handlers.
            if (!base.Initialize())
            {
                return false;
            }

            //subscribe to events if required
            MapClosedEvent.Subscribe(OnMapClosed);
            // Each subscription here has a matching Unsubscribe in Uninitialize, so a handler
            // added here must also be removed there.
            ActivePortalChangedEvent.Subscribe(OnActivePortalChanged);
            return true;
        }

        /// <summary>
        /// Works only when the report player dock pane exists; validity is rechecked against the
        /// new portal first, and the caches and report are refreshed only when the pane is still
        /// valid. Being async void, its exceptions never reach the event publisher.
        /// </summary>
        private async void OnActivePortalChanged(ActivePortalChangedEventArgs args)
        {
            if (ReportPlayerDockPane.Instance != null)
            {
                // Awaited so the IsValid check below reads validity computed for the new portal,
                // not the previous login.
                var test = await ReportPlayerDockPane.Instance.ViewModel.UpdateValidity();

                if (ReportPlayerDockPane.Instance.ViewModel.IsValid)
                {

                    //update dc cache when login updates
                    await ThreadTools.RunInCIMThreadAsync(DataCollections.ClearCustomDCCache);
                    // Both caches are cleared on the CIM thread and awaited before the reload is
                    // queued, so the report rebuild after a login change does not draw on data
                    // collections cached under the previous portal.
                    await ThreadTools.RunInCIMThreadAsync(DataCollections.ClearGeoenrichmentDCCache);

                    // Refresh Report
                    ThreadTools.RunInUIThread(async () =>
                    {
                        // The portal URL is updated before Reload so the reload targets the new
                        // portal; the lambda is queued on the UI thread and this handler does not
                        // wait for it to finish.
                        await ReportPlayerDockPane.Instance.ViewModel.UpdatePortalURL();
                        await ReportPlayerDockPane.Instance.ViewModel.Reload();
                    });
                }
            }
        }

        /// <summary>
        /// Handles 'magic' buttons which need to send a WPF object as parameter of OnClick
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        protected override Func<object[], Task> ExecuteCommandArgs(string id)
        {
            // Only this command id gets a handler that receives arguments; every other id falls
            // through to the base behavior.
            if (id == "esri_businessAnalyst_AreaOfInterestSearchBtn")
            {
                // The method group converts directly to Func<object[], Task> because
                // OnAOISearchClickArgs takes object[] and returns Task.
                return OnAOISearchClickArgs;
            }

            return base.ExecuteCommandArgs(id);
        }

        /// <summary>
        /// Called by Framework when ArcGIS Pro is exiting or the Module is unloaded.
        /// </summary>
        protected override void Uninitialize()
        {
            //unsubscribe from events
            MapClosedEvent.Unsubscribe(OnMapClosed);
            // Handlers are removed before base.Uninitialize, mirroring the order in Initialize.
            ActivePortalChangedEvent.Unsubscribe(OnActivePortalChanged);
            base.Uninitialize();
        }

        #endregion

        #region IInternalBusinessAnalystHelper

        /// <summary>
        /// The data template that we want to plug-in to the ArcGIS Pro Symbology Property Pane.
        /// This method is an invocation point that the ArcGIS Pro gateway calls during to plug-in to cim symbology pane.
        /// </summary>
        public System.Windows.DataTemplate ColorCodedLayerSymbologyDataTemplate
        {
            get
            {
                // Each get loads the XAML again and builds a new ResourceDictionary. For an
                // assembly named X, the resource read is
                // "X.Resources.ColorCodedLayerSymbolizerRes.xaml", so the file must stay embedded
                // under that folder and name.
                var assemblyName = GetType().Assembly.GetName().Name;
                var dict = XamlReader.Load(GetType().Assembly.GetManifestResourceStream($"{assemblyName}.Resources.ColorCodedLayerSymbolizerRes.xaml")) as ResourceDictionary;
                return dict["BAColorCodedLayerSymbologyDrawingTemplate"] as DataTemplate;
            }
        }

        internal ISuitabilityLayerSource CreateLayerSource(MapView mapView, Layer layer)
        {
            // The layer source is keyed by the current project's ID and the map's URI together
            // with the layer itself.
            return SourceTools.CreateLayerSource(Project.Current.GetID(), mapView.Map.URI, layer);
        }

        internal ISuitabilityLayerSource GetSelectedSALayerSourceInTOC(MapView mapView)
        {
            Layer saLayer = GetSelectedSALayerInTOC(mapView);

            // Null here means there is no single selected suitability layer, and the caller
            // receives null instead of a source.
            if (saLayer == null)
            {
                return null;
            }

            return CreateLayerSource(mapView, saLayer);
        }

        /// <summary>
        /// Returns a layer only when exactly one layer is selected and the active pane's state
        /// marks a suitability layer as selected. For example, with two layers selected the result
        /// is null even if that state is active. The layer's own type is not checked here.
        /// </summary>
        internal Layer GetSelectedSALayerInTOC(MapView mapView)
        {
            if (mapView == null)
            {
                return null;
            }

            IReadOnlyList<Layer> results = mapView.GetSelectedLayers();

            // With an empty selection this is null, but the Count check below rejects that case
            // anyway.
            Layer selectedLayerInTOC = results.FirstOrDefault();

            if (!IsSuitabilityAnalysisLayerSelectedInTOC || results.Count != 1)
            {
                return null;
            }

            return selectedLayerInTOC;

        }

        /// <summary>
        /// Returns the selected benchmark comparisons feature layer. When the map view reports no
        /// selected layers, it falls back to the contents tree's selected items and uses the first
        /// BenchmarkComparisonsItemTOCViewModel found there.
        /// </summary>
        internal FeatureLayer GetSelectedBCLayerInTOC(MapView mapView)
        {
            if (mapView == null)
            {
                return null;
            }
            IReadOnlyList<Layer> results = mapView.GetSelectedLayers();

            Layer selectedLayerInTOC = results.FirstOrDefault();

            var excludedLayerSelected = false;

            if (selectedLayerInTOC == null)
            {
                var contentsViewModel = mapView.MapViewInternal?.Contents.ContentsViewModel as IMultiSelectTreeViewModel;
                foreach (var selectedItem in contentsViewModel?.ItemSelection?.SelectedItems)
                {
                    var excludedLayer = selectedItem as BenchmarkComparisonsItemTOCViewModel;

                    if (excludedLayer != null)
                    {
                        selectedLayerInTOC = excludedLayer.Layer;
                        // Marks that the layer came from the tree fallback, where the map view's
                        // selection list is empty, so the single-selection rule below must not
                        // reject it.
                        excludedLayerSelected = true;
                        break;
                    }
                }
            }

            if (selectedLayerInTOC == null)
            {
                return null;
            }
            var fLayer = selectedLayerInTOC as FeatureLayer;

            // Accepts only feature layers built from the "BenchmarkComparisonsLayer" template. For
            // example, one comparison layer selected gives Count 1 and passes; two layers selected
            // with the comparison layer first returns null; a layer found only in the tree has
            // Count 0 but passes through the flag.
            if (fLayer?.LayerTemplate?.LayerTemplateId != "BenchmarkComparisonsLayer" || (results.Count != 1 && excludedLayerSelected == false))
            {
                return null;
            }

            return fLayer;

        }

        #region Create Sdcx Button Theme

        /// <summary>
        /// async void, so the button handler returns before creation finishes and any exception
        /// cannot be caught by the caller.
        /// </summary>
        internal async void NewSDCXOnClick()
        {
            await StatisticalDataCollectionApi.CreateSDCXByFeatureClassAsync();
        }

        internal async void AddSDCXOnClick()
        {
            await StatisticalDataCollectionApi.AddSDCXByFeatureClassAsync();
        }

        #endregion

        #region Customer Profile Button Theme

        internal async Task CreateCustomerProfileOnClick()
        {
            await TargetMarketingUtilities.CreateCustomerProfile();
        }

        internal async Task AddSegmentationProfile()
        {
            await TargetMarketingUtilities.AddSegmentationProfile();
        }
        #endregion

        #region Huff Model Calibration Button Theme
        internal void NewHuffModelCalibration()
        {
            // Opens the geoprocessing tool dialog with no preset parameters; running the tool is
            // left to the user.
            Geoprocessing.OpenToolDialog("ba.HuffModelCalibration", null);
        }

        internal async void AddHuffModelCalibration()
        {
           await ModellingApi.AddHuffModelCalibration();
        }
        #endregion

        #region Variable List Button Theme
        internal void NewVariableList()
        {
            // Creation is started without being awaited; the lambda and the name "NewVariableList"
            // are handed to Util.NonAwaitCall.
            Util.NonAwaitCall(() => { return VariableListTools.CreateVariableList(); }, "NewVariableList");
        }

        /// <summary>
        /// Shows a browse dialog filtered to variable lists, takes the first chosen item's path and
        /// adds that item to the current project on the CIM thread. Cancelling or choosing nothing
        /// ends the method without any change.
        /// </summary>
        internal async void AddVariableList()
        {
            var be = new BrowseEnvironment("esri_browseDialogFilters_composite_variablelist")
            {
                Title = VariableListRes.AddVariableList
            };
            var result = BrowseDialog.ShowDialog(be);
            // ShowDialog returns a nullable bool, so both null and false count as a dismissal.
            if (result == null || result == false) //dismiss button pressed
            {
                return;
            }

            var variableListPath = string.Empty;
            var variableListName = string.Empty;
            // If several items are chosen, only the first is added.
            var selectedItem = be.SelectedItems.FirstOrDefault();
            if (selectedItem != null)
            {
                variableListPath = selectedItem.Path;
                variableListName = selectedItem.Name;
            }

            if (string.IsNullOrEmpty(variableListPath))
            {
                return;
            }
            // Item creation and AddItem run on the CIM thread. AddItem's return value is
            // discarded, so a failed add is not reported here.
            await ThreadTools.RunInCIMThreadAsync(() =>
            {
                Item newItem = ItemFactory.Instance.Create(variableListPath);
                var retValue = Project.Current.AddItem(newItem as IProjectItem); //ignore return type
            });
        }
        #endregion

        internal void RunCalibratedHuffModel()
        {
            ModellingApi.RunCalibratedHuffModel();
        }

        internal async Task CreateAreaProfileOnClick()
        {
           await TargetMarketingUtilities.CreateAreaProfile();

        }

        #region Target Group

        internal void CreateTargetGroup()
        {
            Util.NonAwaitCall(TargetMarketingUtilities.CreateTargetGroup, "CreateTargetGroup");
        }

        internal async Task AddTargetGroup()
        {
           await TargetMarketingUtilities.AddSegmentationTargetGroup();
        }

        internal void TargetGroupVisualizationOnClick()
        {
        }
        internal async Task TargetGroupListOnClick()
        {
            // Acts on the project item right-clicked in the project pane. If the core module is
            // missing, or the item is not a segmentation target group, the cast gives null and
            // nothing happens.
            var segmentationTargetGroupSelected = Modules.ModulesManager.CoreModule?.GetContextMenuProjectItem() as SegmentationTargetGroupProjectItem;
            if (segmentationTargetGroupSelected != null)
            {
               await TargetMarketingUtilities.EditTargetGroupAsync(segmentationTargetGroupSelected);
            }
        }


        #endregion

        #region Huff Model
        internal void RunHuffModelOnClick()
        {
            // The same context-menu rule applies here: only a HuffModelProjectItem triggers a run,
            // and the model is built from the path in that item's info.
            var huffModelSelected = Modules.ModulesManager.CoreModule?.GetContextMenuProjectItem() as HuffModelProjectItem;
            if (huffModelSelected != null)
            {
                var info = huffModelSelected.GetInfo();

                new RunHuffModel(info.Path).Run();
            }
        }
        #endregion

        #region Web App Sites (BA.Web)
        /// <summary>
        /// Opens the Web App Sites browser
        /// </summary>
        internal void AddWebAppSites()
        {
            WebAppSitesAPI.ShowWebAppSitesBrowser();
        }

        #endregion

        internal void InfographicsEditorBtnClick()
        {
            
            InfographicEditorViewModel.CreateInfographicEditorPane(true);
        }

        internal void OpenComparisonReportParameters()
        {
           // ShowAsync is not awaited, so this returns before the pane has finished showing.
           PropertiesDockPane.Instance.ShowAsync();
        }


        internal void OpenAddBusinessAnalystData()
        {
            AddDataApi.OpenAddDataDialog();
        }

        internal void ShowProjectView()
        {
        }

        
        /// <summary>
        /// What happens when the button is clicked (ArcGIS Pro code)
        /// </summary>
        /// <returns></returns>
        public static async Task OnAOISearchClick() { await OnAOISearchClickArgs(null); }

        /// <summary>
        /// Open GeoTreeControl and pass back GeoUnit
        /// </summary>
        /// <param name="args">Pass in the sender of the event (the button) as first arg</param>
        /// <returns></returns>
        public static async Task OnAOISearchClickArgs(object[] args)
        {
            // A null GeoUnit ends the command before any layer is created.
            GeoUnit geoUnit = await AreaOfInterestSearchApi.AreaOfInterestSearchDialog();

            if (geoUnit == null)
            {
                return;
            }
       
            // The layer is created from the chosen geography unit, and its name is what gets
            // written back to the calling control.
            FeatureLayer aoiLayer = await AreaOfInterestSearchApi.RunStdGeo(geoUnit);

            // When called through ExecuteCommandArgs, the first argument is the clicked control
            // and the layer name becomes its value. OnAOISearchClick passes null, so the layer is
            // only created.
            if (args != null && args.Length > 0)
            {
                (args[0] as ValueControlBase).Value = aoiLayer.Name;
            }
        }

        /// <summary>
        /// Raised when ArcGIS Pro closes the MapView.<br />
        /// <br />
        /// Relevant to the Suitability Analysis.
        /// </summary>
        /// <param name="eventArgs"></param>
        private void OnMapClosed(MapClosedEventArgs eventArgs)
        {
            // Clearing the dock pane's current layer and deactivating the selected-layer
            // application state stops the suitability tools from keeping a layer from the closed
            // map.
            SuitabilityAnalysisDockPane.Instance.SetCurrentLayer(null);
            StateManager.SetSuitabilityLayerSelectedState(false);
        }

        /// <summary>
        /// False when no pane is active, because the null-conditional result is null and null ==
        /// true is false.
        /// </summary>
        private static bool IsSuitabilityAnalysisLayerSelectedInTOC => ((FrameworkApplication.Panes.ActivePane?.State.Contains("esri_businessAnalyst_suitabilityLayerSelectedState")) == true);

        #endregion
    }

    /// <summary>
    /// Each setter maps true to Activate and false to Deactivate on the application-wide
    /// FrameworkApplication.State, so the named conditions follow the last value passed.
    /// </summary>
    public static class StateManager
    {
        private const string SuitabilityDockPaneStateName = "esri_businessAnalyst_suitabilityDockPaneState";
        /// <summary>
        /// The same name is tested by IsSuitabilityAnalysisLayerSelectedInTOC, but that check reads
        /// the active pane's state, not the application state set here.
        /// </summary>
        private const string SuitabilityLayerSelectedStateName = "esri_businessAnalyst_suitabilityLayerSelectedState";

        /// <summary>
        /// Raised when a layer is selected in the TOC.<br />
        /// <br />
        /// Causes the Suitability Analysis ribbon buttons to enable.
        /// </summary>
        public static void SetSuitabilityLayerSelectedState(bool value)
        {
            SetState(SuitabilityLayerSelectedStateName, value);
        }

        /// <summary>
        /// Raised when the Suitability Analysis DockPane isEnabled property changes.<br />
        /// <br />
        /// Causes the Suitability Analysis ribbon buttons to enable.
        /// </summary>
        public static void SetSuitabilityDockPaneState(bool value)
        {
            SetState(SuitabilityDockPaneStateName, value);
        }

        /// <summary>
        /// Public, so any caller can switch an arbitrary state name with the same true/false
        /// mapping.
        /// </summary>
        public static void SetState(string stateName, bool value)
        {
            if (value)
            {
                FrameworkApplication.State.Activate(stateName);
            }
            else
            {
                FrameworkApplication.State.Deactivate(stateName);
            }
        }
    }
}
