/*
 * Coordinates a temporal profile chart's settings by owning five child view models (data, axes,
 * guides, format, general), which InitializeAsync creates on demand and adds to the base class's
 * _children list. The data child reports edits through OnTabPropertyChange, and this class passes
 * them on to the axes and guides children. The general child asks for default titles through
 * OnQueryProperty, and these are answered from the data child. A layer and a chart must be
 * supplied to the constructor before InitializeAsync can succeed. Closing a chart pane, closing
 * the owning map, or finalization leads to Dispose.
 */
using System;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;
using System.Windows;
using System.Windows.Input;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Linq.Expressions;
using ArcGIS.Desktop.Charts.LocalResources;

namespace ArcGIS.Desktop.Charts
{
    #region TemporalProfileChartViewModel

    internal class TemporalProfileChartViewModel : ChartViewModelBase
    {
        #region Private Variables
        /// <summary>
        /// Child view models stay null until InitializeAsync creates them; each setter raises
        /// change notification through SetProperty.
        /// </summary>
        private ChartViewModelBase _temporalProfileChartDataVM = null;
        private ChartViewModelBase _temporalProfileChartAxesVM = null;
        private ChartViewModelBase _temporalProfileChartGuidesVM = null;
        private ChartViewModelBase _temporalProfileChartFormatVM = null;
        private ChartViewModelBase _temporalProfileChartGeneralVM = null;
        private TemporalProfileChartDockPanePage _selectedPage;

        #endregion Private Variables

        #region Command Methods

        /// <summary>
        /// Its can-execute delegate always returns true, so the command is always enabled; it opens
        /// the help topic whose id comes from the Local resources.
        /// </summary>
        private RelayCommand _onHelpCmd = new RelayCommand(() =>
        {
            ArcGIS.Desktop.Framework.FrameworkApplication.ShowHelpTopic(Local.TemporalProfileChartHelpID);
        }, () => { return true; });

        public ICommand OnHelpTemporalProfileChart { get { return _onHelpCmd; } }

        #endregion Command Methods

        #region Public Properties
        /// <summary>
        /// Page shown in the dock pane; assigning the current value returns early, so no change
        /// notification is raised.
        /// </summary>
        public TemporalProfileChartDockPanePage SelectedPage
        {
            get
            {
                return _selectedPage;
            }
            set
            {
                if (_selectedPage == value)
                    return;

                SetProperty(ref _selectedPage, value, () => SelectedPage);
            }
        }
        public ChartViewModelBase TemporalProfileChartDataVM
        {
            get
            {
                return _temporalProfileChartDataVM;
            }
            set
            {
                SetProperty(ref _temporalProfileChartDataVM, value, () => TemporalProfileChartDataVM);
            }
        }

        public ChartViewModelBase TemporalProfileChartAxesVM
        {
            get
            {
                return _temporalProfileChartAxesVM;
            }
            set
            {
                SetProperty(ref _temporalProfileChartAxesVM, value, () => TemporalProfileChartAxesVM);
            }
        }

        public ChartViewModelBase TemporalProfileChartGuidesVM
        {
            get
            {
                return _temporalProfileChartGuidesVM;
            }
            set
            {
                SetProperty(ref _temporalProfileChartGuidesVM, value, () => TemporalProfileChartGuidesVM);
            }
        }

        public ChartViewModelBase TemporalProfileChartFormatVM
        {
            get
            {
                return _temporalProfileChartFormatVM;
            }
            set
            {
                SetProperty(ref _temporalProfileChartFormatVM, value, () => TemporalProfileChartFormatVM);
            }
        }

        public ChartViewModelBase TemporalProfileChartGeneralVM
        {
            get
            {
                return _temporalProfileChartGeneralVM;
            }
            set
            {
                SetProperty(ref _temporalProfileChartGeneralVM, value, () => TemporalProfileChartGeneralVM);
            }
        }

        /// <summary>
        /// Read only when InitializeAsync creates the data child, so setting it after that point
        /// does not reach an existing data child.
        /// </summary>
        public bool IsChangeDetection { get; set; }



        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// Both subscriptions are made even when the layer or chart is null; in that case neither
        /// is assigned here, and a later InitializeAsync fails its null checks.
        /// </summary>
        public TemporalProfileChartViewModel(MapMember activelayer, Chart activechart)
        {
            //Subscribe to ChartPane Closed event
            ChartPaneClosedEvent.Subscribe(OnChartPaneClosed);

            //Subscribe to map closing event
            ArcGISMapClosingEvents.Subscribe(OnMapClosing);

            if (activelayer == null || activechart == null)
            {
                return;
            }

            SelectedMapMember = activelayer;
            SelectedChart = activechart;
        }

        #endregion Constructor

        #region Destructors

