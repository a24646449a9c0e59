/*
 * Builds the property-pane view model for a probability plot chart drawn from a feature layer or
 * standalone table. InitializeAsync checks the selected map member and chart, creates five child
 * view models (data, format, general, guides and axes), registers them in _children and subscribes
 * to change events from the data and guides tabs. Those events are routed back through this class
 * so that a change on one tab updates the axes or format tab. The children are only initialized
 * once the map member is connected. ViewModelInitialized blocks repeat initialization, and Dispose
 * does nothing until it is set.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Mapping;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.Charts
{
    internal class ProbabilityPlotViewModel : ChartViewModelBase
    {
        #region Private Fields

        /// <summary>
        /// Backing fields for the child view models. They stay null until InitializeAsync creates
        /// them, which is why Dispose uses null-conditional calls.
        /// </summary>
        private ChartViewModelBase _ProbabilityPlotGeneralVM = null;
        private ChartViewModelBase _ProbabilityPlotDataVM = null;
        private ChartViewModelBase _ProbabilityPlotFormatVM = null;
        private ChartViewModelBase _ProbabilityPlotGuidesVM = null;
        private ChartViewModelBase _ProbabilityPlotAxesVM = null;

        /// <summary>
        /// Holds the dock pane page currently shown; changed only through SelectedPage so that
        /// bindings are notified.
        /// </summary>
        private ProbabilityPlotDockPanePage _selectedPage;

        #endregion

        #region Public Methods
        /// <summary>
        /// Any exception, including the sanity checks below, is caught and traced rather than
        /// rethrown, so callers always see a completed task. If it returns early or fails,
        /// ViewModelInitialized stays false and a later call rebuilds every child from scratch.
        /// </summary>
        public override async Task InitializeAsync()
        {
            try
            {
                // check if ViewModel is already initialized
                if (ViewModelInitialized) return;

                // sanity chec
                if (SelectedMapMember == null) throw (new Exception("ProbabilityPlotViewModel Initialize failed : SelectedMapMember is null"));

                // sanity check
                var fl = SelectedMapMember as FeatureLayer;
                // The map member must be a FeatureLayer or a StandaloneTable; any other MapMember
                // type is rejected.
                var tbl = SelectedMapMember as StandaloneTable;
                if ((fl == null) && (tbl == null)) throw (new Exception("ProbabilityPlotViewModel Initialize : SelectedMapMember is not a feature layer or table"));

                // sanity check
                if (SelectedChart == null) throw (new Exception("ProbabilityPlotViewModel Initialize failed : SelectedChart is null"));

                // create the DataVM
                ProbabilityPlotDataVM = new ProbabilityPlotDataViewModel(SelectedMapMember, SelectedChart);

                // initialize chart's list of children
                _children.Clear();
                // _children is cleared first so that a repeated call, such as after the early
                // return for an unconnected layer, does not add duplicate entries.
                _children.Add(ProbabilityPlotDataVM);

                // create the FormatVM
                ProbabilityPlotFormatVM = new ChartGenericFormatViewModel(SelectedMapMember, SelectedChart);
                _children.Add(ProbabilityPlotFormatVM);

                // create the General ViewModels
                ProbabilityPlotGeneralVM = new ChartGenericGeneralViewModel(SelectedMapMember, SelectedChart, 
                    showTitle: true, showSubtitle: true, showFootnote: false, showDescription: false);
                _children.Add(ProbabilityPlotGeneralVM);

                // create the guide lines and text vm
                ProbabilityPlotGuidesVM = new ChartGenericGuidesViewModel(SelectedMapMember, SelectedChart, GuideDirectionType.enumGuideDirectionType_BasicAll);

                // set the datasource field property
                (ProbabilityPlotGuidesVM as ChartGenericGuidesViewModel).FieldSettingsVM =
                    (ProbabilityPlotDataVM as ProbabilityPlotDataViewModel).FieldSettingsVM;
                // The guides view model is given the data view model's FieldSettingsVM so both
                // tabs work from the same field settings. This is why the data view model must be
                // created before the guides view model.
                _children.Add(ProbabilityPlotGuidesVM);

                // create the Axes view model
                ProbabilityPlotAxesVM = new ChartGenericAxesViewModel(SelectedMapMember, SelectedChart, 
                    useXAxis: true, useYAxis: true, useYAxis2: false);

                // probability plot uses linear axis, no logarithmic axis
                (ProbabilityPlotAxesVM as ChartGenericAxesViewModel).XAxisOptions.ShowLogAxis = false;
                (ProbabilityPlotAxesVM as ChartGenericAxesViewModel).YAxisOptions.ShowLogAxis = false;

                // Log axes are switched off on both axes before the axes view model is added or
                // initialized.
                _children.Add(ProbabilityPlotAxesVM);

                // add event handlers to this object
                (ProbabilityPlotDataVM as ProbabilityPlotDataViewModel).OnTabPropertyChange += DataViewModel_OnTabPropertyChangeAsync;
                (ProbabilityPlotGuidesVM as ChartGenericGuidesViewModel).OnTabPropertyChange += GuideViewModel_OnTabPropertyChangeAsync;

                // can't initialize tabs until the layer is ready
                if (SelectedMapMember.ConnectionStatus != ConnectionStatus.Connected) return;

                // initial all the child viewmodels ...
                await (ProbabilityPlotDataVM as ProbabilityPlotDataViewModel).InitializeAsync();
                // Children are initialized one after another in the order they were created, with
                // the data view model first.
                await (ProbabilityPlotFormatVM as ChartGenericFormatViewModel).InitializeAsync();
                await (ProbabilityPlotGeneralVM as ChartGenericGeneralViewModel).InitializeAsync();
                await (ProbabilityPlotGuidesVM as ChartGenericGuidesViewModel).InitializeAsync();
                await (ProbabilityPlotAxesVM as ChartGenericAxesViewModel).InitializeAsync();

                // indicate the ViewModel was initialized
                ViewModelInitialized = true;
            }
            catch (Exception ex)
            {
                // The begin and end markers bracket the exception message in the trace output;
                // nothing is shown to the user.
                System.Diagnostics.Trace.WriteLine("--- ProbabilityPlotViewModel InitializeAsync : begin ---");
                System.Diagnostics.Trace.WriteLine(ex.Message);
                System.Diagnostics.Trace.WriteLine("--- ProbabilityPlotViewModel InitializeAsync  : end ---");
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Reacts to data-tab changes. Var1 drives the Y axis and Var2 drives the X axis, so
        /// changing either resets that axis to automatic bounds and clears navigation.
        /// Number-format changes only update the axes tab's format helper and do not redraw the
        /// chart.
        /// </summary>
        private async Task DataViewModel_OnTabPropertyChangeAsync(string propertyName, object propertyValue, bool canUpdate)
        {
            var axesVM = (ProbabilityPlotAxesVM as ChartGenericAxesViewModel);
            // The CIM chart is fetched for every property name, including the number-format ones
            // that do not use it.
            var cimChart = await SelectedChart.getCIMChartAsync();

            if (propertyName == "Var1SelectedIndex")
            {
                axesVM.YAxisOptions.CalculateAutomaticMin = true;
                axesVM.YAxisOptions.CalculateAutomaticMax = true;
                ChartUtils.ResetNavigation(cimChart);

                // When canUpdate is false, the automatic-bounds flags and navigation reset still
                // apply, but the chart is not redrawn here.
                if (canUpdate)
                    await QueuedTask.Run(() =>
                    {
                        // The chart update runs inside QueuedTask.Run, which is the ArcGIS Pro
                        // worker thread for CIM and map access.
                        axesVM.UpdateChartProperties(doNavigation: false, updateChart: true);
                    });
            }
            else if (propertyName == "Var2SelectedIndex")
            {
                axesVM.XAxisOptions.CalculateAutomaticMin = true;
                axesVM.XAxisOptions.CalculateAutomaticMax = true;
                ChartUtils.ResetNavigation(cimChart);

                if (canUpdate)
                    await QueuedTask.Run(() =>
                    {
                        axesVM.UpdateChartProperties(doNavigation: false, updateChart: true);
                    });
            }
            else if (propertyName == "XNumberFormat")
            {
                // The value is cast with as, so a value of any other type sets the picker
                // properties to null.
                axesVM.XAxisOptions.AxisNumberFormatHelper.NumberFormatPickerProps =
                        propertyValue as NumberFormatPickerProperties;
            }
            else if (propertyName == "YNumberFormat")
            {
                axesVM.YAxisOptions.AxisNumberFormatHelper.NumberFormatPickerProps =
                        propertyValue as NumberFormatPickerProperties;
            }
        }

        /// <summary>
        /// Reacts to guides-tab changes. For "Guide", propertyValue is unboxed as an int guide
        /// count, so a count of 2 shows the guide labels on the format tab and a count of 0 hides
        /// them.
        /// </summary>
        private async Task GuideViewModel_OnTabPropertyChangeAsync(string propertyName, object propertyValue, bool canUpdate)
        {
            if (propertyName == "Guide")
            {
                // if number of guildes is > 0, make the guide lables visible
                (ProbabilityPlotFormatVM as ChartGenericFormatViewModel).SetElementVisibility(FormatElementType.enumElementType_GuideLabels,
                                ((int)propertyValue > 0));
            }
        }
        #endregion

        /// <summary>
        /// Returns without disposing anything if already disposed or if InitializeAsync never
        /// completed. Otherwise each child is disposed before the base class.
        /// </summary>
        public override void Dispose(bool garbageCollector)
        {
            if (Disposed) return;
            if (!ViewModelInitialized) return;

            _ProbabilityPlotGeneralVM?.Dispose(garbageCollector);

            _ProbabilityPlotDataVM?.Dispose(garbageCollector);

            _ProbabilityPlotFormatVM?.Dispose(garbageCollector);

            _ProbabilityPlotGuidesVM?.Dispose(garbageCollector);

            _ProbabilityPlotAxesVM?.Dispose(garbageCollector);

            base.Dispose(garbageCollector);
        }

        #region Constructors
        /// <summary>
        /// Construct the viewmodel for the Chart property pane
        /// </summary>
        /// <param name="activelayer"></param>
        public ProbabilityPlotViewModel(MapMember activelayer, Chart activechart) : base(false)
        {
            // special handling for creating the default chart
            if ((activelayer == null) || (activechart == null))
                return;

            // assign properties
            this.SelectedMapMember = activelayer;
            // Both values are required by InitializeAsync, which traces a message and stops if
            // either is still null, as it is after the early return above.
            this.SelectedChart = activechart;
        }

        // finalizer called by the garbage collector
        ~ProbabilityPlotViewModel()
        {
            // The finalizer passes true, the same flag the children and base class receive in
            // Dispose.
            Dispose(true);
        }
        #endregion

        #region Commands

        /// <summary>
        /// The command can always execute and opens the probability plot help topic.
        /// </summary>
        private RelayCommand _onHelpCmd = new RelayCommand(
             () => FrameworkApplication.ShowHelpTopic(LocalResources.Local.ProbabilityPlotHelpID),
            () => true);
        /// <summary>
        /// Exposed as ICommand so the pane's help button can bind to it.
        /// </summary>
        public ICommand OnHelpProbabilityPlot => _onHelpCmd;

        #endregion

        #region Properties

        /// <summary>
        /// Page to display when the DockPane is shown
        /// </summary>
        public ProbabilityPlotDockPanePage SelectedPage
        {
            get { return _selectedPage; }
            set
            {
                // Returning early when the page is unchanged avoids raising a redundant change
                // notification.
                if (_selectedPage == value)
                    return;

                 SetProperty(ref _selectedPage, value, () => SelectedPage);
            }
        }

        /// <summary>
        /// Each child view model property raises change notification through SetProperty when
        /// InitializeAsync assigns it, so the pane's tabs bind to the new instance.
        /// </summary>
        public ChartViewModelBase ProbabilityPlotGeneralVM
        {
            get { return _ProbabilityPlotGeneralVM; }
            set { SetProperty(ref _ProbabilityPlotGeneralVM, value, () => ProbabilityPlotGeneralVM); }
        }

        public ChartViewModelBase ProbabilityPlotDataVM
        {
            get { return _ProbabilityPlotDataVM; }
            set { SetProperty(ref _ProbabilityPlotDataVM, value, () => ProbabilityPlotDataVM); }
        }

        public ChartViewModelBase ProbabilityPlotFormatVM
        {
            get { return _ProbabilityPlotFormatVM; }
            set { SetProperty(ref _ProbabilityPlotFormatVM, value, () => ProbabilityPlotFormatVM); }
        }

        public ChartViewModelBase ProbabilityPlotGuidesVM
        {
            get { return _ProbabilityPlotGuidesVM; }
            set { SetProperty(ref _ProbabilityPlotGuidesVM, value, () => ProbabilityPlotGuidesVM); }
        }

        public ChartViewModelBase ProbabilityPlotAxesVM
        {
            get { return _ProbabilityPlotAxesVM; }
            set { SetProperty(ref _ProbabilityPlotAxesVM, value, () => ProbabilityPlotAxesVM); }
        }

        #endregion
    }
}
