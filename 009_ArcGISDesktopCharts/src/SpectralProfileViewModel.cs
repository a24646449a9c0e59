/*
 * Builds a property sheet for a spectral profile chart, with pages for data, axes, format and
 * general settings. InitializeAsync fills the shared _children list with the four pages and makes
 * the data page active. Only when the map member is connected does it then initialize each page in
 * turn, create the help command and set ViewModelInitialized. SelectedPageIndex picks ActivePage
 * by position in _children. Dispose does nothing until initialization has finished.
 */
using ArcGIS.Desktop.Charts.ViewModels;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ArcGIS.Desktop.Charts
{
    internal class SpectralProfileViewModel : ChartViewModelBase
    {
        private int _selectedPageIndex = 0;
        private ChartViewModelBase _activePage;
        private ArcGIS.Desktop.Framework.RelayCommand _helpCmd;
        private ChartGenericGeneralViewModel _spGeneralVM;
        private ChartGenericFormatViewModel _chartFormatVM;
        private ChartGenericAxesViewModel _chartAxesVM;

        public SpectralProfileViewModel(MapMember activeLayer, Chart activeChart)
            : base(false)
        {
            // With a null argument both properties stay unset, so InitializeAsync later throws,
            // the catch hands that exception to ChartUtils.ProcessException, and the view model
            // never becomes initialized.
            if (activeLayer == null || activeChart == null)
                return;

            SelectedMapMember = activeLayer;
            SelectedChart = activeChart;
        }

        public override async Task InitializeAsync()
        {
            // ViewModelInitialized is set only at the end, so a call that returned early for a
            // disconnected member runs again in full on the next call.
            if (ViewModelInitialized)
                return;
            try
            {
                if (SelectedMapMember == null)
                    throw new Exception("SpectralProfileViewModel Initialize failed : SelectedLayer is null");
                if (SelectedChart == null)
                    throw new Exception("SpectralProfileViewModel Initialize failed : SelectedChart is null");

                // Clearing first stops a repeated initialization from adding the pages twice. The
                // order of the adds below sets the page indices: 0 data, 1 axes, 2 format, 3
                // general.
                _children.Clear();

                SpectralProfileDataViewModel spectralProfileDataVM = new SpectralProfileDataViewModel(SelectedMapMember, SelectedChart);
                _children.Add(spectralProfileDataVM);
                ActivePage = spectralProfileDataVM;

                _chartAxesVM = new ChartGenericAxesViewModel(SelectedMapMember, SelectedChart, true, true, false);
                _children.Add(_chartAxesVM);

                _chartFormatVM = new ChartGenericFormatViewModel(SelectedMapMember, SelectedChart);
                _children.Add(_chartFormatVM);

                _spGeneralVM = new ChartGenericGeneralViewModel(SelectedMapMember, SelectedChart, false, true, false, false);
                _children.Add(_spGeneralVM);

                // When the member is disconnected, the pages exist but are not initialized,
                // ShowHelpCmd stays null, and Dispose will skip all cleanup.
                if (SelectedMapMember.ConnectionStatus != ConnectionStatus.Connected)
                    return;

                await spectralProfileDataVM.InitializeAsync();
                await _chartAxesVM.InitializeAsync();
                await _chartFormatVM.InitializeAsync();
                await _spGeneralVM.InitializeAsync();

                _helpCmd = new RelayCommand(() =>
                {
                    FrameworkApplication.ShowHelpTopic("120001467");
                }, true);

                // Update display Help Button
                // Get the ShowHelpCmd and notify UI the button should be updated.
                var command = ShowHelpCmd as RelayCommand;
                // ShowHelpCmd has no setter, so the change from null to the new command must be
                // announced by name for the bound button to pick it up.
                if(command != null)
                {
                    // Notify that the property command (ShowHelpCmd) has received a change.
                    // This will force the update of the base UI control (Button)
                    NotifyPropertyChanged("ShowHelpCmd");
                }

                ViewModelInitialized = true;
            }
            catch (Exception ex)
            {
                // Exceptions are passed on here rather than rethrown, so callers awaiting this
                // method see it complete normally.
                ChartUtils.ProcessException("SpectralProfileViewModel", "InitializeAsync", ex);
            }
        }

        public override void Dispose(bool garbageCollector)
        {
            if (Disposed || !ViewModelInitialized)
                return;

            // The help command is disconnected only on an explicit Dispose, when garbageCollector
            // is false.
            if (!garbageCollector) // Dispose
            {
                if (_helpCmd != null)
                    _helpCmd.Disconnect();
            }
            if (_spGeneralVM != null)
            {
                _spGeneralVM.Dispose(garbageCollector);
            }
            if (_chartFormatVM != null)
            {
                _chartFormatVM.Dispose(garbageCollector);
            }
            if (_chartAxesVM != null)
            {
                _chartAxesVM.Dispose(garbageCollector);
            }
            // this should be the last line
            base.Dispose(garbageCollector);
        }

        public ICommand ShowHelpCmd
        {
            get { return _helpCmd; }
        }

        public int SelectedPageIndex
        {
            get
            {
                return _selectedPageIndex;
            }
            set
            {
                // SetProperty returns false when the value is unchanged, and ActivePage is then
                // left as it is. For example, setting 2 after 0 makes _chartFormatVM the active
                // page.
                if (!SetProperty(ref _selectedPageIndex, value, () => SelectedPageIndex))
                    return;

                // An index past the last page, or -1 for no selection, is still stored, but
                // ActivePage keeps its current page.
                if (value < 0 || value >= _children.Count)
                    return;

                ActivePage = _children.ElementAt(value);
            }
        }

        public ChartViewModelBase ActivePage
        {
            get
            {
                return _activePage;
            }
            set
            {
                SetProperty(ref _activePage, value, () => ActivePage);
            }
        }
    }
}