        /// <summary>
        /// The finalizer removes both event subscriptions before disposing.
        /// </summary>
        ~TemporalProfileChartViewModel()
        {
            //Unsubscribe chart pane closed event

            ChartPaneClosedEvent.Unsubscribe(OnChartPaneClosed);

            ArcGISMapClosingEvents.Unsubscribe(OnMapClosing);

            Dispose(true);
        }

        /// <summary>
        /// The event arguments are not inspected, so every chart pane closed notification leads to
        /// Dispose.
        /// </summary>
        private void OnChartPaneClosed(ChartPaneClosedEventArgs obj)
        {
            Dispose(true);
        }
        /// <summary>
        /// Disposes only when the closing map's URI matches the map of the selected layer and the
        /// close has not been cancelled.
        /// </summary>
        private void OnMapClosing(ArcGISMapClosingEventArgs obj)
        {
            if (SelectedMapMember == null || obj.MapView.MapURI != SelectedMapMember.Map.URI)
                return;

            if (obj.Cancel)
                return;

            Dispose(true);
        }

        #endregion Destructors

        #region Initialize ViewModel
        public override async Task InitializeAsync()
        {
            try
            {
                // A completed initialization makes later calls no-ops; a call that returned early
                // or failed leaves the flag false, so the next call tries again.
                if (ViewModelInitialized == true)
                    return;

                if (SelectedMapMember == null)
                    throw new Exception("TemporalProfileChartViewModel Initialize failed : SelectedLayer is null");

                if (SelectedChart == null)
                    throw new Exception("TemporalProfileChartViewModel Initialize failed : SelectedChart is null");

                // The data child is created first and clears _children, making it the first entry;
                // the other children are appended after it in the order axes, guides, format,
                // general.
                if (TemporalProfileChartDataVM == null)
                {
                    TemporalProfileChartDataVM = new TemporalProfileChartDataViewModel(SelectedMapMember, SelectedChart);
                    (TemporalProfileChartDataVM as TemporalProfileChartDataViewModel).IsChangeDetection = IsChangeDetection;
                    _children.Clear();
                    _children.Add(TemporalProfileChartDataVM);
                }

                if (TemporalProfileChartAxesVM == null)
                {
                    // The axes child hides the X axis bounds and turns on date-time options, since
                    // the X axis here carries time values.
                    TemporalProfileChartAxesVM = new ChartGenericAxesViewModel(SelectedMapMember, SelectedChart, true, true);
                    (TemporalProfileChartAxesVM as ChartGenericAxesViewModel).ShowXAxisBounds = false;
                    (TemporalProfileChartAxesVM as ChartGenericAxesViewModel).DateTimeOptionsEnabled = true;
                    _children.Add(TemporalProfileChartAxesVM);
                }

                if (TemporalProfileChartGuidesVM == null)
                {
                    TemporalProfileChartGuidesVM = new ChartGenericGuidesViewModel(SelectedMapMember, SelectedChart, GuideDirectionType.enumGuideDirectionType_All);
                    _children.Add(TemporalProfileChartGuidesVM);
                }

                if (TemporalProfileChartFormatVM == null)
                {
                    TemporalProfileChartFormatVM = new ChartGenericFormatViewModel(SelectedMapMember, SelectedChart);
                    _children.Add(TemporalProfileChartFormatVM);
                }

                if (TemporalProfileChartGeneralVM == null)
                {
                    TemporalProfileChartGeneralVM = new ChartGenericGeneralViewModel(SelectedMapMember, SelectedChart, true, true);
                    _children.Add(TemporalProfileChartGeneralVM);
                }

                (TemporalProfileChartDataVM as TemporalProfileChartDataViewModel).OnTabPropertyChange -= DataViewModel_OnTabPropertyChangeAsync;
                (TemporalProfileChartDataVM as TemporalProfileChartDataViewModel).OnTabPropertyChange += DataViewModel_OnTabPropertyChangeAsync;
                (TemporalProfileChartGeneralVM as ChartGenericGeneralViewModel).OnQueryProperty -= GeneralViewModel_OnQueryProperty;
                (TemporalProfileChartGeneralVM as ChartGenericGeneralViewModel).OnQueryProperty += GeneralViewModel_OnQueryProperty;

                // For a layer that is not connected, the children exist and are wired but are not
                // initialized, and ViewModelInitialized stays false.
                if (SelectedMapMember.ConnectionStatus != ConnectionStatus.Connected)
                    return;

                // Children are initialized one after another in a fixed order; if one throws, the
                // rest are skipped and the view model stays uninitialized.
                await TemporalProfileChartDataVM.InitializeAsync();

                await TemporalProfileChartAxesVM.InitializeAsync();

                await TemporalProfileChartGuidesVM.InitializeAsync();

                await TemporalProfileChartFormatVM.InitializeAsync();

                await TemporalProfileChartGeneralVM.InitializeAsync();

                ViewModelInitialized = true;
            }
            catch (Exception ex)
            {
                // Exceptions, including the null layer and null chart checks above, are only
                // traced and not rethrown, so callers see a task that completed normally.
                System.Diagnostics.Trace.WriteLine("--- TemporalProfileChartViewModel InitializeAsync: begin ---");
                System.Diagnostics.Trace.WriteLine(ex.Message);
                System.Diagnostics.Trace.WriteLine("--- TemporalProfileChartViewModel InitializeAsync : end ---");
            }
        }
        #endregion Initialize ViewModel

