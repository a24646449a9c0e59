/*
 * Builds and runs the settings panel for a trajectory profile chart as five tabs (data, axes,
 * guides, format and general), each a child view model tied to one map member and one chart.
 * InitializeAsync creates whichever tabs are missing, wires their events back into this class and
 * then initializes them in turn, but only while the map member is connected. Changes reported by
 * the data tab are pushed into the axes and guides tabs, a guide change toggles guide labels on
 * the format tab, and the general tab asks this class for default titles. Closing the chart pane,
 * or the map that owns the selected member, disposes the tabs and then the base.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Mapping;
using System.Windows.Input;
using System.Diagnostics;

namespace ArcGIS.Desktop.Charts
{
    internal class TrajectoryProfileViewModel : ChartViewModelBase
    {
        /// <summary>
        /// Backing fields for the five tab view models; each stays null until InitializeAsync
        /// creates it, which is why Dispose reaches them with null-conditional calls.
        /// </summary>
        ChartViewModelBase _trajectoryProfileDataVM = null;
        ChartViewModelBase _trajectoryProfileAxesVM = null;
        ChartViewModelBase _trajectoryProfileGuidesVM = null;
        ChartViewModelBase _trajectoryProfileFormatVM = null;
        ChartViewModelBase _trajectoryProfileGeneralVM = null;

        public ICommand OnHelpTrajectoryProfile
        {
            get { return _onHelpCmd; }
        }

        #region Constructors

        /// <summary>
        /// Both events are subscribed before the null check, so a view model built with a missing
        /// layer or chart still listens for closes; it then has no selection, and InitializeAsync
        /// will throw and log instead of building tabs.
        /// </summary>
        public TrajectoryProfileViewModel(MapMember activelayer, Chart activechart) :
            base(false)
        {
            ChartPaneClosedEvent.Subscribe(OnChartPaneClosed);
            ArcGISMapClosingEvents.Subscribe(OnMapClosing);
            if (activelayer == null || activechart == null)
                return;

            SelectedMapMember = activelayer as MapMember;
            SelectedChart = activechart as Chart;
        }

        ~TrajectoryProfileViewModel()
        {
            ChartPaneClosedEvent.Unsubscribe(OnChartPaneClosed);
            ArcGISMapClosingEvents.Unsubscribe(OnMapClosing);

            // The tabs are told they are being finalized, so they skip their managed teardown.
            Dispose(false);
        }
        #endregion

        #region Events

        private void OnChartPaneClosed(ChartPaneClosedEventArgs obj)
        {
            this.Dispose(true);
        }

        private void OnMapClosing(ArcGISMapClosingEventArgs obj)
        {
            // Only the map that holds the selected member matters; with no selection there is
            // nothing to match, so the close is ignored.
            if (SelectedMapMember == null || obj.MapView.MapURI != SelectedMapMember.Map.URI)
                return;
            // If the close has already been cancelled, the map stays open and the tabs must stay
            // alive.
            if (obj.Cancel)
                return;

            Dispose(true);
        }
        #endregion

        #region Initialization

        public override async Task InitializeAsync()
        {
            try
            {
                // Set only after every tab has finished initializing, so an earlier run that
                // stopped early or threw is retried in full here.
                if (ViewModelInitialized)
                {
                    return;
                }

                // These throws land in the catch below, so the caller sees no exception, only
                // trace output.
                if (SelectedMapMember == null)
                {
                    throw new Exception("TrajectoryProfileViewModel Initialize failed : SelectedLayer is null");
                }
                if (SelectedChart == null)
                {
                    throw new Exception("TrajectoryProfileViewModel Initialize failed : SelectedChart is null");
                }

                // Data
                if (TrajectoryProfileDataVM == null)
                {
                    TrajectoryProfileDataVM = new TrajectoryProfileDataViewModel(SelectedMapMember, SelectedChart);
                    // Clearing here keeps the child list in step with the fields: the data tab is
                    // always the first entry, and the others follow in creation order.
                    _children.Clear();
                    _children.Add(TrajectoryProfileDataVM);
                }

                // Axis
                if (TrajectoryProfileAxesVM == null)
                {
                    TrajectoryProfileAxesVM = new ChartGenericAxesViewModel(SelectedMapMember, SelectedChart, true, true, false);
                    _children.Add(TrajectoryProfileAxesVM);
                }

                // Guides
                if (TrajectoryProfileGuidesVM == null)
                {
                    TrajectoryProfileGuidesVM = new ChartGenericGuidesViewModel(SelectedMapMember, SelectedChart, GuideDirectionType.enumGuideDirectionType_BasicAll);
                    (TrajectoryProfileGuidesVM as ChartGenericGuidesViewModel).FieldSettingsVM = new FieldSettingsViewModel();
                    _children.Add(TrajectoryProfileGuidesVM);
                }

                // formats
                if (TrajectoryProfileFormatVM == null)
                {
                    TrajectoryProfileFormatVM = new ChartGenericFormatViewModel(SelectedMapMember, SelectedChart);
                    _children.Add(TrajectoryProfileFormatVM);
                }

                // general
                if (TrajectoryProfileGeneralVM == null)
                {
                    TrajectoryProfileGeneralVM = new ChartGenericGeneralViewModel(SelectedMapMember, SelectedChart, true, true, false, false);
                    _children.Add(TrajectoryProfileGeneralVM);
                }

                //subscribe to events
                TrajectoryProfileDataViewModel dataVM = TrajectoryProfileDataVM as TrajectoryProfileDataViewModel;
                // Removing before adding keeps exactly one handler attached when InitializeAsync
                // runs again after a disconnected or failed attempt.
                dataVM.OnTabPropertyChange -= DataViewModel_OnTabPropertyChangeAsync;
                dataVM.OnTabPropertyChange += DataViewModel_OnTabPropertyChangeAsync;

                ChartGenericGuidesViewModel guidesVM = TrajectoryProfileGuidesVM as ChartGenericGuidesViewModel;
                guidesVM.OnTabPropertyChange -= GuideViewModel_OnTabPropertyChangeAsync;
                guidesVM.OnTabPropertyChange += GuideViewModel_OnTabPropertyChangeAsync;

                ChartGenericGeneralViewModel generalVM = TrajectoryProfileGeneralVM as ChartGenericGeneralViewModel;
                generalVM.OnQueryProperty -= GeneralViewModel_OnQueryProperty;
                generalVM.OnQueryProperty += GeneralViewModel_OnQueryProperty;

                // With a disconnected member the tabs are built and wired but not initialized, and
                // ViewModelInitialized stays false, so a later call repeats the handler wiring and
                // then initializes them.
                if (SelectedMapMember.ConnectionStatus != ConnectionStatus.Connected)
                {
                    return;
                }

                // Tabs are awaited one after another in this fixed order; if one throws, the ones
                // after it are not initialized and the flag is not set.
                await TrajectoryProfileDataVM.InitializeAsync();
                await TrajectoryProfileAxesVM.InitializeAsync();
                await TrajectoryProfileGuidesVM.InitializeAsync();
                await TrajectoryProfileFormatVM.InitializeAsync();
                await TrajectoryProfileGeneralVM.InitializeAsync();

                ViewModelInitialized = true;
            }
            catch (Exception e)
            {
                Trace.WriteLine("--- TrajectoryProfileViewModel InitializeAsync: begin ---");
                Trace.WriteLine(e.Message);
                Trace.WriteLine("--- TrajectoryProfileViewModel InitializeAsync : end ---");
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
        public override void Dispose(bool garbageCollector)
        {
            // Runs also when initialization did not finish, so tabs already made are released.
            // A repeat call, such as a pane close followed by a map close, reaches only the tabs,
            // whose own Dispose then does nothing.
            if (Disposed)
                return;

            // Cleared so that a later InitializeAsync does not treat the torn-down tabs as ready
            // and return early.
            ViewModelInitialized = false;

            _trajectoryProfileDataVM?.Dispose(garbageCollector);
            _trajectoryProfileAxesVM?.Dispose(garbageCollector);
            _trajectoryProfileGuidesVM?.Dispose(garbageCollector);
            _trajectoryProfileFormatVM?.Dispose(garbageCollector);
            _trajectoryProfileGeneralVM?.Dispose(garbageCollector);
            // The base is disposed last, after every tab has been given the same flag.
            base.Dispose(garbageCollector);
        }
        #endregion

        #region Property

        /// <summary>
        /// The help command can always execute and opens the trajectory profile help topic through
        /// the framework.
        /// </summary>
        private RelayCommand _onHelpCmd = new RelayCommand(() =>
        {
            FrameworkApplication.ShowHelpTopic(Charts.LocalResources.Local.TrajectoryProfileHelpID);
        }, () => { return true; });

        private TrajectoryProfileDockPanePage _selectedPage;
        public TrajectoryProfileDockPanePage SelectedPage
        {
            get
            {
                return _selectedPage;
            }
            set
            {
                // Reassigning the page already selected returns before SetProperty, so no change
                // notification is raised.
                if (_selectedPage == value)
                {
                    return;
                }
                this.SetProperty(ref this._selectedPage, value, () => SelectedPage);
            }
        }


        public ChartViewModelBase TrajectoryProfileDataVM
        {
            get
            {
                return _trajectoryProfileDataVM;
            }
            set
            {
                this.SetProperty(ref this._trajectoryProfileDataVM, value, () => TrajectoryProfileDataVM);
            }
        }

        public ChartViewModelBase TrajectoryProfileAxesVM
        {
            get
            {
                return _trajectoryProfileAxesVM;
            }
            set
            {
                this.SetProperty(ref this._trajectoryProfileAxesVM, value, () => TrajectoryProfileAxesVM);
            }
        }

        public ChartViewModelBase TrajectoryProfileGuidesVM
        {
            get
            {
                return _trajectoryProfileGuidesVM;
            }
            set
            {
                this.SetProperty(ref this._trajectoryProfileGuidesVM, value, () => TrajectoryProfileGuidesVM);
            }
        }

        public ChartViewModelBase TrajectoryProfileFormatVM
        {
            get
            {
                return _trajectoryProfileFormatVM;
            }
            set
            {
                this.SetProperty(ref this._trajectoryProfileFormatVM, value, () => TrajectoryProfileFormatVM);
            }
        }

        public ChartViewModelBase TrajectoryProfileGeneralVM
        {
            get
            {
                return _trajectoryProfileGeneralVM;
            }
            set
            {
                this.SetProperty(ref this._trajectoryProfileGeneralVM, value, () => TrajectoryProfileGeneralVM);
            }
        }

        #endregion

        #region Active Pane on Activate
        /// <summary>
        /// Only deactivation does anything; activation is left to the base behaviour.
        /// </summary>
        internal override async Task OnActivatedAsync(bool active)
        {
            TrajectoryProfileDataViewModel dataVM = TrajectoryProfileDataVM as TrajectoryProfileDataViewModel;
            if (!active)
            {
                if (dataVM != null)
                {
                    // In case the tool is left in an active mode, shut it down
                    if (dataVM.SketchToolset != null) _ = dataVM.SketchToolset.DeactivateToolAsync();
                    if (dataVM.AOISketchToolset != null) _ = dataVM.AOISketchToolset.DeactivateToolAsync();
                }
            }
        }
        #endregion

        #region Event handler

        private async Task DataViewModel_OnTabPropertyChangeAsync(string propertyName, object propertyValue, bool canUpdate)
        {
            ChartGenericAxesViewModel axesVM = (TrajectoryProfileAxesVM as ChartGenericAxesViewModel);
            // The chart definition is fetched before the property name is looked at, so every
            // notification from the data tab costs this call.
            CIMChart cimChart = await SelectedChart.getCIMChartAsync();
            // A new X field only resets zoom and pan and refreshes the axes when the data tab
            // allows an update; with canUpdate false nothing happens.
            if (propertyName == "XAxisSelectedIndex")
            {
                if (canUpdate)
                {    
                    ChartUtils.ResetNavigation(cimChart);
                    await QueuedTask.Run(() =>
                    {
                        // UpdateChartProperties runs inside QueuedTask.Run, which places it on the
                        // ArcGIS Pro main CIM thread rather than the UI thread.
                        axesVM.UpdateChartProperties(false, true);
                    });
                }
            }
            else if (propertyName == "YAxisSelectedIndex")
            {
                if (canUpdate)
                {
                    // A new Y field forces automatic minimum and maximum, so bounds kept from the
                    // previous field do not clip the new values.
                    axesVM.YAxisOptions.CalculateAutomaticMin = true;
                    axesVM.YAxisOptions.CalculateAutomaticMax = true;
                    ChartUtils.ResetNavigation(cimChart);
                    await QueuedTask.Run(() =>
                    {
                        axesVM.UpdateChartProperties(false, true);
                    });
                }
            }
            else if (propertyName == "UseTimeIntervals")
            {
                // The value must be a bool. True turns off the X axis options and limits guides to
                // vertical lines only; false turns the options back on and allows vertical and
                // horizontal guides.
                axesVM.XAxisOptions.AxisOptionsEnabled = !((bool)propertyValue);

                // time
                (TrajectoryProfileGuidesVM as ChartGenericGuidesViewModel).AllowGuideDirection = (bool)propertyValue ?
                    GuideDirectionType.enumGuideDirectionType_VerticalOnly : GuideDirectionType.enumGuideDirectionType_VerticalHorizontal;
            }
            else if (propertyName == "XNumberFormat")
            {
                // A non-picker value becomes null through the as cast and is still assigned,
                // clearing the X format props.
                axesVM.XAxisOptions.AxisNumberFormatHelper.NumberFormatPickerProps = propertyValue as NumberFormatPickerProperties;
            }
            else if(propertyName == "YNumberFormat")
            {
                axesVM.YAxisOptions.AxisNumberFormatHelper.NumberFormatPickerProps = propertyValue as NumberFormatPickerProperties;
            }

        }

        /// <summary>
        /// The handler finishes without awaiting anything; only the "Guide" property is acted on.
        /// </summary>
        private async Task GuideViewModel_OnTabPropertyChangeAsync(string propertyName, object propertyValue, bool canUpdate)
        {
            // The Major Guide drop-down was changed (row #) so show/hide Guide Labels
            if (propertyName == "Guide")
            {
                (TrajectoryProfileFormatVM as ChartGenericFormatViewModel).SetElementVisibility(FormatElementType.enumElementType_GuideLabels, (int)propertyValue > 0);
            }
        }

        /// <summary>
        /// Supplies the general tab with default titles taken from the data tab; any other property
        /// name gets an empty string. The data tab must already exist, since it is dereferenced
        /// without a check.
        /// </summary>
        private string GeneralViewModel_OnQueryProperty(string propertyName)
        {
            TrajectoryProfileDataViewModel dataVM = TrajectoryProfileDataVM as TrajectoryProfileDataViewModel;
            if (propertyName == "ChartTitle") return dataVM.ChartTitleByDefault;
            if (propertyName == "XAxisTitle") return dataVM.XAxisTitleByDefault;
            if (propertyName == "YAxisTitle") return dataVM.YAxisTitleByDefault;
            return "";
        }

        #endregion
    }
}
