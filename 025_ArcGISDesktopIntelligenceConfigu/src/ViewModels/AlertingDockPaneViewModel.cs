using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Configuration.ViewModels
{
    /// <summary>
    /// The alerting dock pane (esri_icap_AlertingDockPane, which the alerting and run conditions buttons open): the raised
    /// alerts and the condition schedules, each a tab set up with the pane and activated when it is shown.
    /// </summary>
    internal class AlertingDockPaneViewModel : DockPane
    {
        public ObservableCollection<AlertsTabViewModel> Tabs { get; } = new ObservableCollection<AlertsTabViewModel>();

        private AlertsTabViewModel _selectedTab;
        public AlertsTabViewModel SelectedTab
        {
            get => _selectedTab;
            set
            {
                SetProperty(ref _selectedTab, value);
                _ = value?.ActivateAsync();
            }
        }

        protected override async Task InitializeAsync()
        {
            Tabs.Add(new AlertsViewModel());
            Tabs.Add(new ConditionRecurrenceViewModel());
            foreach (var tab in Tabs)
                await tab.InitializeAsync(this);
            SelectedTab = Tabs[0];
        }
    }
}