        #region Overriden Functions

        public override void Dispose(bool garbageCollector)
        {
            // A view model that never finished initializing, for example one whose layer was
            // disconnected, is not passed to the base Dispose.
            if (Disposed == true || ViewModelInitialized == false)
                return;

            // The flag is cleared before the base Dispose runs, so a second call returns at the
            // check above.
            ViewModelInitialized = false;

            base.Dispose(garbageCollector);
        }

        internal override Task OnActivatedAsync(bool active)
        {
            // Only deactivation matters here: the data child's sketch tool, if present, is
            // deactivated, and its returned task is not awaited.
            var dataVM = TemporalProfileChartDataVM as TemporalProfileChartDataViewModel;

            if (!active && dataVM != null && dataVM.SketchToolset != null)
            {
                dataVM.SketchToolset.DeactivateToolAsync();
            }
            return Task.CompletedTask;
        }

        #endregion Overriden Functions

        #region Private
        /// <summary>
        /// Handles edits from the data tab; the CIM chart definition is fetched before the property
        /// name is checked, so every call performs that fetch.
        /// </summary>
        private async Task DataViewModel_OnTabPropertyChangeAsync(string propertyName, object propertyValue, bool canUpdate)
        {
            var axesVM = TemporalProfileChartAxesVM as ChartGenericAxesViewModel;

            var ChartDefintion = await SelectedChart.getCIMChartAsync();
            if (propertyName == "XAxisSelectedIndex")
            {
                // A new X axis field resets chart navigation, and when canUpdate is true the axes
                // child reapplies its properties on the QueuedTask thread.
                ChartUtils.ResetNavigation(ChartDefintion);
                if (canUpdate)
                    await QueuedTask.Run(() =>
                    {
                        axesVM.UpdateChartProperties(false, true);
                    }, System.Threading.Tasks.TaskCreationOptions.None);
            }
            else if (propertyName == "YAxisSelectedIndex")
            {
                // A new Y axis field turns automatic Y minimum and maximum back on, so the bounds
                // are recalculated for the new values instead of keeping the old field's range.
                axesVM.CalculateAutomaticYMin = true;
                axesVM.CalculateAutomaticYMax = true;
                ChartUtils.ResetNavigation(ChartDefintion);
                if (canUpdate)
                    await QueuedTask.Run(() =>
                    {
                        axesVM.UpdateChartProperties(false, true);
                    }, System.Threading.Tasks.TaskCreationOptions.None);
            }
            else if (propertyName == "UseTimeIntervals")
            {
                // When time intervals are on, X axis options are disabled and guides are limited
                // to the X direction; when they are off, X axis options are enabled and guides are
                // limited to the Y direction. The value must be a bool, because the cast throws
                // otherwise.
                axesVM.XAxisOptionsEnabled = !((bool)propertyValue);
                (TemporalProfileChartGuidesVM as ChartGenericGuidesViewModel).AllowGuideDirection = (bool)propertyValue ? GuideDirectionType.enumGuideDirectionType_X : GuideDirectionType.enumGuideDirectionType_Y;
            }
            else if (propertyName == "XNumberFormat")
            {
                // The value is converted with as, so anything other than
                // NumberFormatPickerProperties reaches the helper as null.
                axesVM.XNumberFormatHelper.NumberFormatPickerProps = propertyValue as NumberFormatPickerProperties;
            }
            else if (propertyName == "YNumberFormat")
            {
                axesVM.YNumberFormatHelper.NumberFormatPickerProps = propertyValue as NumberFormatPickerProperties;
            }
        }

        /// <summary>
        /// Returns the data child's default chart, X axis or Y axis title; any other property name
        /// gets an empty string.
        /// </summary>
        private string GeneralViewModel_OnQueryProperty(string propertyName)
        {
            var DataVM = TemporalProfileChartDataVM as TemporalProfileChartDataViewModel;
            if (propertyName == "ChartTitle")
                return DataVM.ChartTitleByDefault;

            if (propertyName == "XAxisTitle")
                return DataVM.XAxisTitleByDefault;

            if (propertyName == "YAxisTitle")
                return DataVM.YAxisTitleByDefault;

            return "";
        }
        #endregion
    }
    #endregion TemporalProfileChartViewModel
}
