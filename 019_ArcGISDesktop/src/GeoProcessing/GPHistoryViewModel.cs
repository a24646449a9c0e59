/*
 * Backs the geoprocessing history control and its second sub-tab of scheduled items. It mirrors
 * history container entries into HistoryItems, both on InitializeAsync and through the static
 * AddRemove, which runs on the UI dispatcher. Every add or remove updates per-layer reference
 * counts, and those counts drive a group of layer filters that is rebuilt on the QueuedTask
 * thread. The nested hitItem wraps one toolHistoryData, follows its progress to keep status,
 * progress and message headers current, and renders parameters, environments and messages into
 * flow documents or a web view. schItem and logItem extend hitItem for schedule entries and their
 * run logs, and the static Current (the last constructed instance) ties the static helpers and
 * nested items to one view model.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core.History;
using ArcGIS.Desktop.Internal.Core.Operations;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using ArcGIS.Desktop.Internal.GeoProcessing;
using LocalResources = ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows;

namespace ArcGIS.Desktop.GeoProcessing
{
    internal class GPHistoryViewModel : ProjectHistoryControl
    {
        #region Construction
        public static readonly string c_id = "esri_geoprocessing_history_ctrl";
        /// <summary>
        /// Shared by all instances and by the nested schedule commands; UninitializeAsync sets it
        /// to null and InitializeAsync fetches GpScheduler.Instance again.
        /// </summary>
        public static GpScheduler gpScheduler = GpScheduler.Instance;
        /// <summary>
        /// Assigned in the constructor, so AddRemove, AddRemoveFavorite, HasFavoriteItem and the
        /// schItem and logItem constructors all act on the most recently constructed view model.
        /// </summary>
        public static GPHistoryViewModel Current;

        public GPHistoryViewModel(string itemContextMenuID)
            : base(itemContextMenuID)
        {
            Current = this;

            // Drops the canceled and timed-out status filters from the base filter list, leaving
            // the others in place.
            ItemFilters.Remove(ItemFilters.FirstOrDefault(it => it.ID == "status-canceled"));
            ItemFilters.Remove(ItemFilters.FirstOrDefault(it => it.ID == "status-timedout"));
            // Every add or remove in HistoryItems adjusts the layer reference counts that back the
            // layer filter group.
            HistoryItems.CollectionChanged += HistoryItems_CollectionChanged;

            // Tool dialog validation events only mark the layer filters stale, and rebuild them
            // when filtering is active.
            commonEvent<ValidateToolDialogEvent, ValidateToolDialogEvent.ValidateToolDialogEventArgs>.Subscribe(OnUpdateFilterList, false);

            ItemContextMenuUnpinId = "esri_geoprocessing_historyItemMenuUnPin";
            ItemContextMenuId = "esri_geoprocessing_historyItemMenu";

            // Registers _locks as the lock for the scheduler collection, so WPF bindings can see
            // changes made on other threads; any such writer must hold _locks. Both fields come
            // from field initializers, so they exist before this line runs.
            BindingOperations.EnableCollectionSynchronization(_historySchedulerItems, _locks);

            // Loads HistoryScheduleTemplates.xaml from this assembly and takes its
            // HistoryScheduleControlTemplate, which becomes the content of the scheduled-items
            // tab.
            DataTemplate uf = (Application.LoadComponent(new Uri(typeof(GPHistoryViewModel).Assembly.FullName + ";component/Project/HistoryScheduleTemplates.xaml", UriKind.RelativeOrAbsolute)) as ResourceDictionary)["HistoryScheduleControlTemplate"] as DataTemplate;
            // Sub-tab 0 is the plain history list with the default template, and sub-tab 1 is the
            // scheduler; CanRemove depends on this index order.
            _sub_tabs_controls = new List<ProjectHistoryControl.SubTabItem>()
            {
                new ProjectHistoryControl.SubTabItem() { _icon= "GeoprocessingHistory24", ToolTip= LocalResources.GpResources.HistoryItems, ContentTemplate=null },
                new ProjectHistoryControl.SubTabItem() { _icon= "GenericCalendar24", ToolTip=LocalResources.GpResources.ScheduledItems, ContentTemplate=uf }
            };
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Only Add and Remove actions change the reference counts; Replace, Move and Reset leave
        /// _lyr_ref as it is. Entries that are not hitItem are skipped by OfType, and a null entry
        /// passes null data, which handle_lyr_name ignores.
        /// </summary>
        private void HistoryItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            IEnumerable<hitItem> vitems = null;
            bool add = false;
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                vitems = e.NewItems.OfType<hitItem>();
                add = true;
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                vitems = e.OldItems.OfType<hitItem>();
            }

            if (vitems != null)
            {
                foreach (hitItem x in vitems)
                {
                    handle_lyr_name(x?.historyData, add); 
                }
            }
        }

        /// <summary>
        /// Sets the item's IsFavorite flag and keeps Current's favorites list in step without
        /// adding duplicates. Any exception is swallowed, and whatever was done before it stays
        /// done.
        /// </summary>
        internal static void AddRemoveFavorite(IHistoryItem item, bool add)
        {
            try
            {
                (item as HistoryItem).IsFavorite = add;
                var favorites = Current.HistoryFavoriteItems;
                if (add)
                {
                    if (!favorites.Contains(item))
                        favorites.Add(item);
                }
                else
                {
                    if (favorites.Contains(item))
                        favorites.Remove(item);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Checks membership in the favorites list of the current instance only.
        /// </summary>
        internal static bool HasFavoriteItem(IHistoryItem item)
        {
            return Current.HistoryFavoriteItems.Contains(item);
        }

#pragma warning disable
        /// <summary>
        /// Any validation marks the layer filters stale. They are rebuilt and reapplied at once
        /// only while filtering is on and at least one layer filter is enabled; otherwise the
        /// rebuild waits for the filter panel to open.
        /// </summary>
        private void OnUpdateFilterList(ValidateToolDialogEvent.ValidateToolDialogEventArgs a)
        {
            _filter_dirty = true;

            if (IsFilterApplied)
            {
                if ((from it in ItemFilters where (it.GroupName == filter_group) && it.Enabled select it).Any())
                    update_filters(apply_filets: true);
            }
        }
#pragma warning restore

        /// <summary>
        /// True only for input parameters of a layer-like type. The subtype wins over the base type
        /// when present. For example, an input with type "GPFeatureLayer" and no subtype counts,
        /// while the same parameter marked as output does not.
        /// </summary>
        private static bool has_layer(toolHistoryData.param_info p, string type = null)
        {
            if (p.isOutput)
                return false;

            if (string.IsNullOrEmpty(type))
                type = string.IsNullOrEmpty(p.subDType) ? p.type : p.subDType;

            if (type == "GPFeatureLayer" ||
                type == "GPRasterLayer" ||
                type == "GPNALayer" ||
                type == "GPSAGeoData")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Counts how many history items reference each layer parameter value. Example: two items
        /// use input "Roads", so after both adds the count is 2. Removing one leaves 1 with no
        /// other effect; removing the second deletes the key and marks filters stale. A value seen
        /// for the first time is added with count 1 and also marks them stale.
        /// </summary>
        private void handle_lyr_name(toolHistoryData thd, bool add)
        {
            if (thd == null)
                return;

            if (_lyr_ref == null)
                _lyr_ref = new Dictionary<string, int>();

            // Only a change in the number of distinct layer values triggers an immediate rebuild
            // while filtering is on; count-only changes just leave the dirty flag set.
            int count = _lyr_ref.Count;
            foreach (var p in thd.ParamList.Where(it=> has_layer(it)))
            {
                int ct = 0;
                if (_lyr_ref.TryGetValue(p.value, out ct))
                {
                    if (add)
                        _lyr_ref[p.value] = ct + 1;
                    else
                    {
                        if ((ct - 1) == 0)
                        {
                            _filter_dirty = true;
                            _lyr_ref.Remove(p.value);
                        }
                        else
                            _lyr_ref[p.value] = ct - 1;
                    }
                }
                else
                {
                    if (add)
                    {
                        _filter_dirty = true;
                        _lyr_ref.Add(p.value, 1);
                    }
                }
            }

            if (_lyr_ref.Count != count && IsFilterApplied)
                update_filters(apply_filets: true);
        }

        protected override void OnFiltersOpen(bool open_close)
        {
            // Filters are rebuilt only when the panel opens and something changed since the last
            // rebuild, and never before layer tracking has started.
            if (!open_close || !_filter_dirty)
                return;

            if (_lyr_ref == null)
                return;

            // Passes false, so the list is rebuilt for display without reapplying the filters.
            update_filters(false);
        }

        /// <summary>
        /// Every generated layer filter carries this group name, which is how the code tells them
        /// apart from the status and other filters.
        /// </summary>
        private static string filter_group
        {
            get { return LocalResources.GpResources.toolHistory_LayersGroup; }
        }

        /// <summary>
        /// Runs as async void, so callers do not wait for it. The dirty flag is cleared before the
        /// work starts, so a change that arrives during the rebuild marks the list stale again. The
        /// keys are the tracked layer values that match a layer in at least one map. Existing group
        /// filters whose name is no longer a key are removed, and matched keys are dropped from the
        /// list, so only new names remain to be added.
        /// </summary>
        private async void update_filters(bool apply_filets)
        {
            _filter_dirty = false;
            bool altered = false;

            await QueuedTask.Run(() => {
                try
                {
                    var fl = ItemFilters;
                    var keys = (from m in GeoprocessingModule.MappingInternal.Maps
                                    from k in _lyr_ref.Keys.Where(k => (from l in m.FindLayers(k, true) select l).Any())
                                    select k).Distinct().ToList();

                    var filters = (from it in fl where (it.GroupName == filter_group) select it).ToList();
                    foreach (var filter in filters)
                    {
                        if (keys.Remove(filter.Name) == false)
                        {
                            fl.Remove(filter);
                            altered = true;
                        }
                    }

                    // Taken over the group filters as they were before removal; All is true on an
                    // empty list, so the first layer filters start enabled. If any earlier layer
                    // filter was disabled, the new ones start disabled too.
                    bool enable = (from it in filters select it.Enabled).All(p => (p == true));

                    foreach(var name in keys)
                    {
                        // The filter ID is "LID-" plus the layer name. The predicate accepts any
                        // history item whose data has a parameter of any kind whose value equals
                        // that name.
                        var hf = new HistoryItemFilter("LID-" + name, name, filter_group,
                                  (object item) =>
                                  {
                                      toolHistoryData hd = (item as HistoryItem)?.Data as toolHistoryData;
                                      if (hd == null)
                                          return false;

                                      return (hd.ParamList.Where(it => it.value == name).Any());
                                  }, false)
                        {
                            Enabled = enable
                        };

                        fl.Add(hf);
                        // A new filter only changes the result when it is enabled, so only enabled
                        // additions count as an alteration; removals always count.
                        if (enable)
                            altered = true;
                    }
                }
                catch
                {
                }
            }, TaskCreationOptions.None);

            // Runs after the queued work finishes. Filters are reapplied only when the caller
            // asked for it and the list actually changed.
            if (apply_filets & altered)
                OnApplyItemFilters();
        }

        /// <summary>
        /// Looks up the history item by ID and writes the edited description into its
        /// toolHistoryData; the work finishes synchronously.
        /// </summary>
        protected override Task SaveHistoryDescription(string id, string desc)
        {
            (HistoryItems.FirstOrDefault(i => i.ID == id).Data as toolHistoryData).set_Description(desc);
            return Task.CompletedTask;
        }


        /// <summary>
        /// Restores the shared scheduler after an earlier UninitializeAsync, then loads every entry
        /// from the history container. Each entry is wrapped as a hitItem, pinned entries are also
        /// added to favorites, and an entry that fails to load is skipped.
        /// </summary>
        protected override Task InitializeAsync()
        {
            if (gpScheduler == null)
                gpScheduler = GpScheduler.Instance;

            if (_sync_once)
            {
                _sync_once = true;
                HistoryContainer hc = GeoprocessingModule.GetHistoryContainer(false);
                if (hc != null)
                {
                    foreach (HistoryProjectItem p in hc)
                    {
                        try
                        {
                            hitItem vitem = new hitItem(this, p.HistoryData);
                            if (p.HistoryData.favoritePin)
                                HistoryFavoriteItems.Add(vitem);
                            // Adding to HistoryItems raises HistoryItems_CollectionChanged, which
                            // counts this item's layer inputs.
                            HistoryItems.Add(vitem);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Entry point for outside history changes. It does nothing when there is no instance or
        /// while RemoveItemsAsync has suspended updates. The collection work runs on the UI
        /// dispatcher. An empty remove_id adds data unless an item with the same ID is already
        /// shown; otherwise the item with ID remove_id is removed and data is not used.
        /// </summary>
        internal static async void AddRemove(toolHistoryData data, string remove_id)
        {
            if (Current == null || Current._suspended)
                return;

            await Application.Current.Dispatcher.InvokeAsync(() => {
                try
                {
                    // Checked again because the dispatcher runs this later, when the instance may
                    // no longer exist.
                    if (Current == null)
                        return;

                    ObservableCollection<IHistoryItem> history = Current.HistoryItems;
                    ObservableCollection<IHistoryItem> favoriteHistory = Current.HistoryFavoriteItems;

                    if (string.IsNullOrEmpty(remove_id))
                    {
                        if (!(from it in history where it.ID == data.id select it).Any())
                        {
                            hitItem hit = new hitItem(Current, data);
                            history.Add(hit);

                            if ((data.favoritePin))
                                favoriteHistory?.Add(hit);
                        }
                    }
                    else
                    {
                        // SingleOrDefault throws if two items share the ID, and the catch below
                        // then ends the call without a change.
                        var i = (from it in history where it.ID == remove_id select it).SingleOrDefault();

                        if (i != null)
                            history.Remove(i);
                    }
                }
                catch
                {
                }
            });
        }

        /// <summary>
        /// Maps each layer parameter value to the number of history items using it. It is null
        /// until the first item is handled and after UninitializeAsync.
        /// </summary>
        private Dictionary<string, int> _lyr_ref;
        /// <summary>
        /// True only inside RemoveItemsAsync, so AddRemove calls made during deletion return early.
        /// </summary>
        private bool _suspended = false;

        public ObservableCollection<IHistoryItem> HistorySchedulerItems => _historySchedulerItems;

        private bool _loadingLabel = true;
        /// <summary>
        /// True until the scheduler items are loaded. The setter raises a second, explicit
        /// notification after SetProperty.
        /// </summary>
        public bool SchedulerLoading
        {
            get { return _loadingLabel; }
            set
            {
                SetProperty(ref _loadingLabel, value);
                NotifyPropertyChanged("SchedulerLoading");
            }
        }

        private ObservableCollection<IHistoryItem> _historySchedulerItems = new ObservableCollection<IHistoryItem>();
        /// <summary>
        /// The lock registered for _historySchedulerItems in the constructor; code that fills the
        /// collection off the UI thread locks on it.
        /// </summary>
        internal object _locks = new object();

        /// <summary>
        /// Each read creates a new command. While still loading, it clears the flag soon if items
        /// already exist. In every case it queues InitSchedulerItems at ContextIdle priority, after
        /// pending input and rendering, and then clears the flag. Once the flag is false, executing
        /// the command does nothing.
        /// </summary>
        public ICommand RefreshSchedulerItems
        {
            get
            {
                return new RelayCommand((o) => 
                {
                    if (_loadingLabel)
                    {
                        if (Current.HistorySchedulerItems.Count > 0)
                        {
                            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                SchedulerLoading = false;
                            }));
                        }

                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            gpScheduler.InitSchedulerItems();
                            SchedulerLoading = false;
                        }), DispatcherPriority.ContextIdle);
                    }
                }, () => true);
            }
        }

        /// <summary>
        /// Starts true so the first opening of the filter panel builds the layer filters, once
        /// _lyr_ref exists.
        /// </summary>
        private bool _filter_dirty = true;
        private bool _sync_once = true;

        /// <summary>
        /// Stores and cleans up the scheduler, then drops the shared scheduler and the layer
        /// counts. InitializeAsync restores the scheduler, and handle_lyr_name recreates the counts
        /// on the next item.
        /// </summary>
        protected override Task UninitializeAsync()
        {
            gpScheduler.SchedulerStoreAndCleanup();
            gpScheduler = null;
            _lyr_ref = null;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Sub-tab 1 is the scheduler, where removal is always allowed; other tabs use the base
        /// rule.
        /// </summary>
        public override bool CanRemove()
        {
            if (SelectedIndexSub == 1)
                return true;
            return base.CanRemove();
        }

        /// <summary>
        /// A null or empty list does nothing. On the QueuedTask thread it suspends AddRemove and
        /// the history-changed event. It deletes schedule and log entries through GpScheduler and
        /// other entries as project items by ID, then resumes and publishes a single change event.
        /// Last, it clears each item's favorite pin in both data and list before the base removal.
        /// </summary>
        public override Task RemoveItemsAsync(params IHistoryItem[] items)
        {
            if ((items?.Length ?? 0) == 0)
                return Task.CompletedTask;

            return QueuedTask.Run(() => 
            {
                _suspended = true;
                GPHistoryChangedEvent.suspended = true;

                Array.ForEach(items, (it) => 
                {
                    if (it is schItem || it is logItem)
                    {
                        GpScheduler.RemoveItem(it as hitItem);
                        return;
                    }

                    ProjectOperationHelpers.RemoveProjectItem(HistoryContainer.ContainerKey, it.ID);
                });

                GPHistoryChangedEvent.suspended = false;
                GPHistoryChangedEvent.Publish();
                _suspended = false;

                Array.ForEach(items, it => {
                    (it.Data as toolHistoryData).set_FavoritePin(false); AddRemoveFavorite(it, false);
                });

                return base.RemoveItemsAsync(items);
            }, TaskCreationOptions.None);
        }

        /// <summary>
        /// Schedule entries ignore double-click. Log entries and ordinary history items reopen the
        /// tool dialog filled from their recorded data, and items without toolHistoryData are
        /// ignored.
        /// </summary>
        public override Task DoubleClickAsync(IHistoryItem item)
        {
            if (item is schItem)
                return Task.CompletedTask;

            toolHistoryData cd = item.Data as toolHistoryData;
            if (cd == null)
                return Task.CompletedTask;

            toolHistoryDataExt.OpenToolDialogFromHistory(cd);

            return Task.CompletedTask;
        }

        public override bool IsDragSupported => true;

        #endregion

        #region Item stuff
        /// <summary>
        /// One history row wrapping a toolHistoryData. Its ID and name come from the data's id and
        /// first HeaderName.
        /// </summary>
        [HistoryItemCustomTemplate("Project/ProjectTemplates.xaml", "GPHistoryItemContentTemplate")]
        public class hitItem : HistoryItem
        {
            /// <summary>
            /// The detail panel index that SwitchToTabIndx selects; 0 leaves the list's selection
            /// unchanged.
            /// </summary>
            private int _headerTabIndx = 0;

            private toolHistoryData _historyData = null;
            /// <summary>
            /// The last progress status seen, so _update_status can skip updates when nothing
            /// changed.
            /// </summary>
            private progress_type.status _cur_status = progress_type.status.eNeverRun;

            /// <summary>
            /// Set when parameters are refreshed, so the next Parameters document is rebuilt from
            /// scratch.
            /// </summary>
            private bool _rebuild_param = false;

            private bool _showNoMsgs = true;
            private bool _showNoParams = true;
            private bool _ShowMsgDetails = true;

            /// <summary>
            /// Header whose Text raises a change notification, so the message count shown in the
            /// messages header updates live.
            /// </summary>
            private sealed class PanelHeaderRefresh : PanelHeader
            {
                public override string Text
                {
                    get => base.Text;
                    set
                    {
                        if (base.Text != value)
                        {
                            base.Text = value;
                            NotifyPropertyChanged(nameof(Text));
                        }
                    }
                }
            }

            /// <summary>
            /// Static, so every hitItem shares the same parameters and environments header objects.
            /// </summary>
            private static PanelHeader _paramsHeader = new PanelHeader() { Text = GpResources.toolHistory_Parameters, ID = "params" };
            private static PanelHeader _envsHeader = new PanelHeader() { Text = GpResources.toolHistory_Environments, ID = "envs" };

            private bool _infoChk     = true;
            private bool _warningChk  = true;
            private bool _errorChk    = true;
            private bool _showNoEnvs = true;
            /// <summary>
            /// Built per item on first read of PanelHeaders; index 2 is the messages header, and
            /// update_message_header does nothing before it exists.
            /// </summary>
            private Lazy<IReadOnlyList<PanelHeader>> _panelHeaders =
                new Lazy<IReadOnlyList<PanelHeader>>(() => new List<PanelHeader>()
                {
                    _paramsHeader, _envsHeader, new PanelHeaderRefresh() { Text = GpResources.toolHistory_Messages, ID = "msgs" }
                });

            /// <summary>
            /// Subscribes to data and progress changes only while the run is pending or running;
            /// finished entries are shown as they are.
            /// </summary>
            public hitItem(IProjectHistoryControl parent, toolHistoryData historyData, int headerTabIndx = 0)
                : base(parent, historyData.id, historyData.HeaderName[0])
            {
                _historyData = historyData;
                _headerTabIndx = headerTabIndx;
                _update_status(false);

                if (historyData.Progress.IsRunning || historyData.Progress.IsPending)
                {
                    _historyData.PropertyChanged += monitor_PropertyChanged;
                    historyData.Progress.PropertyChanged += monitor_PropertyChanged;
                }

                _type = historyData.isRemote ? esriHistoryItemType.esriHistoryItemTypeRemote : esriHistoryItemType.esriHistoryItemTypeLocal;
                SubName = historyData.ToolInfo.ToolBoxName;
                _startTime = historyData.timestamp;
                IsFavorite = historyData.favoritePin;
                Description = historyData.annotation;
                _showNoEnvs = historyData.EnvList.Count() == 0;
                _ShowMsgDetails = toolHistoryDataExt.HasInformationMessageSafe(_historyData);
            }

            /// <summary>
            /// "params_refresh" marks the end of a run. It detaches from progress only, keeping the
            /// data subscription so later message changes still arrive, then rebuilds parameters,
            /// forces a status update and refreshes the tool path display. A Messages change
            /// recounts messages in estimate mode.
            /// </summary>
            private void monitor_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (sender == _historyData)
                {
                    if (e.PropertyName == "params_refresh")
                    {
                        _rebuild_param = true;
                        _historyData.Progress.PropertyChanged -= monitor_PropertyChanged;
                        RefreshContent();
                        update_status(true);
                        NotifyPropertyChanged("ToolPathDisplay");
                        NotifyPropertyChanged("IsToolPathDisplayVisible");
                    }
                    else if (e.PropertyName == "Messages")
                    {
                        update_message_header(true);
                        RefreshContent();
                    }
                }
                else if (sender is progress_type)
                {
                    switch (e.PropertyName)
                    {
                        // Progress position and text are forwarded as ProgressVal and
                        // ProgressMessage changes.
                        case nameof(progress_type.Pos):
                            NotifyPropertyChanged("ProgressVal");
                            break;

                        case nameof(progress_type.Text):
                            NotifyPropertyChanged("ProgressMessage");
                            break;

                        case "StatusText":
                            update_status(false);
                            break;

                        // Forced because the status value may stay the same while the warning
                        // state changes between warning and success.
                        case "HasWarnings":
                            update_status(true);
                            break;
                    }
                }
            }

            /// <summary>
            /// Shows a count in the messages header. Exact mode leaves out Start, Stop and
            /// Definition messages; estimate mode counts all messages and subtracts one when there
            /// are more than one, so 5 messages show as "(4)". A zero or null count keeps the
            /// previous text, and errors are swallowed.
            /// </summary>
            private void update_message_header(bool estimate = false)
            {
                try
                {
                    if (!_panelHeaders.IsValueCreated)
                        return;

                    int? cnt = estimate ? _historyData?.GPResult.Messages?.Count()
                                        : _historyData?.GPResult.Messages?.
                                                Where(i => i.Type != GPMessageType.Start && i.Type != GPMessageType.Stop && i.Type != GPMessageType.Definition).
                                                         Count();

                    if (estimate && cnt > 1)
                        cnt -= 1;

                    if (cnt > 0)
                        _panelHeaders.Value[2].Text = GpResources.toolHistory_Messages + $" ({cnt})";
                }
                catch
                { }
            }

            /// <summary>
            /// Always refreshes the message header, then maps progress to status unless it is
            /// unchanged and not forced. The order is pending, running, error (canceled when
            /// GPResult says so), and otherwise warning or success based on HasWarnings.
            /// </summary>
            private void _update_status(bool force)
            {
                update_message_header();

                if (_historyData?.Progress == null)
                    return;

                var current = _historyData.Progress.getstatus();
                if (!force && current == _cur_status)
                    return;

                _cur_status = current;

                if (_historyData.Progress.IsPending)
                    Status = esriHistoryItemStatus.esriHistoryItemStatusPending;
                else if (_historyData.Progress.IsRunning)
                    Status = esriHistoryItemStatus.esriHistoryItemStatusRunning;
                else if (_historyData.Progress.IsError)
                    Status = _historyData.GPResult.IsCanceled ? esriHistoryItemStatus.esriHistoryItemStatusCanceled : esriHistoryItemStatus.esriHistoryItemStatusError;
                else
                    Status = _historyData.GPResult.HasWarnings ? esriHistoryItemStatus.esriHistoryItemStatusWarning : esriHistoryItemStatus.esriHistoryItemStatusSuccess;
            }

            /// <summary>
            /// Also announces ShowProgress. When the data's timestamp differs from the stored
            /// start, as after a rerun, it adopts the new time and announces start, end and elapsed
            /// times.
            /// </summary>
            private void update_status(bool force = false)
            {
                _update_status(force);
                NotifyPropertyChanged("ShowProgress");

                if (_historyData != null && _startTime != historyData.timestamp)
                {
                    _startTime = historyData.timestamp;
                    NotifyPropertyChanged("StartTime");
                    NotifyPropertyChanged("EndTime");
                    NotifyPropertyChanged("ElapsedTime");
                }
            }

            internal toolHistoryData historyData => _historyData;

            public override DateTime EndTime => _historyData.timestamp2;

            /// <summary>
            /// Formatted from EndTime minus StartTime by ToHumanReadableString.
            /// </summary>
            public string ElapsedTime => ToHumanReadableString(EndTime - StartTime);
            public bool ShowNoMsgs
            {
                get { return _showNoMsgs; }
                private set
                {
                    SetProperty(ref _showNoMsgs, value);
                }
            }

            public bool InfoChk
            {
                get { return _infoChk; }
                set
                {
                    SetProperty(ref _infoChk, value);
                }
            }

            public bool WarningChk
            {
                get { return _warningChk; }
                set
                {
                    SetProperty(ref _warningChk, value);
                }
            }

            public bool ErrorChk
            {
                get { return _errorChk; }
                set
                {
                    SetProperty(ref _errorChk, value);
                }
            }

            public bool ShowMsgDetails
            {
                get { return _ShowMsgDetails; }
                private set
                {
                    SetProperty(ref _ShowMsgDetails, value);
                }
            }
            public bool ShowNoParams
            {
                get { return _showNoParams; }
                private set
                {
                    SetProperty(ref _showNoParams, value);
                }
            }

            /// <summary>
            /// Fixed at construction from the environment list being empty.
            /// </summary>
            public bool ShowNoEnvs => _showNoEnvs;

            public override object Data => _historyData;

            public override bool ShowProgress => _historyData.Progress.IsRunning;

            /// <summary>
            /// Reports -1 while pending and otherwise the progress position.
            /// </summary>
            public override int ProgressVal => _historyData.Progress.IsPending ? -1 : _historyData.Progress.Pos;

            public override string ProgressMessage => _historyData.Progress.Text;

            /// <summary>
            /// Reading this creates the headers if needed and refreshes the messages header with
            /// the exact count.
            /// </summary>
            public IReadOnlyList<PanelHeader> PanelHeaders
            {
                get
                {
                    var headers = _panelHeaders.Value;
                    update_message_header();
                    return headers;
                }
            }

            public void SetTabIndex(int indx) => _headerTabIndx = indx;

            /// <summary>
            /// Rebuilds the omitted message types from the three checkboxes on every run. Unchecked
            /// Info hides Informative, Definition, Start and Stop; unchecked Errors hides Error,
            /// Empty, GDBError and Abort. A web view passed as the parameter is then reloaded
            /// unless disposed, and a null parameter changes nothing.
            /// </summary>
            public ICommand SwitchMsgTypesCmd
            {
                get
                {
                    return new RelayCommand((p) => 
                    {
                        if (p == null)
                            return;

                        _historyData.omit_MessageTypes = new HashSet<GPMessageType>();

                        if (!InfoChk)
                            _historyData.omit_MessageTypes.UnionWith(new HashSet<GPMessageType>() { GPMessageType.Informative, GPMessageType.Definition, GPMessageType.Start, GPMessageType.Stop });

                        if (!WarningChk)
                            _historyData.omit_MessageTypes.Add(GPMessageType.Warning);

                        if (!ErrorChk)
                            _historyData.omit_MessageTypes.UnionWith(new HashSet<GPMessageType>() { GPMessageType.Error, GPMessageType.Empty, GPMessageType.GDBError, GPMessageType.Abort });

                        if (p is WebViewBrowser webBrowser)
                        {
                            try
                            {
                                if (!webBrowser.Disposed)
                                    webBrowser.Reload();
                            }
                            catch { }
                        }
                    }, () => true);
                }
            }

            public bool HasErrorOrWarning => historyData.HasErrorOrWarningMesages();

            /// <summary>
            /// Applies the stored panel index to the ListBox passed in; a null parameter or index 0
            /// changes nothing.
            /// </summary>
            public ICommand SwitchToTabIndx
            {
                get
                {
                    return new RelayCommand((o) => 
                    {
                        if (o == null)
                            return;

                        if (_headerTabIndx != 0)
                            (o as ListBox).SelectedIndex = _headerTabIndx;
                    }, () => true);
                }
            }

            /// <summary>
            /// Builds a plain-text dump of the item: the name, the source path section with the
            /// tool path when visible, parameters and environments as name and value pairs, and all
            /// messages. Sections are separated by lines of "=", and any error is swallowed before
            /// the clipboard is set.
            /// </summary>
            public static ICommand CopyToClipboard => new RelayCommand((o) =>
            {
                try
                {
                    var hit = o as hitItem;
                    if (hit == null)
                        return;

                    var hd = hit._historyData;
                    StringBuilder sb = new StringBuilder();

                    sb.AppendLine((o as hitItem).Name);

                    sb.AppendLine("=====================" + Environment.NewLine + GpResources.toolDialog_SourcePath + Environment.NewLine);
                    if ((o as hitItem).IsToolPathDisplayVisible)
                    {
                        sb.AppendLine((o as hitItem).ToolPathDisplay);
                        sb.AppendLine("=====================" + Environment.NewLine + GpResources.toolHistory_Parameters + Environment.NewLine);
                    }

                    foreach (var p in hd.ParamList)
                        sb.AppendLine(p.displayname + "     " + p.value);

                    if (hd.EnvList.Count() > 0)
                    {
                        sb.AppendLine("=====================" + Environment.NewLine + GpResources.toolHistory_Environments + Environment.NewLine);
                        foreach (var p in hd.EnvList)
                            sb.AppendLine(p.displayname + "     " + p.value);
                    }

                    sb.AppendLine("=====================" + Environment.NewLine + GpResources.toolHistory_Messages + Environment.NewLine);
                    foreach (var m in hd.GPResult.Messages)
                        sb.AppendLine(m.Text);

                    Clipboard.SetText(sb.ToString());
                }
                catch
                {
                }
            },() => true);

            /// <summary>
            /// Runs the progress object's cancel command; a missing progress object or a failing
            /// command is ignored.
            /// </summary>
            protected override void OnCancel()
            {
                try
                {
                    _historyData.Progress?.OnCancel.Execute(null);
                }
                catch
                { }
            }

            protected internal override void OnMakeContent(object flowdoc)
            {
                onMakeContent(flowdoc);
            }

            /// <summary>
            /// Refreshes the message-details flag without a change notification, then fills the
            /// target by its type. A FlowDocument is filled according to its Name, and a web view
            /// gets all messages.
            /// </summary>
            internal void onMakeContent(object flowdoc)
            {
                _ShowMsgDetails = toolHistoryDataExt.HasInformationMessageSafe(_historyData);

                var doc = flowdoc as FlowDocument;
                if (doc != null)
                {
                    switch (doc.Name)
                    { 
                        case "Environments":
                            // Clears and redraws environments only when the document is still
                            // empty.
                            log_converter.DoConvertEnvironments(doc, _historyData, doc.Blocks.Count == 0);
                            return;
                            
                        case "Parameters":
                            // Parameters are redrawn from scratch after a params refresh or on
                            // first fill; otherwise content is added to what is there.
                            // ShowNoParams can only go from true to false.
                            bool clear = _rebuild_param || doc.Blocks.Count == 0;
                            _rebuild_param = false;
                            log_converter.DoConvert(doc, _historyData, clear);
                            if (ShowNoParams)
                                ShowNoParams = _historyData.ParamList.Count() == 0;
                            return;

                        case "PreviewMessage":
                            if (historyData.HasErrorOrWarningMesages())
                            {
                                // Picks one message of warning severity or higher. The sort key
                                // places the type above bit 42, a non-negative error code from bit
                                // 10, and the text length in the low bits, so Last chooses the
                                // highest type, then the highest code, then the longest text. For
                                // example, with two same-type messages with codes 3 and 7, code 7
                                // wins.
                                var lm = _historyData.MessagesSafe().Where(
                                                it => it.Type >= GPMessageType.Warning).
                                                   OrderBy(it => ((ulong)(int)it.Type << 42) | (it.ErrorCode >= 0 ? (ulong)it.ErrorCode << 10 : 0UL) | (uint)it.Text.Length).Last();

                                log_converter.append_messages(doc, new List<IGPMessage>() { lm }, false);
                            }
                            if (ShowNoMsgs)
                                ShowNoMsgs = !_historyData.HasErrorOrWarningMesages();
                            break;
                    }
                    return;
                }

                WebViewBrowser webDoc = flowdoc as WebViewBrowser;
                if (webDoc != null)
                {
                    // Hands the web view the data with a factory that wraps it as
                    // InteropToolHistoryData.
                    log_converter.append_web_messages(webDoc, _historyData, (data) => { return new InteropToolHistoryData(data); });
                }
            }

            /// <summary>
            /// Under one second it returns the rounded seconds, e.g. 0.456 s gives "0.46" plus the
            /// seconds label. Otherwise it prepends non-zero days, hours, minutes and seconds with
            /// singular labels for 1, leaving a trailing space. For example, 1 h 0 min 5 s gives "1
            /// hour 5 seconds ".
            /// </summary>
            private static string ToHumanReadableString(TimeSpan t)
            {
                string st = "";
                if (t.TotalSeconds < 1)
                    return $"{Math.Round(t.TotalSeconds, 2)} {GpResources.DomainFilterLabelSeconds}";
                if (t.Seconds > 0)
                    st = ((t.Seconds == 1) ? $"{t.Seconds} {GpResources.Second} " : $"{t.Seconds} {GpResources.DomainFilterLabelSeconds} ") + st;
                if (t.Minutes > 0)
                    st = ((t.Minutes == 1) ? $"{t.Minutes} {GpResources.Minute} " : $"{t.Minutes} {GpResources.DomainFilterLabelMinutes} ") + st;
                if (t.Hours > 0)
                    st = ((t.Hours == 1) ? $"{t.Hours} {GpResources.Hour} " : $"{t.Hours} {GpResources.DomainFilterLabelHours} ") + st;
                if (t.Days > 0)
                    st = ((t.Days == 1) ? $"{t.Days} {GpResources.Day} " : $"{t.Days} {GpResources.DomainFilterLabelDays} ") + st;
                return st;
            }

            /// <summary>
            /// Lets the scheduler set a status directly, bypassing the progress-based mapping.
            /// </summary>
            internal void SetStatus(esriHistoryItemStatus status)
            {
                Status = status;
            }

            /// <summary>
            /// Shown only for non-system tools whose XML node has a fullpath element.
            /// </summary>
            public bool IsToolPathDisplayVisible => !_historyData.ToolInfo.IsSystem && _historyData.ToolInfo.Node.Element("fullpath") != null;

            /// <summary>
            /// For server tools with an http path, a path with exactly one backslash is cut before
            /// it, "/rest/services/" becomes "/services/", and the tool name is appended. Other
            /// server paths give an empty string, and non-server paths are returned as they are.
            /// </summary>
            public string ToolPathDisplay
            {
                get
                {
                    string path = _historyData.ToolInfo.GetPhysicalPath();

                    if (_historyData.ToolInfo.ToolType == "server" && path.StartsWith("http"))
                    {
                        var idx = path.LastIndexOf('\\');
                        if (idx != -1 && path.LastIndexOf('\\', idx - 1) == -1)
                            return path.Substring(0, idx).Replace("/rest/services/", "/services/") + _historyData.ToolInfo.Name;

                        return string.Empty;
                    }

                    return path;
                }
            }
        }
        #endregion

        #region ScheduleItem
        /// <summary>
        /// A schedule entry bound to Current. Its children hold the run logs, and its context menu
        /// switches between the active and paused menus.
        /// </summary>
        [HistoryItemCustomTemplate("Project/ProjectTemplates.xaml", "GPHistoryItemContentTemplate")]
        internal class schItem : hitItem
        {
            private const string scheduleContextOnType = "esri_geoprocessing_historyScheduleMenu";
            private const string scheduleContextOffType = "esri_geoprocessing_historyPausedScheduleMenu";

            /// <summary>
            /// Created on first use and shared by every schedule entry.
            /// </summary>
            private static Lazy<System.Windows.Controls.ContextMenu> _scheduleContextMenu = new Lazy<System.Windows.Controls.ContextMenu>(() => FrameworkApplication.CreateContextMenu(scheduleContextOnType, null));
            private static Lazy<System.Windows.Controls.ContextMenu> _schedulePlayContextMenu = new Lazy<System.Windows.Controls.ContextMenu>(() => FrameworkApplication.CreateContextMenu(scheduleContextOffType, null));

            private bool _isScheduleActive = false;
            private string toolTipTxt = string.Empty;
            private ObservableCollection<logItem> _children;
            private object _lock;
            private bool _expanded;
            private bool _isSelected;
            private string baseToolDesc = string.Empty;
            public string ToolTipTxt
            {
                get => toolTipTxt;
                set => SetProperty(ref toolTipTxt, value, () => ToolTipTxt);
            }

            public bool IsScheduleValid
            {
                get { return Status != esriHistoryItemStatus.esriHistoryItemStatusScheduledInvalid; }
            }

            /// <summary>
            /// Swaps in the menu that matches the new state and announces ContextMenu;
            /// SchItem_PropertyChanged rebuilds the tooltip when IsScheduleActive is reported as
            /// changed.
            /// </summary>
            public bool IsScheduleActive
            {
                get => _isScheduleActive;
                set
                {
                    SetProperty(ref _isScheduleActive, value);
                    _contextMenu = _isScheduleActive ? _scheduleContextMenu.Value : _schedulePlayContextMenu.Value;
                    NotifyPropertyChanged("ContextMenu");
                    if (_isScheduleActive != value)
                        UpdateToolTipTxt(ToolTipTxt);
                }
            }

            public ObservableCollection<logItem> children => _children;

            /// <summary>
            /// Name and status are set before the tooltip is built from them. Children get their
            /// own lock so logs can be added from other threads. The handler is attached after the
            /// initial IsScheduleActive assignment, and the first tooltip comes from the explicit
            /// call at the end.
            /// </summary>
            public schItem(
                string name,
                esriHistoryItemStatus status,
                toolHistoryData historyData,
                string toolTip,
                bool isActive)
                : base(Current, historyData)
            {
                Name = name;
                Status = status;

                _lock = new object();
                _children = new ObservableCollection<logItem>();

                BindingOperations.EnableCollectionSynchronization(_children, _lock);

                IsScheduleActive = isActive;

                PropertyChanged += SchItem_PropertyChanged;

                UpdateToolTipTxt(toolTip);
            }

            private void SchItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                if (e.PropertyName == nameof(IsScheduleActive))
                    UpdateToolTipTxt(baseToolDesc);
            }

            /// <summary>
            /// Keeps the raw schedule text in baseToolDesc so the tooltip can be rebuilt when the
            /// active state changes. The tooltip holds three lines: name, status (active or
            /// disabled) and schedule.
            /// </summary>
            internal void UpdateToolTipTxt(string tip)
            {
                baseToolDesc = tip;
                ToolTipTxt = Name + "\n" + GpResources.Status + ": " + (IsScheduleActive ? GpResources.Active : GpResources.Disabled) + "\n" + GpResources.Schedule + ": " + tip;
            }

            public bool IsExpanded
            {
                get => _expanded;
                set
                {
                    SetProperty(ref _expanded, value);
                }
            }
            public bool IsSelected
            {
                get => _isSelected;
                set
                {
                    SetProperty(ref _isSelected, value);
                }
            }

            /// <summary>
            /// Right-clicking selects the tree item first, so the context menu commands act on that
            /// item.
            /// </summary>
            public static ICommand ExecuteTreeViewRightClickCommand
            {
                get
                {
                    return new RelayCommand(o =>
                    {
                        if (o is System.Windows.Controls.TreeViewItem)
                            (o as System.Windows.Controls.TreeViewItem).IsSelected = true;
                    }, () => true);
                }
            }

            public static ICommand EditScheduleCmd
            {
                get
                {
                    return new RelayCommand(p =>
                    {
                        IHistoryItem hist = p as IHistoryItem;
                        if (hist == null)
                            return;

                        GPHistoryViewModel.gpScheduler.EditSchedulerEntry(hist.Data as toolHistoryData);
                    }, () => true);
                }
            }

            /// <summary>
            /// Passes the item to the scheduler, or null when the parameter is not a schItem.
            /// </summary>
            public static ICommand PauseScheduleCmd
            {
                get
                {
                    return new RelayCommand(o =>
                    {
                        var gp = o as schItem;
                        GPHistoryViewModel.gpScheduler.PauseRunScheduledEntry(gp);
                    }, () => true);
                }
            }

            public static ICommand RemoveScheduleCmd
            {
                get
                {
                    return new RelayCommand(async p =>
                    {
                        await GPHistoryViewModel.gpScheduler.RemoveScheduleItemAsync((p as HistoryItem).Data as toolHistoryData);
                    }, () => true);
                }
            }
        }

        /// <summary>
        /// One run log under a schedule. Name holds the parent schedule's name and LogItemName its
        /// own label.
        /// </summary>
        [HistoryItemCustomTemplate("Project/ProjectTemplates.xaml", "GPHistoryItemContentTemplate")]
        internal class logItem : hitItem
        {
            private string logItemName = string.Empty;
            public string LogItemName
            {
                get => logItemName;
                set => SetProperty(ref logItemName, value, () => LogItemName);
            }
            public string LogPath { get; private set; }

            private const string menu_id = "esri_geoprocessing_historyScheduleLogMenu";
            private static ContextMenu _logContextMenu;

            public logItem(string parentName, string logItemName, esriHistoryItemStatus status, toolHistoryData historyData, string log_path)
                : base(Current, historyData)
            {
                Name = parentName;
                LogItemName = logItemName;
                SubName = string.Empty;
                Status = status;
                LogPath = log_path;

                // The log context menu is created once and shared by all log items. It is created
                // on the UI thread, directly when already there and otherwise through a
                // synchronous dispatcher Invoke.
                if (_logContextMenu == null)
                    _logContextMenu = Application.Current.Dispatcher.CheckAccess() ? FrameworkApplication.CreateContextMenu(menu_id, null) : Application.Current.
                                                                                                                                                   Dispatcher.
                                                                                                                                                   Invoke(() => FrameworkApplication.CreateContextMenu(menu_id, null));
                
                _contextMenu = _logContextMenu;
            }

            public bool IsExpanded { get; set; }

            private bool _isSelected;
            public bool IsSelected
            {
                get => _isSelected;
                set => SetProperty(ref _isSelected, value);
            }

            /// <summary>
            /// Reuses the double-click command of the current view model.
            /// </summary>
            public static ICommand DoubleClickCmd => GPHistoryViewModel.Current.DoubleClickCmd;
        }
        #endregion
    }
}
