using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.Configuration.ViewModels
{
    /// <summary>
    /// A tab of the alerting dock pane (raised alerts, condition schedules): its header, the view of its list filtered by
    /// the alert type and the search text, and its set up (once, with the dock pane that holds it) and activation.
    /// </summary>
    internal abstract class AlertsTabViewModel : PropertyChangedBase
    {
        protected bool _initialized;
        protected AlertingDockPaneViewModel _parentVM;

        private string _name;
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public ICollectionView CollectionView { get; protected set; }

        private string _currentAlertTypeFilter = "All";
        /// <summary>The tool name of the conditions whose alerts are listed; "All" lists every alert.</summary>
        public string CurrentAlertTypeFilter
        {
            get => _currentAlertTypeFilter;
            set
            {
                SetProperty(ref _currentAlertTypeFilter, value);
                CollectionView?.Refresh();
            }
        }

        private string _searchText = string.Empty;
        public string SearchText
        {
            get => _searchText;
            set
            {
                SetProperty(ref _searchText, value);
                CollectionView?.Refresh();
            }
        }

        /// <summary>Sets the tab up with the dock pane that holds it.</summary>
        public virtual Task InitializeAsync(object parent) => Task.CompletedTask;

        /// <summary>Runs when the tab is shown.</summary>
        public virtual Task ActivateAsync() => Task.CompletedTask;
    }
}
