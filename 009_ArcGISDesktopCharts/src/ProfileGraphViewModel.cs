/*
 * Coordinates the tabbed property pages of a profile graph chart for one map member. It holds five
 * child view models (data, axes, guides, format and general), creates any that are missing in
 * InitializeAsync, and then initializes them in a fixed order. The guides tab shares the data
 * tab's field settings, and a guide change raised by the guides tab turns guide labels on or off
 * in the format tab. The children are initialized only while the map member is connected. Dispose
 * releases every child that exists before disposing the base.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.Charts
{
    internal class ProfileGraphViewModel:ChartViewModelBase
    {
        #region Member Variables
        /// <summary>
        /// Each child field stays null until InitializeAsync creates it, so Dispose and the lazy
        /// creation checks test for null before using it.
        /// </summary>
        private ChartViewModelBase _profileGraphGeneralVM;
        private ChartViewModelBase _profileGraphDataVM;
        private ChartViewModelBase _profileGraphGuidesVM;
        private ChartViewModelBase _profileGraphFormatVM;
        private ChartViewModelBase _profileGraphAxesVM;

        /// <summary>
        /// Backing field for SelectedPage, which records the dock pane page currently shown.
        /// </summary>
        private ProfileGraphDockPanePage _selectedPage;
        #endregion

        #region Constructor
        public ProfileGraphViewModel(MapMember activelayer, Chart activechart)
            : base(false)
        {
            // When either argument is null, both selections stay unset, and a later
            // InitializeAsync throws at its null checks; the exception is caught and only traced.
            if (activelayer == null || activechart == null)
                return;
            SelectedMapMember = activelayer;
            SelectedChart = activechart;
        }
        #endregion


        #region Commands
        /// <summary>
        /// The second lambda returns true, so help can always be executed.
        /// </summary>
        private RelayCommand _onHelpCmd =
            new RelayCommand(() => { ArcGIS.Desktop.Framework.FrameworkApplication.ShowHelpTopic(LocalResources.Local.ProfileGraphHelpID); }, () => { return true; }, false, false);

        public ICommand OnHelpProfileGraph
        {
            get
            {
                return _onHelpCmd;
            }
        }
        #endregion

        public override async Task InitializeAsync()
        {
            try
            {
                // A call that stopped at the connection check leaves this flag false, so a later
                // call skips creating the existing tabs and retries their initialization.
                if (ViewModelInitialized)
                    return;

                // Exceptions thrown here are caught at the end of this method and written to the
                // trace only, so the returned task completes instead of faulting.
                if (SelectedMapMember == null)
                    throw new Exception("ProfileGraphViewModel Initialize failed : SelectedLayer is null");

                if (SelectedChart == null)
                    throw new Exception("ProfileGraphViewModel Initialize failed : SelectedChart is null");

                if (ProfileGraphDataVM == null)
                {
                    // The child list is cleared only when the data tab is created, so the data tab
                    // is the first entry and stale children are dropped before the others are
                    // added.
                    ProfileGraphDataVM = new ProfileGraphDataViewModel(SelectedMapMember, SelectedChart);
                    _children.Clear();
                    _children.Add(ProfileGraphDataVM);
                }
                if (ProfileGraphAxesVM == null)
                {
                    ProfileGraphAxesVM = new ProfileGraphAxesViewModel(SelectedMapMember, SelectedChart);
                    _children.Add(ProfileGraphAxesVM);
                }


                if (ProfileGraphGuidesVM == null)
                {
                    // The guides tab is given the data tab's FieldSettingsVM, so the data tab must
                    // be created before this block.
                    ProfileGraphGuidesVM = new ChartGenericGuidesViewModel(SelectedMapMember, SelectedChart, GuideDirectionType.enumGuideDirectionType_BasicAll);


                    (ProfileGraphGuidesVM as ChartGenericGuidesViewModel).FieldSettingsVM = (ProfileGraphDataVM as ProfileGraphDataViewModel).FieldSettingsVM;
                    _children.Add(ProfileGraphGuidesVM);
                }
                if (ProfileGraphFormatVM == null)
                {
                    ProfileGraphFormatVM = new ChartGenericFormatViewModel(SelectedMapMember, SelectedChart);
                    _children.Add(ProfileGraphFormatVM);
                }
                if (ProfileGraphGeneralVM == null)
                {
                    ProfileGraphGeneralVM = new ChartGenericGeneralViewModel(SelectedMapMember, SelectedChart, true, true, false, false);
                    _children.Add(ProfileGraphGeneralVM);
                }

                var guideVM = ProfileGraphGuidesVM as ChartGenericGuidesViewModel;
                // Removing the handler before adding it leaves exactly one subscription, even when
                // InitializeAsync runs more than once.
                guideVM.OnTabPropertyChange -= GuideViewModel_OnTabPropertyChangeAsync;
                guideVM.OnTabPropertyChange += GuideViewModel_OnTabPropertyChangeAsync;

                var dataVM = ProfileGraphDataVM as ProfileGraphDataViewModel;
                dataVM.OnTabPropertyChange -= DataViewModel_OnTabPropertyChangeAsync;
                dataVM.OnTabPropertyChange += DataViewModel_OnTabPropertyChangeAsync;

                // With a disconnected map member, the tabs exist and their handlers are wired, but
                // no tab is initialized and ViewModelInitialized stays false.
                if (SelectedMapMember.ConnectionStatus != ArcGIS.Desktop.Mapping.ConnectionStatus.Connected)
                    return;

                // Each child is awaited before the next starts, in the order data, axes, guides,
                // format, general.
                await ProfileGraphDataVM.InitializeAsync();
                await ProfileGraphAxesVM.InitializeAsync();
                await ProfileGraphGuidesVM.InitializeAsync();
                await ProfileGraphFormatVM.InitializeAsync();
                await ProfileGraphGeneralVM.InitializeAsync();

                ViewModelInitialized = true;
                return;
            }
            catch (Exception ex)
            {
                // The begin and end markers bracket the message in the trace output; nothing is
                // rethrown.
                System.Diagnostics.Trace.WriteLine("--- ProfileGraphViewModel InitializeAsync: begin ---");
                System.Diagnostics.Trace.WriteLine(ex.Message);
                System.Diagnostics.Trace.WriteLine("--- ProfileGraphViewModel InitializeAsync : end ---");
            }
        }

        private async Task DataViewModel_OnTabPropertyChangeAsync(string propertyName, object propertyValue, bool canUpdate)
        {
            
        }

        public override void Dispose(bool garbageCollector)
        {
            // Tabs that were created are disposed even if initialization never finished.
            if (Disposed)
                return;

            // Null-conditional calls skip tabs that were never created.
            _profileGraphGeneralVM?.Dispose(garbageCollector);
            _profileGraphDataVM?.Dispose(garbageCollector);
            _profileGraphGuidesVM?.Dispose(garbageCollector);
            _profileGraphFormatVM?.Dispose(garbageCollector);
            _profileGraphAxesVM?.Dispose(garbageCollector);

            // The base is disposed only after all the child tabs have been disposed.
            base.Dispose(garbageCollector);
        }

        ~ProfileGraphViewModel()
        {
            Dispose(true);
        }

        public ProfileGraphDockPanePage SelectedPage
        {
            get { return _selectedPage; }

            set
            {
                // An unchanged value returns early, before SetProperty runs.
                if (_selectedPage == value)
                    return;

                SetProperty(ref _selectedPage, value, nameof(SelectedPage));
            }
        }

        public ChartViewModelBase ProfileGraphGeneralVM
        {
            get { return _profileGraphGeneralVM; }

            set
            {
                // SetProperty stores the new child and raises a change for this property name, as
                // the other child properties also do.
                SetProperty(ref _profileGraphGeneralVM, value, nameof(ProfileGraphGeneralVM));
            }
        }

        public ChartViewModelBase ProfileGraphDataVM
        {
            get { return _profileGraphDataVM; }

            set
            {
                SetProperty(ref _profileGraphDataVM, value, nameof(ProfileGraphDataVM));
            }
        }

        public ChartViewModelBase ProfileGraphGuidesVM
        {
            get { return _profileGraphGuidesVM; }

            set
            {
                SetProperty(ref _profileGraphGuidesVM, value, nameof(ProfileGraphGuidesVM));
            }
        }

        public ChartViewModelBase ProfileGraphFormatVM
        {
            get { return _profileGraphFormatVM; }

            set
            {
                SetProperty(ref _profileGraphFormatVM, value, nameof(ProfileGraphFormatVM));
            }
        }

        public ChartViewModelBase ProfileGraphAxesVM
        {
            get { return _profileGraphAxesVM; }

            set
            {
                SetProperty(ref _profileGraphAxesVM, value, nameof(ProfileGraphAxesVM));
            }
        }


        //Listen for property updates and turn on/off the label visibility in the Format tab.
        private async Task GuideViewModel_OnTabPropertyChangeAsync(string propertyName, object propertyValue, bool canUpdate)
        {
            // The value is unboxed as an int, so it must arrive as a boxed int. For example, a
            // value of 2 shows the guide labels and 0 hides them. The format tab must already
            // exist when this runs.
            if (propertyName == "Guide")
            {
                (ProfileGraphFormatVM as ChartGenericFormatViewModel).SetElementVisibility(FormatElementType.enumElementType_GuideLabels, (int)propertyValue > 0);
            }
        }
    }
}
