/*
 * Builds the replica log property page. InitializeAsync finds the page's replica through the base
 * class, fetches all of its log entries as one property set, and wraps each entry in a
 * ReplicaLogItemViewModel keyed by its log id. ReplicaLogItems exposes those items through WPF's
 * default collection view. Each change to ShowAllLogMessages, NumberDaysAgo or SelectedResultType
 * reinstalls a filter that reads all three. FilterLog, run through FilterLogCommand, maps the All
 * label to an empty selection and keeps IsFilterSet in step with it.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Replica
{
    /// <summary>
    /// _replicaVM is inherited from ReplicaPropertyPageBase, whose InitializeAsync takes the first
    /// ReplicaViewModel found in the page's Data.
    /// </summary>
    internal class ReplicaLogViewModel : ReplicaPropertyPageBase
    {
        #region Private Properties

        string _name;
        ObservableCollection<ReplicaLogItemViewModel> _replicaLogItems;
        ICollectionView _replicaLogItemsView;
        private IReplicaLogExternalDependencyModel _externalDependencyModel;
        /// <summary>
        /// A value of zero or less turns off the date limit in the filter.
        /// </summary>
        private int _numberDaysAgo = 7;

        private ObservableCollection<string> _logResultTypes;
        /// <summary>
        /// An empty string means no filtering by result type. It matches the first entry of
        /// ResultTypes.
        /// </summary>
        private string _selectedResultType = string.Empty;
        /// <summary>
        /// False by default, so the date limit applies from the start.
        /// </summary>
        private bool _showAllLogMessages;
        /// <summary>
        /// Only FilterLog writes this, and the filter itself never reads it.
        /// </summary>
        private bool _isFilterSet;

        readonly private RelayCommand _filterLogCommand;

        #endregion

        #region Constructor

        public ReplicaLogViewModel()
        {
            // The command parameter is turned into text with ToString and passed to FilterLog. The
            // command can always run.
            _filterLogCommand = new RelayCommand(x => FilterLog(x.ToString()), () => { return true; });
        }

        #endregion

        #region Public Methods

        protected override async Task InitializeAsync()
        {
            try
            {
                // The page stays disabled until every log item has been added. An early return or
                // an exception leaves it disabled.
                this.IsEnabled = false;
                this.IsModified = false;

                // Each call starts a new collection.
                _replicaLogItems = new ObservableCollection<ReplicaLogItemViewModel>();

                // The base initialization runs only when no replica has been found yet. The second
                // check stops quietly when Data holds no ReplicaViewModel.
                if (_replicaVM == null)
                    await base.InitializeAsync();
                if (_replicaVM == null)
                    return;

                // This writes the field through SetProperty instead of the Name setter. That
                // raises the change without setting IsModified, so loading the name does not mark
                // the page as edited.
                SetProperty(ref _name, _replicaVM.Name, () => Name);

                // create the list of replica log items to show in the UI

                INativePropertySet replicaLogItemsPropertySetSet = 
                    await ExternalDependencyModel.FetchReplicaLogItemsFromItemInfoAsync(_replicaVM.ParentItemInfo, _replicaVM.Guid);
                // Each key and value pair is one log entry. The key is the log id as text,
                // converted with Convert.ToInt64, and the value is the entry's own property set. A
                // value that is not an INativePropertySet becomes null, and the item's constructor
                // then returns early, leaving its date, operation and code at their defaults.
                for (int i = 0; i < replicaLogItemsPropertySetSet.Count(); i++)
                {
                    replicaLogItemsPropertySetSet.GetKeyValue(i, out string key, out object value);
                    
                    _replicaLogItems.Add(new ReplicaLogItemViewModel(_replicaVM, Convert.ToInt64(key), value as INativePropertySet));
                }

                this.IsEnabled = true;
            }
            catch (Exception ex)
            {
                // The trace lines mark where the message starts and ends in the trace output, and
                // then the user sees the same text in a message box.
                Trace.WriteLine("--- ReplicaProperties : ReplicaLogViewModel : begin ---");
                Trace.WriteLine(ex.Message);
                Trace.WriteLine("--- ReplicaProperties : ReplicaLogViewModel : end ---");

                DialogManager.ShowMessageBox(LocalResources.DistributedGeodatabase.Error_FetchReplicaLogItems + "\n\n" + ex.Message, LocalResources.DistributedGeodatabase.Error,
                                               MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Show all replica log entries
        /// </summary>
        public bool ShowAllLogMessages
        {
            get
            {
                return _showAllLogMessages;
            }
            set
            {
                // The filter is reinstalled only when the value actually changes.
                if (SetProperty(ref _showAllLogMessages, value, () => ShowAllLogMessages))
                {
                    UpdateReplicaLogItemsFilter();
                }
            }
        }
        
        /// <summary>
        /// Number of days back from today to show
        /// </summary>
        public int NumberDaysAgo
        {
            get
            {
                return _numberDaysAgo;
            }
            set
            {
                if (SetProperty(ref _numberDaysAgo, value, () => NumberDaysAgo))
                {
                    UpdateReplicaLogItemsFilter();
                }
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (SetProperty(ref _name, value, () => Name))
                {
                    // Only assignments through this setter mark the page as modified, and
                    // InitializeAsync does not use it.
                    IsModified = true;
                }
            }
        }

        /// <summary>
        /// Call to database server for extra information
        /// </summary>
        public IReplicaLogExternalDependencyModel ExternalDependencyModel
        {
            get
            {
                // Creates the default model on first read. It can be replaced before
                // InitializeAsync runs.
                if (_externalDependencyModel == null)
                    _externalDependencyModel = new ReplicaLogExternalDependencyModel();
                return _externalDependencyModel;
            }
            set => _externalDependencyModel = value;
        }

        /// <summary>
        /// A collection of replica log items, with properties: LogId, LogDate, SynchronizationType and ReconcileError
        /// </summary>
        public ICollectionView ReplicaLogItems
        {
            // The first read fetches WPF's default view over _replicaLogItems, which is the same
            // view for that collection wherever it is asked for. The field is assigned before
            // UpdateReplicaLogItemsFilter runs because that method reads this property itself.
            // Without that order the getter would call itself again and again.
            get
            {
                if (_replicaLogItemsView == null)
                {
                    _replicaLogItemsView = CollectionViewSource.GetDefaultView(_replicaLogItems);
                    // Returning here leaves the filter unset, and the next read tries again.
                    if (_replicaLogItemsView == null)
                        return _replicaLogItemsView;

                    UpdateReplicaLogItemsFilter();
                }

                return _replicaLogItemsView;
            }
        }

        /// <summary>
        /// A collection of replica history types
        /// </summary>
        public ObservableCollection<string> ResultTypes
        {
            // The list is built once. Its first entry, the empty string, stands for no filter. The
            // other five are resource labels that ReplicaLogItemViewModel.ErrorCodeDisplay also
            // returns, so a selection can equal an item's label.
            get
            {
                if (_logResultTypes == null)
                {
                    _logResultTypes = new ObservableCollection<string>();

                    _logResultTypes.Add(string.Empty);
                    _logResultTypes.Add(LocalResources.DistributedGeodatabase.Success);
                    _logResultTypes.Add(LocalResources.DistributedGeodatabase.ReconciledFailed);
                    _logResultTypes.Add(LocalResources.DistributedGeodatabase.SynchronizeFailed);
                    _logResultTypes.Add(LocalResources.DistributedGeodatabase.Conflict);
                    _logResultTypes.Add(LocalResources.DistributedGeodatabase.SystemError);
                }

                return _logResultTypes;
            }
        }

        /// <summary>
        /// Is a history filter set
        /// </summary>
        public bool IsFilterSet
        {
            get
            {
                return _isFilterSet;
            }
            set
            {
                SetProperty(ref _isFilterSet, value, () => IsFilterSet);
            }
        }

        /// <summary>
        /// Only show replica log messages that resulted in a particular type
        /// </summary>
        public string SelectedResultType
        {
            get
            {
                return _selectedResultType;
            }
            set
            {
                if (SetProperty(ref _selectedResultType, value, () => SelectedResultType))
                {
                    UpdateReplicaLogItemsFilter();
                }
            }
        }

        /// <summary>
        /// Assigning Filter makes the view run it again over every item. The lambda reads the three
        /// properties each time it runs, so reassigning it after each change is what applies the
        /// new values.
        /// </summary>
        private void UpdateReplicaLogItemsFilter()
        {
            // Make sure the filter is assigned after control construction
            if (ReplicaLogItems == null)
                return;

            try
            {
                // Set the list of replica log items

                ReplicaLogItems.Filter = obj =>
                {
                    // get the replica log item from the inherited view
                    ReplicaLogItemViewModel item = obj as ReplicaLogItemViewModel;

                    // don't return the replica if we are not showing the replica logs in general
                    if (!ShowAllLogMessages)
                    {
                        if (item == null)
                            return false;

                        // check for dates
                        if (NumberDaysAgo > 0)
                        {
                            // With NumberDaysAgo 7, the cutoff is midnight seven days before
                            // today. An entry from eight days ago is hidden and one from earlier
                            // today is kept. When ShowAllLogMessages is on, this date check is
                            // skipped entirely.
                            if (item.LogDate < DateTime.Today.AddDays(-NumberDaysAgo))
                                return false;
                        }
                    }

                    // check for messages types

                    // a property status was selected
                    if (SelectedResultType != string.Empty && item.ErrorCodeDisplay != SelectedResultType)
                        return false;

                    // Reached when the entry passes the date check, or that check was skipped, and
                    // also matches the selected type. The type check applies in both modes.
                    return true;
                };
            }
            catch
            {
            }
        }
        #endregion

        #region Commands

        public ICommand FilterLogCommand
        {
            get { return _filterLogCommand; }
        }

        public void FilterLog(string FilterType)
        {
            // The All label clears the selection. Any other string becomes the type to match, so a
            // string that no item's ErrorCodeDisplay returns hides every entry.
            if (FilterType == LocalResources.DistributedGeodatabase.All)
            {
                SelectedResultType = string.Empty;
            }
            else
            {
                SelectedResultType = FilterType;
            }
            // IsFilterSet is true exactly when a non-empty type is selected.
            IsFilterSet = (SelectedResultType != string.Empty);
        }

        #endregion
    }
}
