/*
 * Loads the client-data keys stored for a knowledge graph data connection and shows them in a
 * sorted, filterable list split by group header rows. Users can check keys to delete them, or open
 * a single checked key for viewing. InitializeAsync fills _keys. RefreshCollection then flattens
 * the sorted and filtered default view _keysView into _groupedDisplayKeys, where each
 * DisplayGrouping is followed by the DisplayKey rows it heads. Check state flows both ways between
 * keys and headers through PropertyChanged handlers guarded by reentrancy counters, while
 * CheckedCount tracks checked keys and enables the commands. Changing grouping, sort direction or
 * filter rebuilds the flat list.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// Represents the view model for managing default layer properties in a data store.
    /// </summary>
    internal class ManageDefaultLayerPropertiesViewModel : ViewModelBase
    {
        /// <summary>
        /// _keys_LOCK guards _keys; _groupedDisplayKeys_LOCK guards the flat grouped list and is
        /// also given to the binding helper, so the view reads the list under that same lock.
        /// </summary>
        private object _keys_LOCK = new object();
        private BulkObservableCollection<DisplayKey> _keys = new BulkObservableCollection<DisplayKey>();
        private object _groupedDisplayKeys_LOCK = new object();
        private CollectionBindingHelper _groupedDisplayKeys_collectionBindingHelper = new CollectionBindingHelper();
        private BulkObservableCollection<object> _groupedDisplayKeys = new BulkObservableCollection<object>();
        private CIMDataConnection _dataConnection;
        /// <summary>
        /// When this counter is above zero, a key handler is already running, so key notifications
        /// raised from inside it are ignored instead of recursing.
        /// </summary>
        private int _handling_displayKey_PropertyChanged = 0;
        /// <summary>
        /// True while a group header pushes its state down to its keys; the key handler then only
        /// adjusts CheckedCount and does not write back to headers.
        /// </summary>
        private bool _performCountOnly = false;
        private int _handling_displayGrouping_PropertyChanged = 0;
        /// <summary>
        /// Default view over _keys. It carries the sort descriptions and the filter, and its
        /// enumeration order decides the order of the grouped list.
        /// </summary>
        private readonly ListCollectionView _keysView;
        /// <summary>
        /// Number of checked keys; the delete command needs at least one, and the view command
        /// needs exactly one.
        /// </summary>
        private int _checkedCount;
        private string _filterText;
        private RelayCommand _deleteLayerPropertiesCommand;
        private RelayCommand _groupByCommand;
        private RelayCommand _sortCommand;
        /// <summary>
        /// Applied to every sort description; the default value is Ascending.
        /// </summary>
        private System.ComponentModel.ListSortDirection _sortDirection;
        private KeysGroupBy _keysGroupBy;
        private RelayCommand _viewLayerPropertiesCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManageDefaultLayerPropertiesViewModel"/> class.
        /// </summary>
        /// <param name="dataConnection">The data connection.</param>
        public ManageDefaultLayerPropertiesViewModel(CIMDataConnection dataConnection)
        {
            _dataConnection = dataConnection;

            // The as cast gives null if the default view is not a ListCollectionView; every method
            // that uses _keysView checks for null and then does nothing.
            _keysView = System.Windows.Data.CollectionViewSource.GetDefaultView(_keys) as ListCollectionView;

            // This initial sort matches grouping by type; the refresh is skipped because no keys
            // are loaded yet.
            SetSorting(new string[] { "TypeName", "Component_SubComponent" }, doNotRefresh: true);
        }

        /// <summary>
        /// Asynchronously initializes the view model by loading layer property keys from the data connection.
        /// </summary>
        public async Task InitializeAsync()
        {
            // Without a connection the list is left as it is.
            if (_dataConnection == null)
                return;

            // Any failure while reading keys is reported and yields null, which becomes an empty
            // array, so the list is cleared.
            var allKeys = await QueuedTask.Run(() =>
            {
                try
                {
                    return KnowledgeGraphModule.KnowledgeGraphService.GetAllClientDataKeys(_dataConnection.ToXml());
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, Properties.Resources.Error);
                    return null;
                }
            }) ?? Array.Empty<string>();

            // must do the add on the UI thread for quicker UI perf. This allows the CollectionView to 
            // do preprocessing on the UI thread (like create the fields, sortings...) - rather than put all that
            // work on the collectionview sync thread for later.
            await Utilities.ThreadHelper.RunOnUIThread(() =>
            {
                try
                {
                    // Clearing the filter first means the reloaded list shows every key; the
                    // setter also rebuilds the grouped list, at that point still from the old
                    // keys.
                    FilterText = null;

                    lock (_keys_LOCK)
                    {
                        try
                        {
                            // suspend notifications - the BulkObservableCollection merges notifications to
                            // remove performance problems with lots of events
                            _keys.IsNotificationSuspended = true;

                            _keys.Clear();
                            // The count is reset together with the clear because every newly
                            // created key starts unchecked.
                            CheckedCount = 0;

                            foreach (string key in allKeys)
                            {
                                var dk = new DisplayKey(key);
                                // Subscribing each key lets a check change update CheckedCount and
                                // the state of its group header.
                                dk.PropertyChanged += displayKey_PropertyChanged;
                                _keys.Add(dk);
                            }
                        }
                        finally
                        {
                            // Resuming in finally keeps the collection from staying silent after
                            // an exception while adding keys.
                            _keys.IsNotificationSuspended = false;
                        }
                    }
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, Properties.Resources.Error);
                }

                // This runs even after a failure above, so the grouped list always reflects
                // whatever _keys currently holds.
                RefreshCollection();
            });
        }

        private void RefreshCollection()
        {
            if (_keysView == null)
                return;

            var keysList = new List<DisplayKey>();
            // The sorted, filtered view is enumerated on the UI thread and copied into a plain
            // list, so the grouping below works from that order.
            Utilities.ThreadHelper.RunOnUIThread(() =>
            {
                foreach (DisplayKey keyView in _keysView)
                {
                    keysList.Add(keyView as DisplayKey);
                }
            });

            // group by the first one
            var firstKey = keysList.FirstOrDefault();

            var groupKey = GetGroupKey(firstKey);

            try
            {
                lock (_groupedDisplayKeys_LOCK)
                {
                    _groupedDisplayKeys.IsNotificationSuspended = true;

                    _groupedDisplayKeys.Clear();

                    createGroup();

                    foreach (DisplayKey keyView in keysList)
                    {
                        var newGroupKey = GetGroupKey(keyView);
                        // A new header is added each time the group key differs from the previous
                        // key's. This groups correctly only because the sort puts the grouping
                        // property first. Example: grouped by type with keys A/Map, A/LinkChart
                        // and B/Map, the list becomes header A, two keys, header B, one key.
                        if (newGroupKey != groupKey)
                        {
                            groupKey = newGroupKey;
                            createGroup();
                        }

                        _groupedDisplayKeys.Add(keyView);
                    }
                }
            }
            finally
            {
                // Resumed in finally so the merged notifications still reach the view when an
                // exception occurs.
                _groupedDisplayKeys.IsNotificationSuspended = false;
            }

            void createGroup()
            {
                // A grouping mode that yields no name adds no headers, so the list stays flat.
                if (string.IsNullOrWhiteSpace(groupKey))
                    return;

                var d = new DisplayGrouping(groupKey);
                d.PropertyChanged += displayGrouping_PropertyChanged;
                _groupedDisplayKeys.Add(d);
            }
        }
        private string GetGroupKey(DisplayKey key)
        {
            if (key == null)
                return null;

            // Type groups by the first key segment and View by the localized component; any other
            // mode turns grouping off.
            switch (KeysGroupBy)
            {
                case KeysGroupBy.Type:
                    return key.TypeName;
                case KeysGroupBy.View:
                    return key.Component;
                default:
                    return null;
            }
        }
        private void displayKey_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Key changes made while one key is being handled, such as Ctrl-click propagation, are
            // ignored here; that path counts them itself in SetIsCheckedAndCount.
            if (0 < _handling_displayKey_PropertyChanged)
                return;
            _handling_displayKey_PropertyChanged++;
            try
            {
                HandleDisplayKeyPropertyChanged(sender as DisplayKey, e);
            }
            finally
            {
                _handling_displayKey_PropertyChanged--;
            }
        }
        private void HandleDisplayKeyPropertyChanged(DisplayKey displayKey, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(displayKey.IsChecked))
            {
                var isChecked = displayKey.IsChecked;

                // Changes another key only when its value differs. It adjusts the count itself
                // because that key's own notification is suppressed by the reentrancy counter.
                void SetIsCheckedAndCount(DisplayKey dk)
                {
                    if (dk.IsChecked != isChecked)
                    {
                        dk.IsChecked = isChecked;
                        if (isChecked)
                            CheckedCount++;
                        else
                            CheckedCount--;
                    }
                }

                // Each IsChecked notification is a flip, so adding or subtracting one keeps the
                // count exact for the key that raised the event.
                if (isChecked)
                    CheckedCount++;
                else
                    CheckedCount--;

                // With Ctrl held, the whole group follows the clicked key: the code walks back to
                // the header, then forward to the next header.
                if (!_performCountOnly && KeyboardHelpers.IsControlDown())
                {
                    lock (_groupedDisplayKeys_LOCK)
                    {
                        var index = _groupedDisplayKeys.IndexOf(displayKey);

                        // make all previous keys IsChecked (up to the next group)
                        for (int i = index; 0 <= i; i--)
                        {
                            if (_groupedDisplayKeys[i] is DisplayGrouping g)
                            {
                                // The header is set with the group counter raised, so its handler
                                // does not push the value back down to the keys.
                                _handling_displayGrouping_PropertyChanged++;
                                g.IsChecked = isChecked;
                                _handling_displayGrouping_PropertyChanged--;
                                break;
                            }
                            else if (_groupedDisplayKeys[i] is DisplayKey dk)
                            {
                                SetIsCheckedAndCount(dk);
                            }
                        }

                        // make all next keys IsChecked (up to the next group)
                        for (int i = index + 1; i < _groupedDisplayKeys.Count; i++)
                        {
                            if (_groupedDisplayKeys[i] is DisplayGrouping g)
                                break;

                            if (_groupedDisplayKeys[i] is DisplayKey dk)
                                SetIsCheckedAndCount(dk);
                        }
                    }
                }
                else if (!_performCountOnly)
                {
                    lock (_groupedDisplayKeys_LOCK)
                    {
                        // Without Ctrl, only the header above the key is recomputed from its
                        // members.
                        var index = _groupedDisplayKeys.IndexOf(displayKey);

                        // set the check state of this keys display group
                        // (find the previous grouping and call UpdateGroupingIsChecked on that)
                        for (int i = index - 1; 0 <= i; i--)
                        {
                            if (_groupedDisplayKeys[i] is DisplayGrouping g)
                            {
                                UpdateGroupIsChecked(g);
                                break;
                            }
                        }
                    }
                }
            }
        }
        private void UpdateGroupIsChecked(DisplayGrouping displayGrouping)
        {
            // A null argument recomputes every header; it is used after the list is rebuilt. The
            // nested call takes the same lock again, which Monitor allows on the same thread.
            if (displayGrouping == null)
            {
                lock (_groupedDisplayKeys_LOCK)
                {
                    foreach (var gk in _groupedDisplayKeys)
                    {
                        if (gk is DisplayGrouping g)
                            UpdateGroupIsChecked(g);
                    }
                }
                return;
            }

            lock (_groupedDisplayKeys_LOCK)
            {
                var index = _groupedDisplayKeys.IndexOf(displayGrouping);

                // compute the IsChecked for this group
                // (if all the keys in the group are checked, it is checked; if none are checked it is not)
                bool? isChecked = default;
                bool first = true;

                for (int i = index + 1; i < _groupedDisplayKeys.Count; i++)
                {
                    if (_groupedDisplayKeys[i] is DisplayGrouping g)
                        break;

                    if (_groupedDisplayKeys[i] is DisplayKey dk)
                    {
                        if (first)
                        {
                            isChecked = dk.IsChecked;
                            first = false;
                        }
                        else
                        {
                            if (isChecked != dk.IsChecked)
                            {
                                isChecked = null;
                                break;
                            }
                        }
                    }
                }

                // The counter keeps this computed value from being pushed down to the keys by the
                // header handler.
                _handling_displayGrouping_PropertyChanged++;
                displayGrouping.IsChecked = isChecked;
                _handling_displayGrouping_PropertyChanged--;
            }
        }
        private void displayGrouping_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Header changes made while a header is being handled, or set by the key logic with
            // the counter raised, are ignored here.
            if (0 < _handling_displayGrouping_PropertyChanged)
                return;
            _handling_displayGrouping_PropertyChanged++;
            try
            {
                HandleDisplayGroupingPropertyChanged(sender as DisplayGrouping, e);
            }
            finally
            {
                _handling_displayGrouping_PropertyChanged--;
            }
        }
        private void HandleDisplayGroupingPropertyChanged(DisplayGrouping displayGrouping, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(displayGrouping.IsChecked))
            {
                try
                {
                    // While this flag is set, key handlers only adjust CheckedCount, so the keys
                    // do not recompute this header midway through the update.
                    _performCountOnly = true;

                    // With Ctrl held, the header's state is copied to every header and every key
                    // in the list, across all groups. The other headers do not react, because the
                    // group counter is already raised. A mixed (null) state unchecks keys, since
                    // GetValueOrDefault returns false.
                    if (KeyboardHelpers.IsControlDown())
                    {
                        lock (_groupedDisplayKeys_LOCK)
                        {
                            foreach (var gk in _groupedDisplayKeys)
                            {
                                if (gk is DisplayGrouping dg)
                                    dg.IsChecked = displayGrouping.IsChecked;
                                else if (gk is DisplayKey dk)
                                    dk.IsChecked = displayGrouping.IsChecked.GetValueOrDefault();
                            }
                        }
                    }
                    else
                    {
                        ForEachDisplayKey(displayGrouping, (dk) =>
                        {
                            dk.IsChecked = displayGrouping.IsChecked.GetValueOrDefault();
                        });
                    }
                }
                finally
                {
                    _performCountOnly = false;
                }
            }
            else if (e.PropertyName == nameof(displayGrouping.IsExpanded))
            {
                // Collapsing a header hides its keys by clearing Visible, and expanding shows them
                // again.
                ForEachDisplayKey(displayGrouping, (dk) =>
                {
                    dk.Visible = displayGrouping.IsExpanded;
                });
            }
        }
        private void ForEachDisplayKey(DisplayGrouping displayGrouping, Action<DisplayKey> action)
        {
            lock (_groupedDisplayKeys_LOCK)
            {
                // A header's members are the items after it, up to the next header or the end of
                // the list.
                var startIndex = _groupedDisplayKeys.IndexOf(displayGrouping) + 1;
                for (int i = startIndex; i < _groupedDisplayKeys.Count; i++)
                {
                    if (_groupedDisplayKeys[i] is DisplayGrouping)
                        break;

                    if (_groupedDisplayKeys[i] is DisplayKey dk)
                        action(dk);
                }
            }
        }

        public BulkObservableCollection<object> GroupedDisplayKeys
        {
            get
            {
                // the view may unsubscribe and subscribe multiple times for the same thread/viewmodel
                _groupedDisplayKeys_collectionBindingHelper.EnableCollectionSynchronization(_groupedDisplayKeys, _groupedDisplayKeys_LOCK);

                return _groupedDisplayKeys;
            }
        }
        internal void SetSorting(IEnumerable<string> propertyNames, bool doNotRefresh = false)
        {
            if (_keysView == null)
                return;

            // Null or empty names reuse the current sort properties, so a change of direction
            // keeps the same order of properties.
            if (propertyNames == null || !propertyNames.Any())
                propertyNames = _keysView.SortDescriptions.Select(sd => sd.PropertyName).ToArray();

            _keysView.SortDescriptions.Clear();

            foreach (var propertyName in propertyNames)
                _keysView.SortDescriptions.Add(new System.ComponentModel.SortDescription(propertyName, _sortDirection));

            // The direction stored in _sortDirection applies to every property listed.
            if (!doNotRefresh)
                RefreshCollection();
        }
        public int CheckedCount
        {
            get => _checkedCount;
            set => SetProperty(ref _checkedCount, value, nameof(CheckedCount));
        }
        public string FilterText
        {
            get => _filterText;
            set
            {
                SetProperty(ref _filterText, value, nameof(FilterText));

                if (_keysView == null)
                    return;

                // Only TypeName is matched, ignoring case under the current culture; a null or
                // whitespace filter removes filtering entirely.
                _keysView.Filter = string.IsNullOrWhiteSpace(_filterText) ? null : (item) => (item as DisplayKey).TypeName.Contains(value, StringComparison.CurrentCultureIgnoreCase);
                RefreshCollection();
                // Headers are rebuilt unchecked, so their state is recomputed here from the keys
                // that remain.
                UpdateGroupIsChecked(null);
            }
        }

        /// <summary>
        /// Gets the command to delete layer properties associated with specified layer keys.
        /// </summary>
        public ICommand DeleteLayerPropertiesCommand
        {
            get
            {
                return _deleteLayerPropertiesCommand ??= new RelayCommand(() =>
                {
                    string[] layerKeys = null;
                    // Keys are read from the grouped list, so only checked keys currently shown
                    // can be deleted; the array is taken under the lock before any prompt appears.
                    lock (_groupedDisplayKeys_LOCK)
                    {
                        var keys = _groupedDisplayKeys.Where((gk) => gk is DisplayKey dk && dk.IsChecked).Cast<DisplayKey>().Select((k) => k.Key);
                        layerKeys = keys.ToArray();
                    }

                    if (layerKeys == null || layerKeys.Length == 0)
                        return;

                    var messageBoxResult = MessageBoxResult.None;
                    // Test mode answers Yes without showing the confirmation.
                    if (FrameworkApplication.TestMode)
                    {
                        messageBoxResult = MessageBoxResult.Yes;
                    }
                    else
                    {
                        messageBoxResult = MessageBox.Show(Properties.Resources.SaveDefaultLayerPropsPrompt + Environment.NewLine + Environment.NewLine + Properties.Resources.ConfirmContinue, Properties.Resources.DeleteDefaultLayerProps, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                    }

                    if (messageBoxResult != MessageBoxResult.Yes)
                        return;

                    // Deletion runs on the queued task without being awaited, and its errors go to
                    // a message box. The following InitializeAsync reloads the keys, which resets
                    // every check and the count.
                    _ = QueuedTask.Run(async () =>
                    {
                        try
                        {
                            KnowledgeGraphModule.KnowledgeGraphService.DeleteClientData(_dataConnection.ToXml(), layerKeys);
                            await InitializeAsync();
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.Message, Properties.Resources.Error);
                        }
                    });
                },
                 () => 0 < CheckedCount);
            }
        }
        public ICommand GroupByCommand
        {
            get
            {
                return _groupByCommand ??= new RelayCommand((o) =>
                {
                    if (o is KeysGroupBy g)
                    {
                        switch (g)
                        {
                            case KeysGroupBy.Type:
                                // The grouping property is sorted first so RefreshCollection can
                                // split groups between neighbouring keys. The refresh is skipped
                                // here because the KeysGroupBy setter rebuilds once the mode
                                // changes.
                                SetSorting(new string[] { "TypeName", "Component_SubComponent" }, doNotRefresh: true);
                                break;
                            case KeysGroupBy.View:
                                SetSorting(new string[] { "Component", "TypeName_SubComponent" }, doNotRefresh: true);
                                break;
                            default:
                                break;
                        }

                        // Any other mode leaves the sort unchanged but is still stored.
                        KeysGroupBy = g;
                    }
                },
                 () => true);
            }
        }
        public ICommand SortCommand
        {
            get
            {
                return _sortCommand ??= new RelayCommand((o) =>
                {
                    if (o is System.ComponentModel.ListSortDirection direction)
                    {
                        // SetSorting(null) reapplies the current sort properties with this
                        // direction, then rebuilds the list.
                        _sortDirection = direction;

                        SetSorting(null);
                    }
                },
                 () => true);
            }
        }
        public KeysGroupBy KeysGroupBy
        {
            get => _keysGroupBy;
            private set
            {
                // Only a real change rebuilds. New headers start expanded, so all keys are made
                // visible to match, and every header's check state is recomputed.
                if (SetProperty(ref _keysGroupBy, value, nameof(KeysGroupBy)))
                {
                    RefreshCollection();
                    MakeAllKeysVisible();
                    UpdateGroupIsChecked(null);
                }
            }
        }
        private void MakeAllKeysVisible()
        {
            lock (_keys_LOCK)
            {
                foreach (var dk in _keys)
                    dk.Visible = true;
            }
        }

        /// <summary>
        /// Gets the command to view or edit layer properties for the selected display key.
        /// </summary>
        public ICommand ViewLayerPropertiesCommand
        {
            get
            {
                return _viewLayerPropertiesCommand ??= new RelayCommand(async () =>
                {
                    // Reads _keys rather than the grouped list. The command is enabled only when
                    // CheckedCount is one, and it opens the first checked key.
                    var keys = _keys.Where((k) => k.IsChecked).Select((k) => k.Key).ToArray();
                    if (keys.Length == 0)
                        return;

                    // The dialog's view model loads its data before the dialog is shown.
                    var dlg = new LayerPropertiesViewModel(_dataConnection, keys[0]);
                    await dlg.InitializeAsync();
                    DialogManager.ShowDialog(dlg);
                },
                 () => 1 == CheckedCount);
            }
        }
    }
}
