/*
 * Builds a ribbon gallery for creating a new, empty network analysis layer of one of six solve
 * types on the current default network data source. The gallery also has a leading item that opens
 * a dialog for changing that source. Opening the drop-down runs InitializeAsync, which resets the
 * default source for the active project and map, stores it in DefaultNDDataSourceConnectionModel,
 * asks the module which solve types that source supports, and hands them to Fill. Fill rebuilds
 * the items in a fixed order and disables each unsupported type with an explanatory text. Clicking
 * an enabled solve-type item runs the matching geoprocessing tool on the source path, while the
 * source item and BrowseCmd both open the change dialog. Two flags keep initialization from
 * running twice at once and the dialog from opening twice.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.NetworkAnalysis.Transportation;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility.Converters;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping.NA;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Dialogs;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Properties;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.Ribbon
{
    /// <summary>
    /// <para>This class provides a strongly typed Gallery for creating 
    /// new empty analysis of network analysis upon a specified network data source</para> 
    /// </summary>
    public sealed class GalleryOfNALayerFactoryAndSourceItems : ArcGIS.Desktop.Framework.Contracts.Gallery
    {
        #region Statics

        /// <summary>
        /// Maps a solve type to its tool name and wraps it in prefix and suffix, e.g. Route with
        /// prefix "na." gives "na.MakeRouteAnalysisLayer"; a type outside the six cases yields
        /// prefix plus suffix alone.
        /// </summary>
        private static string GetToolPath(NASolveType solveType, string prefix = "", string suffix = "")
        {
            var toolLocalName = string.Empty;
            switch (solveType)
            {
                case NASolveType.ServiceArea:
                    toolLocalName = "MakeServiceAreaAnalysisLayer";
                    break;
                case NASolveType.Route:
                    toolLocalName = "MakeRouteAnalysisLayer";
                    break;
                case NASolveType.ClosestFacility:
                    toolLocalName = "MakeClosestFacilityAnalysisLayer";
                    break;
                case NASolveType.LocationAllocation:
                    toolLocalName = "MakeLocationAllocationAnalysisLayer";
                    break;
                case NASolveType.OriginDestinationCostMatrix:
                    toolLocalName = "MakeODCostMatrixAnalysisLayer";
                    break;
                case NASolveType.VehicleRoutingProblem:
                    toolLocalName = "MakeVehicleRoutingProblemAnalysisLayer";
                    break;
                default:
                    toolLocalName = string.Empty;
                    break;
            }

            var result = prefix + toolLocalName + suffix;

            return result;
        }

        #endregion

        /// <summary>
        /// Exposed through BrowseCmd and handed to the data-source gallery item, so that item can
        /// open the same change dialog as a click on it.
        /// </summary>
        private readonly RelayCommand _browseCmd;
        /// <summary>
        /// Set while InitializeAsync is awaiting and cleared in its finally block, so a second
        /// drop-down opening during a slow load is ignored.
        /// </summary>
        private bool _isIntializing;
        /// <summary>
        /// Guards OpenDialogNDDataSourceDefaultChange against opening a second dialog; it is
        /// cleared once ShowDialog returns.
        /// </summary>
        private bool _isDialogOpen;

        /// <summary>
        /// Initializes a new gallery.
        /// </summary>
        public GalleryOfNALayerFactoryAndSourceItems()
        {
            Enabled = true;

            _browseCmd = new RelayCommand(() =>
            {
                OpenDialogNDDataSourceDefaultChange();
            }, true);
        }

        public System.Windows.Input.ICommand BrowseCmd
        {
            get { return _browseCmd; }
        }

        /// <summary>
        /// Fills the gallery with network analysis layers grouped
        /// by the type of network analysis they represent.
        /// </summary>
        private void Fill(System.Collections.Generic.IEnumerable<NASolveType> supportedSolveTypes)
        {
            // Each fill starts from an empty gallery with no selection, so no item or selection
            // from an earlier data source survives.
            Clear();
            SelectedIndex = -1;

            HashSet<NASolveType> uniqueSolveTypeSet = new HashSet<NASolveType>(supportedSolveTypes);

            // True only when a model exists, has data and uses a service; this chooses the
            // service-specific text for disabled items.
            var useSvcToSolve =
                (DefaultNDDataSourceConnectionModel?.HasData ?? false) && 
                DefaultNDDataSourceConnectionModel.UsesService;

            // The data-source item is always added first, ahead of the solve-type items.
            Add(new DefaultNDDataSourceValueGalleryItem(DefaultNDDataSourceConnectionModel, BrowseCmd));

            var allSolveTypes = Enum.GetValues(typeof(NASolveType));
            // Every enum value gets an entry, true only if the source supports it, so the lookup
            // in the projection below cannot throw for a missing key.
            var enabledSolveTypeLookup = new Dictionary<NASolveType, bool>();
            foreach (NASolveType item in allSolveTypes)
            {
                enabledSolveTypeLookup[item] = uniqueSolveTypeSet.Contains(item);
            }

            // Display order is fixed here and does not depend on the order of the supported types,
            // e.g. supported {Route, ServiceArea} still lists ServiceArea before Route, with the
            // other four disabled.
            var canonicalSolveTypes = new NASolveType[] { NASolveType.ServiceArea, NASolveType.Route, NASolveType.ClosestFacility, NASolveType.LocationAllocation, NASolveType.OriginDestinationCostMatrix, NASolveType.VehicleRoutingProblem };
            var orderedSolveTypesInfo = canonicalSolveTypes.Select(solveType => new
                {
                    SolveType = solveType,
                    Enabled = enabledSolveTypeLookup[solveType]
                });

            var ndDSCategory = DefaultNDDataSourceConnectionModel?.CategoryType ?? NDDataSourceType.None;

            foreach (var itemGrp in orderedSolveTypesInfo)
            {
                // Stays empty for enabled items, and for disabled items when the source has data
                // but is not service based.
                string cs = string.Empty;

                if (!itemGrp.Enabled)
                {
                    string solveTypeName = string.Empty;
                    solveTypeName = NASolveTypeConverter
                        .SolveTypeToLocalizedName(itemGrp.SolveType);

                    // A source without data gets the "not set" text; a service-based source gets
                    // the "not supported" text naming its URL.
                    if (!DefaultNDDataSourceConnectionModel.HasData)
                    {
                        cs = string.Format(
                            Properties.Resources.NewNALayerGalleryItem_NewNetworkAnalysisType_Disabled_DataSourceNotSetFormat1ArgAnalysisType,
                            solveTypeName);
                    }
                    else if (useSvcToSolve)
                    {
                        cs = string.Format(
                          Properties.Resources.NewNALayerGalleryItem_NewNetworkAnalysisType_Disabled_NotSupportedByDataSource,
                          solveTypeName,
                          DefaultNDDataSourceConnectionModel.Data.Url);
                    }
                }

                // Every canonical type gets an item whether enabled or not, so a completed fill
                // always yields seven items.
                Add(new NALayerOfSolveTypeFactoryGalleryItem(itemGrp.SolveType, ndDSCategory, itemGrp.Enabled, cs));
            }
        }

        #region Override Methods to Respond to Dropdown


        /// <summary>
        /// The base handler runs first; errors during loading are caught and shown inside
        /// InitializeAsync.
        /// </summary>
        protected override async void OnDropDownOpened()
        {
            base.OnDropDownOpened();

            await InitializeAsync();
        }

        protected override async void OnClick(GalleryItem galleryItem)
        {
            // The source item opens the change dialog instead of creating a layer.
            if (galleryItem is DefaultNDDataSourceValueGalleryItem)
            {
                OpenDialogNDDataSourceDefaultChange();
                return;
            }

            var glItem = galleryItem as NALayerOfSolveTypeFactoryGalleryItem;
            // Clicks on items that are not solve-type factories, or on disabled ones, do nothing.
            if (glItem == null) return;

            if (!glItem.Enabled) return;

            var ndDSCategory = DefaultNDDataSourceConnectionModel?.CategoryType ?? NDDataSourceType.None;
            // No tool runs unless the default source has a category other than None or File.
            if (ndDSCategory == NDDataSourceType.None ||
                ndDSCategory == NDDataSourceType.File)
            { return; }

            NASolveType solveType = glItem.SolveType;
            // The "na." prefix gives the toolbox-qualified name, e.g.
            // "na.MakeClosestFacilityAnalysisLayer".
            var toolPath = GetToolPath(solveType, "na.");
            var ndDataSourcePath = DefaultNDDataSourceConnectionModel?.NetworkDataSourcePath;

            // The help context is used only by the error toast shown after validation errors.
            string helpContextID = string.Empty;
            switch (solveType)
            {
                case NASolveType.Route:
                    helpContextID = "13010014";
                    break;
                case NASolveType.ServiceArea:
                    helpContextID = "13010017";
                    break;
                case NASolveType.ClosestFacility:
                    helpContextID = "13010018";
                    break;
                case NASolveType.OriginDestinationCostMatrix:
                    helpContextID = "13010019";
                    break;
                case NASolveType.LocationAllocation:
                    helpContextID = "13010021";
                    break;
                case NASolveType.VehicleRoutingProblem:
                    helpContextID = "13010024";
                    break;
                default:
                    helpContextID = string.Empty;
                    break;
            }

            // Checked before the geoprocessing page is shown, so a missing path leaves the UI
            // unchanged.
            if (string.IsNullOrWhiteSpace(toolPath) || string.IsNullOrWhiteSpace(ndDataSourcePath)) return;

            NavigateControlsHierarchyHelper.ShowHistoryPaneGeoprocessingPage();

            try
            {
                // The network data source path is the only parameter value passed to the tool.
                var paraValues = new string[]
                    {
                    ndDataSourcePath
                    };

                var tValidateData = new ToolValidationData();
                // The flags add the outputs to the map, record the run in history, refresh project
                // items and run on the geoprocessing thread; tValidateData collects validation
                // messages through its callback.
                var result = await Geoprocessing.ExecuteToolAsync(
                    toolPath,
                    paraValues,
                    null,
                    null,
                    tValidateData.GPToolValidateCallback,
                    GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.AddToHistory | GPExecuteToolFlags.RefreshProjectItems | GPExecuteToolFlags.GPThread);
                // A null message list counts as no errors; otherwise a toast reports the tool path
                // and help context.
                if (tValidateData.ErrorMessages?.Any() ?? false)
                {
                    ErrorToastMessage.Notify(tValidateData, toolPath, helpContextID);  
                }

            }
            catch (Exception ex)
            {
                // Exceptions are shown in a message box so they do not escape this async void
                // handler.
                ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message);
            }
        }

        protected override void OnClick(object vmItem)
        {
        }

        protected override void OnUpdate()
        {
        }

        #endregion Override Methods to Respond to Dropdown

        #region Initialization

        private async Task InitializeAsync()
        {
            // A call made while an earlier one is still running returns at once without reloading.
            if (_isIntializing) return;
            _isIntializing = true;

            try
            {
                // Because the gallery is cleared before any await, it stays empty if a later step
                // throws.
                Clear();
                SelectedIndex = -1;

                NetworkAnalysisTransportationModule.AnalysisContext.QueryContextKey(
                    false,
                    out Project project,
                    out Map actMap
                    );

                // A missing project or map becomes ID -1 in the connection model.
                int projectID = ((IInternalProject)project)?.ID ?? -1;
                int mapID = ((IInternalMap)actMap)?.ID ?? -1;

                // The reset default source is wrapped in the model that Fill, OnClick and the
                // change dialog all read.
                NDDataSourceConnectionData ndsc = await NDDataSourceConnectionsManager
                    .ResetDefaultNewAnalysisNetworkDataSourceAsync(
                        project,
                        actMap);

                DefaultNDDataSourceConnectionModel =
                    new NDDataSourceConnectionModel(projectID, mapID, ndsc);

                var defaultNDDSSolveTypes = await NetworkAnalysisTransportationModule
                    .GetSupportedSolveTypesAsync(
                        DefaultNDDataSourceConnectionModel,
                        Progressor.None);

                // Fill runs only after both awaits succeed, using the supported types of the new
                // default.
                this.Fill(defaultNDDSSolveTypes);
            }
            catch (Exception ex)
            {
                ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message);
            }
            finally
            {
                _isIntializing = false;
            }
        }

        #endregion

        /// <summary>
        /// Shared by Fill, OnClick and the change dialog; it is null until the first initialization
        /// assigns it.
        /// </summary>
        internal NDDataSourceConnectionModel DefaultNDDataSourceConnectionModel { get; set; }

        private async void OpenDialogNDDataSourceDefaultChange()
        {
            if (_isDialogOpen)
                return;
            _isDialogOpen = true;

            // Takes the project and map from Project.Current and the active map view, not from the
            // analysis context as InitializeAsync does.
            Project project = Project.Current;

            MapViewInternal mapView = NetworkAnalysisTransportationModule.MappingInternal.ActiveMapView;

            Map map = mapView?.Map;

            int projectID = ((IInternalProject)project)?.ID ?? -1;
            int mapID = ((IInternalMap)map)?.ID ?? -1;

            List<NDDataSourceConnectionModel> ndsCons = null;

            ProgressDialog progDlg = new ProgressDialog(
                            Resources.Dialog_NDDataSourceDefaultChange_Searching_NDSources_Progress,
                            false);

            try
            {
                progDlg.Show();

                NDDataSourceConnectionData[] ndsConDatas;

                var queryResult = await NDDataSourceConnectionsManager
                    .GetNDDataSourceConnectionDatasAndDefaultNewAnalysisNetworkDataSourceAsync(
                        project,
                        map,
                        true,
                        true);

                ndsConDatas = queryResult.NDSCDs;

                // Online (AGOL) and Portal sources get sort key 0 and all others 1; OrderBy is
                // stable, so [File A, Portal B, AGOL C] becomes [Portal B, AGOL C, File A].
                ndsCons = ndsConDatas
                            .Select(dscd => new NDDataSourceConnectionModel(projectID, mapID, dscd))
                            .OrderBy(dscm => dscm.CategoryType == NDDataSourceType.AGOL || dscm.CategoryType == NDDataSourceType.Portal ? 0 : 1)
                            .ToList();
            }
            catch (Exception)
            { }
            finally
            {
                progDlg.Hide();
            }

            // A failed search leaves ndsCons null, and the empty list lets the dialog still open.
            if (ndsCons == null)
                ndsCons = new List<NDDataSourceConnectionModel>();

            var selectedIndex = -1;

            // For a real, non-file default, the matching entry is found with IsEquivalent; if none
            // matches, the current default is inserted at the front so the dialog can show it.
            if (DefaultNDDataSourceConnectionModel.CategoryType != NDDataSourceType.None &&
                DefaultNDDataSourceConnectionModel.CategoryType != NDDataSourceType.File)
            {
                for (int i = 0; i < ndsCons.Count; i++)
                {
                    if (DefaultNDDataSourceConnectionModel.IsEquivalent(ndsCons[i]))
                    {
                        selectedIndex = i;
                        break;
                    }
                }

                if (selectedIndex < 0)
                {
                    selectedIndex = 0;
                    ndsCons.Insert(selectedIndex, DefaultNDDataSourceConnectionModel);
                }
            }

            var dialog = new DialogNDDataSourceDefaultChangeViewModel(
                projectID,
                mapID,
                ndsCons.ToArray(),
                DefaultNDDataSourceConnectionModel);

            // After the dialog closes the guard is cleared, so the dialog can be opened again even
            // if the user cancelled.
            DialogManager.ShowDialog(dialog);


            _isDialogOpen = false;
            // A cancelled or dismissed dialog leaves the default source unchanged.
            if (dialog.DialogResult == null || dialog.DialogResult == false)
            {
                progDlg.Hide();
                progDlg.Dispose();

                return;
            }

            NDDataSourceConnectionItemViewModel selectedItem = dialog.ActiveNDSourceConnectionItem;
            // A selection without a URL is ignored.
            if (string.IsNullOrEmpty(selectedItem?.Url))
            {
                progDlg.Hide();
                progDlg.Dispose();

                return;
            }

            var selectedNDSCData = selectedItem.Model.Data;

            {
                // Stores the chosen connection data as the default new-analysis source for this
                // project and map.
                NetworkAnalysisTransportationModule.NetworkConnectionDataContainer
                    .SetDefaultNewAnalysisNetworkDataSourceEx(
                        project, map, selectedNDSCData);
            }

            progDlg.Hide();
            progDlg.Dispose();
        }
    }
}
