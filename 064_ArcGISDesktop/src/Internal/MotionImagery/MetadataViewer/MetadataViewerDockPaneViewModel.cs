/*
 * Shows two live tables of KLV metadata (0102 and 0601) published by the active video player.
 * While the pane is visible, it follows active-player changes, and UpdateSourceAsync moves the KLV
 * subscriptions from the old player to the new one on the queued task. Published batches are
 * written on background tasks under a per-table lock. The same lock is registered for WPF
 * collection synchronization, so bound views can read while writers run. One search command
 * filters both tables. A date format from the FMV workspace controls an extra formatted time-stamp
 * row derived from the raw stamp.
 */
using ArcGIS.Core;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.MotionImagery.Events;
using ArcGIS.Desktop.Internal.MotionImagery.LocalResources;
using ArcGIS.Desktop.Internal.MotionImagery.PropertyPages.FMV;
using ArcGIS.Desktop.MotionImagery;
using ArcGIS.Desktop.MotionImagery.Events;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;

namespace ArcGIS.Desktop.Internal.MotionImagery.MetadataViewer
{
    internal class MetadataViewerDockPaneViewModel : DockPane
    {
        private const string DockPaneID = "esri_motionimagery_metadataViewerDockPane";
        /// <summary>
        /// The raw stamp is a number of microseconds since the Unix epoch; its value drives the
        /// formatted row below.
        /// </summary>
        private const string PrecisionTimeStamp = "Precision Time Stamp";
        private const string FormattedTimeStamp = "Precision Time Stamp (Formatted)";

        private VideoPlayerInternal _player;
        private bool _isEnabled;
        private string _name;
        private string _dtFormat;
        /// <summary>
        /// Each table has its own lock, taken by every writer and by WPF through collection
        /// synchronization.
        /// </summary>
        private readonly object _lock0102 = new();
        private readonly object _lock0601 = new();
        private readonly MetadataRecords _klv0102 = new();
        private readonly MetadataRecords _klv0601 = new();

        public MetadataViewerDockPaneViewModel()
        {
            SearchMetadataCmd = new RelayCommand(SearchMetadata, () => true, true, true);
            KLV0102Source = new CollectionViewSource { Source = _klv0102 };
            // After this registration, WPF takes _lock0102 when it reads the collection, so every
            // write must hold the same lock.
            BindingOperations.EnableCollectionSynchronization(_klv0102, _lock0102);
            KLV0601Source = new CollectionViewSource { Source = _klv0601 };
            BindingOperations.EnableCollectionSynchronization(_klv0601, _lock0601);
        }

        private string DateTimeFormat
        {
            get
            {
                // The format is read from the workspace on first use, and read again whenever it
                // is blank.
                if (string.IsNullOrWhiteSpace(_dtFormat))
                {
                    _dtFormat = FMVWorkspace.GetDateTimeFormat();
                }
                return _dtFormat;
            }
            set
            {
                lock (_lock0601)
                {
                    // The formatted row is rebuilt only if the format actually changed and a raw
                    // stamp exists. Dividing microseconds by 1000 gives milliseconds and drops the
                    // remainder; for example, 1,500 µs becomes 1 ms.
                    if (SetProperty(ref _dtFormat, value) && ulong.TryParse(_klv0601[PrecisionTimeStamp], out ulong ts))
                    {
                        _klv0601[FormattedTimeStamp] = DateTime.UnixEpoch.AddMilliseconds(ts / 1000).ToString(DateTimeFormat);
                    }
                }
            }
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetProperty(ref _isEnabled, value);
        }

        public string VideoName
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public CollectionViewSource KLV0102Source { get; private init; }

        public CollectionViewSource KLV0601Source { get; private init; }

        protected override void OnShow(bool isVisible)
        {
            base.OnShow(isVisible);

            // The pane is hidden when the license check returns true; the subscription steps below
            // still run.
            if (MotionImageryModule.ValidateLicense())
            {
                Hide();
            }

            if (isVisible)
            {
                // The subscription exists only while the pane is visible. Hiding the pane
                // unsubscribes and detaches from the player, which also turns off that player's
                // KLV publishing.
                ActivePlayerChangedEvent.Subscribe(OnActiveVideoPlayerChanged);
                _ = UpdateSourceAsync(MotionImageryModule.ActivePlayerInternal as VideoPlayerInternal);
            }
            else
            {
                ActivePlayerChangedEvent.Unsubscribe(OnActiveVideoPlayerChanged);
                _ = UpdateSourceAsync(null);
            }
        }

        protected override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            // This subscription lasts for the pane's whole lifetime and is removed in
            // UninitializeAsync.
            FMVWorkspace.Updated += OnFMVWorkspaceUpdated;

