/*
 * This is the view model behind a drop-down control. It narrows the layer most recently selected
 * in the active table of contents by a time range and, optionally, by the outline of a polygon
 * layer. Opening the drop-down rebuilds one TimeExtentObject from the time strings of that layer's
 * cached SpaceTimeCubeViewModel, and puts that view model's stored spatial extent text back into
 * the AOI picker. Choosing a polygon feature layer in the picker keeps it as the spatial filter.
 * The apply command then writes one named definition query and, if that succeeds, copies the
 * chosen indices and spatial option back to the cached view model.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.SpaceTimeCube.LocalResources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using LayerListViewModel = ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor.LayerListViewModel;
using ActiveViewLayerListBuilder = ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor.ActiveViewLayerListBuilder;

namespace ArcGIS.Desktop.SpaceTimeCube
{
    internal class ConfigureExtentViewModel : CustomControl, IDisposable
    {
        /// <summary>
        /// Extent has no entry in the mapping below, so bindings to that dictionary offer only None
        /// and AreaOfInterest.
        /// </summary>
        public enum SpatialExtentOption : int
        {
            None = 0,
            Extent = 1,
            AreaOfInterest = 2
        }
        /// <summary>
        /// Holds zero or one entry: OnDropDownOpened clears it and adds at most one, and
        /// ApplyMethodFunc reads only the first.
        /// </summary>
        public ObservableCollection<TimeExtentObject> extentObjects = new ObservableCollection<TimeExtentObject>();
        private Dictionary<SpatialExtentOption, string> _spatialExtentOptionMapping = new Dictionary<SpatialExtentOption, string>() 
        {
            { SpatialExtentOption.None, Resources.None } ,
            { SpatialExtentOption.AreaOfInterest, Resources.AreaOfInterest }
        };
        private SpatialExtentOption _selectedSpatialExtentOption;
        /// <summary>
        /// Set together with SpatialFilterLayer when a layer is picked, and emptied by the reset
        /// command.
        /// </summary>
        public string SelectedFilterURI = null;
        public ICommand OnApplyMethod { get; private set; }
        public ICommand OnRefreshSpatialFilter { get; private set; }
        /// <summary>
        /// When this is not null, apply adds a filter geometry and marks the cached view model as
        /// AreaOfInterest.
        /// </summary>
        private FeatureLayer SpatialFilterLayer = null;

        public ConfigureExtentViewModel()
        {
            // The lambdas make both commands always executable.
            this.OnApplyMethod = new RelayCommand(this.ApplyMethodFunc, () => true, false, false);
            this.OnRefreshSpatialFilter = new RelayCommand(this.ResetSpatialFilterFunc, () => true, false, false);
            // This single predicate limits the AOI picker's layer list to polygon feature layers.
            List<Predicate<Layer>> pArray = new List<Predicate<Layer>>
            {
                ActiveViewLayerListBuilder.IsPolygonFeatureLayer
            };
            // Selection changes in the picker are routed to OnAOIPolygonLayerListSelectionChanged,
            // and its text box starts empty.
            LayerListViewModel lVM = new LayerListViewModel(OnAOIPolygonLayerListSelectionChanged, pArray, null, Resources.AOI, Resources.AOIDesc,
                    "_aoiPicker", "", "", null, "")
            {
                TextInput = string.Empty
            };
            AOIPickerVM = lVM;
        }

        /// <summary>
        /// The finalizer routes to Dispose, so the picker view model is released even if Dispose is
        /// never called explicitly.
        /// </summary>
        ~ConfigureExtentViewModel()
        {
            Dispose();
        }

        public void Dispose()
        {
            this.AOIPickerVM.Dispose();
        }

        public ObservableCollection<TimeExtentObject> ExtentObjects
        {
            get { return extentObjects; }
        }
        protected override FrameworkElement OnCreateContent()
        {
            return base.OnCreateContent();
        }
        public Dictionary<SpatialExtentOption, string> SpatialExtentOptionMapping
        {
            get
            {
                return _spatialExtentOptionMapping;
            }
        }
        public SpatialExtentOption SelectedSpatialExtentOption
        {
            get
            {
                return _selectedSpatialExtentOption;
            }
            set
            {
                _selectedSpatialExtentOption = value;
                NotifyPropertyChanged("SelectedSpatialExtentOption");
            }
        }

        public LayerListViewModel AOIPickerVM { get; set; }

        /// <summary>
        /// The list is cleared before the layer check, so opening the drop-down with no selected
        /// layer leaves it empty. The cached view model is looked up by the layer's URI string, the
        /// same key ApplyMethodFunc uses.
        /// </summary>
        protected override async void OnDropDownOpened()
        {
            extentObjects.Clear();
            MapTOC? currActiveTOC = SpaceTimeCubeModule.MappingInternal.ActiveTOC;
            if (currActiveTOC != null && currActiveTOC.MostRecentlySelectedLayer != null)
            {
                (CIMMapTimeDisplay display, CIMTimeDataDefinition def) = await STCUtilities.GetTimeReferences(currActiveTOC.MostRecentlySelectedLayer);

                string uri = currActiveTOC.MostRecentlySelectedLayer.URI.ToString();
                SpaceTimeCubeViewModel vm = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(uri);
                (List<string> startDateStamps, List<string> endDateStamps, int startInd, int endInd, bool endEnabled) = vm.GetTimeStrings(display, def);
                // The string lists are copied, so the extent object does not share list instances
                // with what GetTimeStrings returned.
                this.extentObjects.Add(new TimeExtentObject(new List<string>(startDateStamps), new List<string>(endDateStamps), startInd, endInd, endEnabled));

                // The ExtentObjects getter always returns the same instance, so this notification
                // makes bindings re-read its contents.
                NotifyPropertyChanged("ExtentObjects");

                // The picker shows the spatial extent text stored at the last successful apply,
                // while its selected URI is reset.
                this.AOIPickerVM.TextInput = vm.SpatialExtentURI;
                this.AOIPickerVM.SelectedURI = "";
            }
            base.OnDropDownOpened();
        }
        protected override void OnDropDownClosed()
        {
            base.OnDropDownClosed();
        }
        private void OnAOIPolygonLayerListSelectionChanged(object lyr, string lyrUri)
        {
            if (lyr == null || (lyr is string && (((string)lyr == null) || string.IsNullOrWhiteSpace((string)lyr) || ((string)lyr == Resources.AOIDefined))))
            {
                return;
            }
            if (!(lyr is FeatureLayer))
                return;
            SpatialFilterLayer = (FeatureLayer)lyr;
            SelectedFilterURI = lyrUri;
        }
        public async void ApplyMethodFunc(object obj)
        {
            MapTOC? currActiveTOC = SpaceTimeCubeModule.MappingInternal.ActiveTOC;
            if (currActiveTOC != null && currActiveTOC.MostRecentlySelectedLayer != null && currActiveTOC.MostRecentlySelectedLayer is FeatureLayer)
            {
                FeatureLayer fc = currActiveTOC.MostRecentlySelectedLayer as FeatureLayer;

                string uri = currActiveTOC.MostRecentlySelectedLayer.URI.ToString();
                SpaceTimeCubeViewModel vm = SpaceTimeCubeModule.GetModule().FindCachedSpaceTimeCubeVM(uri);
                string dfQuery = "";

                // The where clause comes from the only extent object. It stays empty if the
                // drop-down never filled the list.
                if (this.extentObjects.Any())
                {
                    dfQuery = this.extentObjects.First().getDefinitionQuery();
                }
                bool success = false;

                try
                {
                    // All layer and definition-query calls run inside QueuedTask.Run, the ArcGIS
                    // Pro worker for map operations.
                    await QueuedTask.Run(() =>
                    {
                        DefinitionQuery dq = new DefinitionQuery();
                        dq.Name = Resources.ConfigureExtent_DefQuery;
                        if (SpatialFilterLayer != null)
                        {
                            MapViewInternal? mv = SpaceTimeCubeModule.MappingInternal.ActiveMapView;
                            // Returning here leaves success false, so no query is removed or
                            // inserted and the cached view model is left unchanged.
                            if (mv == null)
                            {
                                return;
                            }
                            // If the filter layer has a selection, only the selected features
                            // shape the outline. For example, with 3 of 50 features selected, only
                            // those 3 count. With no selection, the visible features are used.
                            if (SpatialFilterLayer.SelectionCount != 0)
                            {
                                dq.SetFilterGeometry(SpatialFilterLayer.GetFeatureOutline(SpaceTimeCubeModule.MappingInternal.GetPublicMapView(mv), FeatureOutlineType.Selection));
                            }
                            else
                            {
                                dq.SetFilterGeometry(SpatialFilterLayer.GetFeatureOutline(SpaceTimeCubeModule.MappingInternal.GetPublicMapView(mv), FeatureOutlineType.Visible));
                            }
                        }
                        if (!string.IsNullOrEmpty(dfQuery))
                        {
                            dq.WhereClause = dfQuery;
                        }
                        // Any earlier query with this name is removed first, so reapplying
                        // replaces it instead of adding a second one. With no filter layer and an
                        // empty where clause, the old query is removed and nothing is inserted.
                        if (fc.DefinitionQueries.Any(x => x.Name == dq.Name))
                        {
                            fc.RemoveDefinitionQueries(new[] { dq.Name });
                        }
                        if (SpatialFilterLayer != null || !string.IsNullOrEmpty(dfQuery))
                        {
                            fc.InsertDefinitionQuery(dq, true);
                        }
                        success = true;
                    });
                }
                catch (Exception) { }
                // Exceptions from the queued work are swallowed, which leaves success false and
                // the view model's previous settings in place.
                if (success)
                {
                    vm.SelectedStartIndex = this.extentObjects.First().StartInd;
                    vm.SelectedEndIndex = this.extentObjects.First().EndInd;
                    vm.EndEnabled = this.extentObjects.First().EndEnabled;
                    // These are first reset to no spatial extent and are overwritten only when a
                    // filter layer was applied.
                    vm.SpatialExtentURI = string.Empty;
                    vm.CurrentSpatialExtentOption = SpatialExtentOption.None;
                    if (SpatialFilterLayer != null)
                    {
                        // This text is what OnDropDownOpened puts back into the picker the next
                        // time the drop-down opens.
                        vm.SpatialExtentURI = AOIPickerVM.TextInput;
                        vm.CurrentSpatialExtentOption = SpatialExtentOption.AreaOfInterest;
                    }
                }
            }
        }
        /// <summary>
        /// After a reset, the next apply inserts only the time where clause, if there is one, and
        /// records SpatialExtentOption.None.
        /// </summary>
        public void ResetSpatialFilterFunc(object obj)
        {
            this.AOIPickerVM.TextInput = string.Empty;
            this.AOIPickerVM.SelectedURI = string.Empty;
            this.SelectedFilterURI = string.Empty;
            this.SpatialFilterLayer = null;
        }
    }
}
