/*
 * Edits the distance settings of the active territory level through two observable collections of
 * editors: three distance constraints, and six network parameters (distance type, measure units,
 * network dataset, time of day, time zone and search tolerance). InitializeImplAsync reads the
 * level's basic options and distance solver settings from the solution and fills the editors.
 * PostLoaded then clears their dirty flags so loaded values are not counted as edits. ApplyChanges
 * writes the editor values back and commits them with SetLevelBasicOptions and
 * SetLevelDistanceSolverSettings. Typed internal properties convert the editors' text to nullable
 * doubles or DateTime, where null means not set and is stored as NaN.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.Templates;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.TerritoryDesign.LocalResources;
using seldaRex;
using ServiceContracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using esriSystemUnits = braroZo.esriUnits;
using esriTDUnits = seldaRex.ETDMeasureUnits;

namespace ArcGIS.Desktop.TerritoryDesign.ActiveLevelSettingsDialog.ViewModels
{
    public class ActiveLevelSettingsDistanceParametersPageViewModel : ActiveLevelSettingsPageBase
    {
        #region fields

        /// <summary>
        /// A change of this value marks the page dirty through the page's own PropertyChanged
        /// handler.
        /// </summary>
        private bool _buildNetworkIndex;
        private RelayCommand _selectedNetworkPropertyCommand;
        private RelayCommand _selectedDistancePropertyCommand;
        private RelayCommand _clearCommand;

        /// <summary>
        /// The three distance constraint editors; their text is parsed by the nullable double
        /// properties and cleared by ClearCommand.
        /// </summary>
        DistancePropertyDoubleViewModel _maxTerritoryDistanceProp = new DistancePropertyDoubleViewModel(ActiveLevelSettingsDialogViewRes.DistanceParametersMaxTerritoryDistanceCaption);
        DistancePropertyDoubleViewModel _territoryBufferDistanceProp = new DistancePropertyDoubleViewModel(ActiveLevelSettingsDialogViewRes.DistanceParametersTerritoryBufferDistanceCaption);
        DistancePropertyDoubleViewModel _minDistanceBetweenCentersProp = new DistancePropertyDoubleViewModel(ActiveLevelSettingsDialogViewRes.DistanceParametersMinDistanceBetweenCentersCaption);
        /// <summary>
        /// Paired with _distancePropertiesCollectionLock when the constructor enables collection
        /// synchronization for DistanceProperties.
        /// </summary>
        private CollectionBindingHelper _distancePropertiesBindingHelper = new CollectionBindingHelper();
        private object _distancePropertiesCollectionLock = new object();
        private ObservableCollection<NamedPropertryViewModel> _distanceProperties = new ObservableCollection<NamedPropertryViewModel>();
        DistancePropertyTimeOfDayViewModel _timeOfDayProp = new DistancePropertyTimeOfDayViewModel();
        DistancePropertyTimeZoneViewModel _timeZoneProp = new DistancePropertyTimeZoneViewModel();
        LinearUnitViewModel _searchToleranceProp = new LinearUnitViewModel(ActiveLevelSettingsDialogViewRes.DistanceParametersSearchToleranceCaption);




        private CollectionBindingHelper _networkParametersBindingHelper = new CollectionBindingHelper();
        private object _networkParametersCollectionLock = new object();
        private ObservableCollection<NamedPropertryViewModel> _networkParameters = new ObservableCollection<NamedPropertryViewModel>();

        /// <summary>
        /// Static caches shared by every page instance and built on first access of TimeZoneItems
        /// and EsriUnitItems.
        /// </summary>
        private static TimeZoneItem[] _timeZoneItems;
        private static EsriUnitItem[] _esriUnitItems;

        #endregion fields

        #region constructor
        internal ActiveLevelSettingsDistanceParametersPageViewModel(ActiveLevelSettingsDialogViewModel dialogVM)
             : base(dialogVM)
        {
            //Page is not initialized, initialization done asynchronously
            IsInitialized = false;

            MeasureUnitsProp = new DistancePropertyMeasureUnitsViewModel();
            // These two editors receive this page, unlike the other network parameter editors.
            DistanceTypeProp = new DistancePropertyDistanceTypeViewModel(this);
            NetworkDatasetProp = new DistancePropertyNetworkDatasetViewModel(this);

            // Synchronization is enabled before any item is added, and the items keep the order in
            // which they are added.
            _distancePropertiesBindingHelper.EnableCollectionSynchronization(DistanceProperties, _distancePropertiesCollectionLock);
            RegisterCollection(DistanceProperties);
            DistanceProperties.Add(_maxTerritoryDistanceProp);
            DistanceProperties.Add(_territoryBufferDistanceProp);
            DistanceProperties.Add(_minDistanceBetweenCentersProp);

            _networkParametersBindingHelper.EnableCollectionSynchronization(NetworkParameters, _networkParametersCollectionLock);
            RegisterCollection(NetworkParameters);
            NetworkParameters.Add(DistanceTypeProp);
            NetworkParameters.Add(MeasureUnitsProp);
            NetworkParameters.Add(NetworkDatasetProp);
            NetworkParameters.Add(_timeOfDayProp);
            NetworkParameters.Add(_timeZoneProp);
            NetworkParameters.Add(_searchToleranceProp);



            // Handles the page's own notifications so that a BuildNetworkIndex change sets
            // IsDirty.
            PropertyChanged += ActiveLevelSettingsDistanceParametersPageViewModel_PropertyChanged;
        }

        internal static IDataSourceService DataSourceService
        {
            get
            {
                // Looked up through ServiceManager on every access rather than cached.
                return Internal.Framework.Utilities.ServiceManager.Find<IDataSourceService>();
            }
        }
        #endregion constructor
        #region Public properties
        public override string Title { get; } = ActiveLevelSettingsDialogViewRes.DistanceParametersPageTitle;

        public override bool IsDirty
        {
            get
            {
                // Dirty when the base flag is set or any editor in either collection is dirty.
                return (base.IsDirty || NetworkParameters.Any(x => x.IsDirty) || DistanceProperties.Any(x => x.IsDirty));
            }
        }
        internal double? MaxTerritoryDistance
        {
            get
            {
                double maxTerritoryDistance;
                // Empty or non-numeric text yields null, so "12.5" gives 12.5 and "" gives null;
                // parsing follows the current culture.
                if (double.TryParse(_maxTerritoryDistanceProp.Value, out maxTerritoryDistance))
                {
                    return maxTerritoryDistance;
                }
                return null;
            }
            set
            {
                // A null value is passed on to the editor's SetValue.
                _maxTerritoryDistanceProp.SetValue(value);
            }
        }

        internal double? TerritoryBufferDistance
        {
            get
            {
                double territoryBufferDistance;
                if (double.TryParse(_territoryBufferDistanceProp.Value, out territoryBufferDistance))
                {
                    return territoryBufferDistance;
                }
                return null;
            }
            set
            {
                _territoryBufferDistanceProp.SetValue(value);
            }
        }

        internal double? MinDistanceBetweenCenters
        {
            get
            {
                double minDistanceBetweenCenters;
                if (double.TryParse(_minDistanceBetweenCentersProp.Value, out minDistanceBetweenCenters))
                {
                    return minDistanceBetweenCenters;
                }
                return null;
            }
            set
            {
                _minDistanceBetweenCentersProp.SetValue(value);
            }
        }

        public ObservableCollection<NamedPropertryViewModel> DistanceProperties
        {
            get
            {
                return _distanceProperties;
            }
            set
            {
                SetProperty(ref _distanceProperties, value, () => DistanceProperties);
            }
        }
        internal DistancePropertyDistanceTypeViewModel DistanceTypeProp { get; private set; }
        internal DistancePropertyMeasureUnitsViewModel MeasureUnitsProp { get; private set; }
        internal DistancePropertyNetworkDatasetViewModel NetworkDatasetProp { get; private set; }
        internal DateTime? TimeOfDay
        {
            get
            {
                // Empty text gives null, but non-empty text that fails to parse returns the
                // default DateTime.
                if (!string.IsNullOrEmpty(_timeOfDayProp.TimeOfDay))
                {
                    DateTime dt;
                    DateTime.TryParse(_timeOfDayProp.TimeOfDay, out dt);
                    return dt;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                _timeOfDayProp.SetDateTime(value);
            }
        }

        internal bool TimeZone
        {
            get
            {
                // Exposes only the UTC flag of the selected time zone item.
                return _timeZoneProp.TimeZone.IsUTC;
            }
            set
            {
                _timeZoneProp.SetIsUTC(value);
            }
        }

        internal double SearchTolerance
        {
            get
            {
                double searchTolerance;
                // Text that fails to parse yields 0, because TryParse sets the out value to 0 on
                // failure.
                double.TryParse(_searchToleranceProp.Value, out searchTolerance);
                return searchTolerance;
            }
            set
            {
                _searchToleranceProp.SetValue(value);
            }
        }

        internal esriSystemUnits SearchToleranceUnits
        {
            get
            {
                return _searchToleranceProp.Unit.Unit;
            }
            set
            {
                _searchToleranceProp.SetUnits(value);
            }
        }


        public ObservableCollection<NamedPropertryViewModel> NetworkParameters
        {
            get
            {
                return _networkParameters;
            }
            set
            {
                SetProperty(ref _networkParameters, value, () => NetworkParameters);
            }
        }

        public bool BuildNetworkIndex
        {
            get
            {
                return _buildNetworkIndex;
            }
            set
            {
                SetProperty(ref _buildNetworkIndex, value, () => BuildNetworkIndex);
            }
        }

        public ICommand SelectedNetworkPropertyCommand
        {
            get
            {
                return _selectedNetworkPropertyCommand ?? (_selectedNetworkPropertyCommand = new RelayCommand(
                    (selectionObj) =>
                    {
                        // A missing or empty selection leaves every IsSelected flag as it was.
                        var selectedItems = selectionObj as IList<object>;
                        if (selectedItems == null || selectedItems.Count == 0) return;
                        // Selection is matched by Name, so editors with equal names are selected
                        // together.
                        var selectedProperties = new HashSet<string>(selectedItems.Select(x => (x as NamedPropertryViewModel).Name));
                        UpdateSelectedProperties(NetworkParameters, selectedProperties);
                    }, () => true));
            }
        }

        public ICommand SelectedDistancePropertyCommand
        {
            get
            {
                return _selectedDistancePropertyCommand ?? (_selectedDistancePropertyCommand = new RelayCommand(
                    (selectionObj) =>
                    {
                        var selectedItems = selectionObj as IList<object>;
                        if (selectedItems == null || selectedItems.Count == 0) return;
                        var selectedProperties = new HashSet<string>(selectedItems.Select(x => (x as NamedPropertryViewModel).Name));
                        UpdateSelectedProperties(DistanceProperties, selectedProperties);
                    }, () => true));
            }
        }

        public ICommand ClearCommand
        {
            get
            {
                // Clears only the three distance constraint editors and leaves the network
                // parameters unchanged.
                return _clearCommand ?? (_clearCommand = new RelayCommand(() =>
                {
                    _maxTerritoryDistanceProp.Value = null;
                    _territoryBufferDistanceProp.Value = null;
                    _minDistanceBetweenCentersProp.Value = null;
                }, () => true));
            }
        }

        public static TimeZoneItem[] TimeZoneItems
        {
            get
            {
                // Two items, one for each boolean value passed to TimeZoneItem.
                return _timeZoneItems ?? (_timeZoneItems = new TimeZoneItem[]
                                         {
                                             new TimeZoneItem(true),
                                             new TimeZoneItem(false)
                                         });
            }
        }

        public static EsriUnitItem[] EsriUnitItems
        {
            get
            {
                // Eleven linear units in alphabetical order for the search tolerance unit choice.
                return _esriUnitItems ?? (_esriUnitItems = new EsriUnitItem[]
                                         {
                                             new EsriUnitItem(esriSystemUnits.esriCentimeters),
                                             new EsriUnitItem(esriSystemUnits.esriDecimalDegrees),
                                             new EsriUnitItem(esriSystemUnits.esriDecimeters),
                                             new EsriUnitItem(esriSystemUnits.esriFeet),
                                             new EsriUnitItem(esriSystemUnits.esriInches),
                                             new EsriUnitItem(esriSystemUnits.esriKilometers),
                                             new EsriUnitItem(esriSystemUnits.esriMeters),
                                             new EsriUnitItem(esriSystemUnits.esriMiles),
                                             new EsriUnitItem(esriSystemUnits.esriMillimeters),
                                             new EsriUnitItem(esriSystemUnits.esriNauticalMiles),
                                             new EsriUnitItem(esriSystemUnits.esriYards)
                                         });
            }
        }



        #endregion Public properties

        #region Private  members
        private void ActiveLevelSettingsDistanceParametersPageViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only notifications raised with PropertyChangedExtendedEventArgs<bool> are handled;
            // plain PropertyChanged events return here.
            PropertyChangedExtendedEventArgs<bool> extendedEventArgs = e as PropertyChangedExtendedEventArgs<bool>;
            if (extendedEventArgs == null) return;
            switch (e.PropertyName)
            {
                case "BuildNetworkIndex":
                    // Marks the page dirty only when the old and new values differ.
                    if (extendedEventArgs.NewValue != extendedEventArgs.OldValue)
                    {
                        IsDirty = true;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Initialization asynchronous task
        /// </summary>
        protected override System.Threading.Tasks.Task InitializeImplAsync()
        {

            var solution = _dialogVM.ActiveSolution;
            //Set solution contraint properties
            var basicOptions = solution.GetLevelBasicOptions(_dialogVM.ActiveLevelID);
            var distanceConstraints = basicOptions.DistanceConstraints;
            // One settings object is used under three interfaces: distance solver, network solver
            // and network analyst solver settings.
            var distSettings = _dialogVM.ActiveSolution.GetLevelDistanceSolverSettings(_dialogVM.ActiveLevelID) as ITDDistanceSolverSettings;
            var networkSolverSettings = distSettings as ITDNetworkSolverSettings;

            // An empty stored path falls back to the default from the data source service, which
            // can also be empty.
            if (string.IsNullOrEmpty(networkSolverSettings.NetworkDatasetPath))
            {

                NetworkDatasetProp.NetworkDatasetPath = GetDefaultNetworkDatasetPath();
            }
            else
            {
                NetworkDatasetProp.NetworkDatasetPath = networkSolverSettings.NetworkDatasetPath;
            }

            double bufferDistance;
            double maxTerritoryDistance;
            double minDistance;
            esriTDUnits measureUnits;
            // NaN means the constraint is unset, and the editor keeps its current value in that
            // case.
            distanceConstraints.GetBufferDistance(out bufferDistance, out measureUnits);
            if (!double.IsNaN(bufferDistance))
            {
                TerritoryBufferDistance = bufferDistance;
            }
            // Each getter overwrites measureUnits, so the unit used later comes from
            // GetCenterMinDistance.
            distanceConstraints.GetMaxRadius(out maxTerritoryDistance, out measureUnits);
            if (!double.IsNaN(maxTerritoryDistance))
            {
                MaxTerritoryDistance = maxTerritoryDistance;
            }
            distanceConstraints.GetCenterMinDistance(out minDistance, out measureUnits);
            if (!double.IsNaN(minDistance))
            {
                MinDistanceBetweenCenters = minDistance;
            }

            // The distance type and unit are set only after the DistanceTypesUpdate task finishes,
            // which can happen after this method returns.
            DistanceTypeProp.DistanceTypesUpdate.ContinueWith(t =>
            {
                // Both network index and network analyst solvers map the stored travel mode, and
                // any other solver type gets a DistanceTypeItem with null.
                if (distSettings.SolverType == ETDDistanceSolvers.esriTDNetworkIndex ||
                distSettings.SolverType == ETDDistanceSolvers.esriTDNetworkAnalyst)
                {
                    DistanceTypeProp.DistanceType = new DistanceTypeItem(NetworkDatasetUtils.ArcObjectsTravelModeToCIMTravelMode(networkSolverSettings.TravelMode));
                }
                else
                {
                    DistanceTypeProp.DistanceType = new DistanceTypeItem(null);
                }
                // The default enum value is replaced by miles; any other stored unit is kept.
                MeasureUnitsProp.Unit = new TDUnitItem(measureUnits == default(esriTDUnits) ? esriTDUnits.esriTDMeasureUnits_Miles : measureUnits);
            });
            var networkAnalystDistSettings = networkSolverSettings as ITDNASolverSettings;
            // When time of day is not used, the time of day is cleared and the time zone flag is
            // false.
            if (networkAnalystDistSettings.TimeOfDayUsage == esriTDTimeOfDayUsage.esriTDTimeOfDayNotUsed)
            {
                TimeOfDay = null;
                TimeZone = false;
            }
            else
            {
                DateTime dt;
                bool useUTC;
                networkAnalystDistSettings.GetTimeOfDay(out dt, out useUTC);
                TimeOfDay = dt;
                TimeZone = useUTC;
            }

            BuildNetworkIndex = networkAnalystDistSettings.UseNetworkIndex;
            double maxLocatorTolerance;
            esriSystemUnits locatorUnits;
            networkSolverSettings.GetLocatorMaxTolerance(out maxLocatorTolerance, out locatorUnits);
            // A NaN tolerance keeps the editor's value, but the units are still assigned below.
            if (!double.IsNaN(maxLocatorTolerance))
            {
                SearchTolerance = maxLocatorTolerance;
            }
            SearchToleranceUnits = locatorUnits;


            // All work above runs synchronously, so a completed task is returned.
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Called after initialization is complete
        /// </summary>
        protected override void PostLoaded()
        {
            //Reset dirty flag
            foreach (var item in NetworkParameters)
            {
                // Clearing the flags here stops the values set by InitializeImplAsync from
                // counting as user edits.
                item.IsDirty = false;
            }
            foreach (var item in DistanceProperties)
            {
                item.IsDirty = false;
            }
            base.PostLoaded();
        }

        internal override void ApplyChanges()
        {
            var solution = _dialogVM.ActiveSolution;

            var activeLevelID = _dialogVM.ActiveLevelID;

            //Get the basic distance setting for the active level
            var basicOptions = solution.GetLevelBasicOptions(_dialogVM.ActiveLevelID);
            //Set the distance constraints
            var distanceConstraints = basicOptions.DistanceConstraints;
            // One measure unit from the units editor is applied to all three constraints.
            esriTDUnits measunits = MeasureUnitsProp.Unit.Unit;

            // A null constraint is stored as NaN, which InitializeImplAsync reads back as unset.
            distanceConstraints.SetBufferDistance(TerritoryBufferDistance ?? double.NaN, measunits);
            distanceConstraints.SetMaxRadius(MaxTerritoryDistance ?? double.NaN, measunits);
            distanceConstraints.SetCenterMinDistance(MinDistanceBetweenCenters ?? double.NaN, measunits);
            //commit basic options
            solution.SetLevelBasicOptions(activeLevelID, basicOptions);


            // The level's solver settings are fetched again, changed in place and committed later
            // with SetLevelDistanceSolverSettings.
            var distSettings = solution.GetLevelDistanceSolverSettings(activeLevelID) as ITDDistanceSolverSettings;

            var nasolverSettings = distSettings as ITDNASolverSettings;
            nasolverSettings.NetworkDatasetPath = NetworkDatasetProp.NetworkDatasetPath;
            // A missing distance type or empty travel mode JSON selects straight-line distance;
            // otherwise the network analyst solver is used with the converted travel mode.
            if (string.IsNullOrEmpty(DistanceTypeProp.DistanceType?.TravelModeJson))
            {
                distSettings.SolverType = ETDDistanceSolvers.esriTDStrightLine;
            }
            else
            {
                distSettings.SolverType = ETDDistanceSolvers.esriTDNetworkAnalyst;
                var travelMode = NetworkDatasetUtils.JsonToArcObjectsTravelMode(DistanceTypeProp.DistanceType.TravelModeJson);
                nasolverSettings.TravelMode = travelMode;
            }
            nasolverSettings.UseNetworkIndex = BuildNetworkIndex;
            // With a time of day, usage is set to start time and the time and UTC flag are stored
            // together.
            if (TimeOfDay == null)
            {
                nasolverSettings.TimeOfDayUsage = esriTDTimeOfDayUsage.esriTDTimeOfDayNotUsed;
            }
            else
            {
                nasolverSettings.TimeOfDayUsage = esriTDTimeOfDayUsage.esriTDTimeOfDayUseAsStartTime;
                nasolverSettings.SetTimeOfDay(TimeOfDay ?? new DateTime(), TimeZone);
            }
            (distSettings as ITDNetworkSolverSettings).SetLocatorMaxTolerance(SearchTolerance, SearchToleranceUnits);

            solution.SetLevelDistanceSolverSettings(activeLevelID, distSettings);



        }

        private void UpdateSelectedProperties(ObservableCollection<NamedPropertryViewModel> props, HashSet<string> selectedProperties)
        {
            foreach (var prop in props)
            {
                // Every editor in the collection is updated, so names not in the set are
                // deselected.
                prop.IsSelected = selectedProperties.Contains(prop.Name);
            }
        }

        string GetDefaultNetworkDatasetPath()
        {
            // Stays empty when the service throws or the network data source is online.
            string result = String.Empty;
            try
            {
                NetworkDataSourceInfo networkInfo = DataSourceService.GetNetworkDataSource();
                if (!networkInfo.IsOnline)
                {
                    result = networkInfo.NetworkDataSourcePath;
                }
            }
            catch { }
            return result;
        }

        #endregion Private  members
    }
}