            if (await MotionImageryModule.ValidateLicenseAsync())
            {
                Hide();
            }
        }

        protected override async Task UninitializeAsync()
        {
            await base.UninitializeAsync();
            FMVWorkspace.Updated -= OnFMVWorkspaceUpdated;
        }

        internal static void Show()
        {
            // Find gives null when the pane does not exist, and the null-conditional call then
            // makes this a no-op.
            var pane = FrameworkApplication.DockPaneManager.Find(DockPaneID);
            pane?.Activate();
        }

        private Task UpdateSourceAsync(VideoPlayerInternal player)
        {
            // Running on the queued task puts switches in order, so detaching one player and
            // attaching the next never overlap.
            return QueuedTask.Run(() =>
            {
                if (_player != null)
                {
                    // The placeholder name stays only when no new player follows; otherwise it is
                    // overwritten below.
                    VideoName = MetadataViewerRes.ActivateVideoPlayer;
                    _player.KLV0102Published -= OnKLV0102Published;
                    _player.KLV0601Published -= OnKLV0601Published;
                    _player.IsKLVPublishingEnabled = false;
                }

                // Each table is cleared under its own lock, so a background batch still in flight
                // cannot interleave with the clear. Clearing also resets the key map.
                lock (_lock0102)
                {
                    _klv0102.Clear();
                }
                lock (_lock0601)
                {
                    _klv0601.Clear();
                }

                _player = player;
                if (_player != null)
                {
                    VideoName = _player.Video.Name;
                    _player.KLV0102Published += OnKLV0102Published;
                    _player.KLV0601Published += OnKLV0601Published;
                    _player.IsKLVPublishingEnabled = true;
                }
                IsEnabled = _player != null;
            });
        }

        public RelayCommand SearchMetadataCmd { get; private init; }

        private void SearchMetadata(object param)
        {
            // A null, non-string or blank query removes both filters and shows every row.
            if (param is not string query || string.IsNullOrWhiteSpace(query))
            {
                KLV0102Source.View.Filter = null;
                KLV0601Source.View.Filter = null;
            }
            else
            {
                // One predicate serves both views; a row passes when its key or value contains the
                // query.
                Predicate<object> filter = (object o) => (o as MetadataRecord)?.Search(query) ?? false;
                KLV0102Source.View.Filter = filter;
                KLV0601Source.View.Filter = filter;
            }
        }

        private void OnFMVWorkspaceUpdated(object sender, FMVWorkspaceUpdatedEventArgs e)
        {
            // The pane reacts only when the update touched the date-format setting for the current
            // video's map.
            if (e.TryGetUpdatedValue(_player?.Video?.Map?.URI, Constants.Key_DateTimeFormat, out object _))
            {
                DateTimeFormat = FMVWorkspace.GetDateTimeFormat();
            }
        }

        private void OnActiveVideoPlayerChanged(ActivePlayerChangedEventArgs e)
        {
            // An incoming player that is null or not a VideoPlayer passes null, which detaches and
            // disables the pane.
            _ = UpdateSourceAsync((e.IncomingPlayer as VideoPlayer)?.VideoPlayerInternal);
        }

        private void OnKLV0102Published(object sender, KLVPublishedEventArgs e)
        {
            // The batch is moved off the publishing thread. The whole batch is written under one
            // lock hold, so a Clear cannot fall in the middle of it.
            _ = BackgroundTask.Run(() =>
            {
                lock (_lock0102)
                {
                    for (int i = 0; i < e.KLV.Count(); i++)
                    {
                        e.KLV.GetKeyValue(i, out string key, out object value);
                        // A null value is stored as an empty string; a repeated key updates its
                        // existing row.
                        _klv0102[key] = value?.ToString() ?? string.Empty;
                    }
                }
            });
        }

        private void OnKLV0601Published(object sender, KLVPublishedEventArgs e)
        {
            _ = BackgroundTask.Run(() =>
            {
                lock (_lock0601)
                {
                    for (int i = 0; i < e.KLV.Count(); i++)
                    {
                        e.KLV.GetKeyValue(i, out string key, out object value);
                        _klv0601[key] = value?.ToString() ?? string.Empty;
                        // When the raw stamp arrives, the formatted row is added or updated in the
                        // same batch.
                        if (key == PrecisionTimeStamp && ulong.TryParse(value?.ToString(), out ulong usecs))
                        {
                            _klv0601[FormattedTimeStamp] = DateTime.UnixEpoch.AddMilliseconds(usecs / 1000).ToString(DateTimeFormat);
                        }
                    }
                }
            });
        }
    }
}
