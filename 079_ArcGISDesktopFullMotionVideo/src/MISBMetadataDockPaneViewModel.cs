/*
 * Keeps a dock pane's list of metadata fields in step with one video at a time. The video is
 * chosen when the pane is shown or when the active video pane changes. SetVideo unhooks the
 * previous video and clears the list, then hooks the new video's name changes and metadata
 * arrivals. Each arrival is merged into a sorted observable collection under a lock that WPF
 * bindings also take. The search term filters that collection's view by key or value text.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.FullMotionVideo.Events;
using ArcGIS.Desktop.FullMotionVideo.Metadata;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace ArcGIS.Desktop.FullMotionVideo
{
    internal class MISBMetadataDockPaneViewModel : DockPane, IDisposable
    {
        private Video _video;
        private bool _disposed;
        private string _videoName = string.Empty;
        private string _searchTerm = string.Empty;
        private object _viewLock = new object();
        private readonly object _dataLock = new object();
        private readonly ObservableCollection<MetadataRecord> _videoMetadataCollection = new ObservableCollection<MetadataRecord>();

        internal MISBMetadataDockPaneViewModel()
        {
            VideoMetadataCollectionViewSource = new CollectionViewSource { Source = _videoMetadataCollection };
            // WPF then takes _dataLock whenever it reads the collection, so every change must be
            // made while holding that lock, as UpdateMetadataCollections does; this lets updates
            // run on whatever thread raises them.
            BindingOperations.EnableCollectionSynchronization(_videoMetadataCollection, _dataLock);
            ActiveVideoPaneChangedEvent.Subscribe(OnActiveVideoPaneChanged, false);
        }

        ~MISBMetadataDockPaneViewModel()
        {
            Dispose(false);
        }

        protected override void OnShow(bool isVisible)
        {
            // Showing the pane attaches the ribbon's current video, if any; hiding it passes null,
            // which detaches the video and clears the list.
            SetVideo(isVisible ? FullMotionVideoModule.RibbonTarget?.Video : null);
        }

        public string VideoName
        {
            get { return _videoName; }
            set { SetProperty(ref _videoName, value, () => VideoName); }
        }

        public string SearchTerm
        {
            get { return _searchTerm; }
            set
            {
                // Only a non-blank term installs a filter. A blank term leaves the existing filter
                // in place and just refreshes the view. That filter reads the _searchTerm field
                // when it runs, not a captured copy, so it tests against the latest term.
                SetProperty(ref _searchTerm, value, () => SearchTerm);
                if (!string.IsNullOrWhiteSpace(value))
                {
                    VideoMetadataCollectionViewSource.View.Filter = item =>
                    {
                        var record = (MetadataRecord)item;
                        return record.Key.IndexOf(_searchTerm, StringComparison.CurrentCultureIgnoreCase) >= 0
                            || record.Value.IndexOf(_searchTerm, StringComparison.CurrentCultureIgnoreCase) >= 0;
                    };
                }
                VideoMetadataCollectionViewSource.View.Refresh();
            }
        }

        public CollectionViewSource VideoMetadataCollectionViewSource { get; private set; }

        internal void SetVideo(Video video)
        {
            try
            {
                // The previous video is detached first so its events stop updating this pane, even
                // when the same video is passed again.
                if (_video != null)
                {
                    _video.PropertyChanged -= Video_PropertyChanged;
                    _video.MetadataReceived -= Video_OnMetadataReceived;
                    _video = null;
                    VideoName = string.Empty;
                    SearchTerm = string.Empty;
                    UpdateMetadataCollections(null);
                }

                if (video?.StandaloneVideo != null)
                {
                    _video = video;
                    _video.PropertyChanged += Video_PropertyChanged;
                    _video.MetadataReceived += Video_OnMetadataReceived;
                    VideoName = _video.AssociatedMap.Name + " - " + _video.Name;
                    MetadataInfo metadata = _video.MISBMetadata;
                    // Fills the list from the metadata the video already holds, so the pane is not
                    // empty until the next arrival.
                    if (metadata != null)
                        UpdateMetadataCollections(metadata);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Merges incoming records into the already sorted collection instead of rebuilding it.
        /// Matching rows keep their item objects and only raise value changes. A null argument
        /// clears everything.
        /// </summary>
        private void UpdateMetadataCollections(MetadataInfo metadataInfo)
        {
            lock (_dataLock)
            {
                if (metadataInfo == null)
                {
                    _videoMetadataCollection.Clear();
                    return;
                }

                IEnumerable<MetadataRecord> records = metadataInfo.MetadataAttributes
                    .OrderBy(x => x.Value.LDSName)
                    .Select(x => new MetadataRecord(x.Value.LDSName, x.Value.FormatValue));

                // index only moves forward across both loops. Example: existing [A, C], incoming
                // [B, C, D]. B stops at C and is inserted at 1. C matches at 2 and is updated. D
                // runs past the end and is appended, giving [A, B, C, D]. Existing keys absent
                // from the incoming set are stepped over and stay in place.
                int index = 0;
                foreach (MetadataRecord record in records)
                {
                    bool updated = false;
                    for (; index < _videoMetadataCollection.Count; index++)
                    {
                        MetadataRecord existing = _videoMetadataCollection[index];
                        if (existing.Key == record.Key)
                        {
                            existing.Value = record.Value;
                            updated = true;
                            index++;
                            break;
                        }
                        // Stops at the first existing key that sorts after the new one, which is
                        // where the new record belongs; a null existing key counts as greater.
                        if ((existing.Key?.CompareTo(record.Key) ?? 1) > 0)
                            break;
                    }

                    if (!updated)
                    {
                        _videoMetadataCollection.Insert(index, record);
                        index++;
                    }
                }
            }
        }

        private void OnActiveVideoPaneChanged(ActiveVideoPaneChangedEventArgs e)
        {
            // An incoming LoadedVideo pane takes precedence. Otherwise the list is cleared only
            // when the outgoing pane is closing, so switching to a pane with another video type
            // keeps the current video.
            var loadedVideo = e.IncomingVideoPane?.Video as LoadedVideo;
            if (loadedVideo != null)
            {
                SetVideo(loadedVideo);
                return;
            }

            if (e.OutgoingVideoPane?.IsClosing ?? false)
                SetVideo(null);
        }

        private void Video_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Name")
                VideoName = _video.AssociatedMap.Name + " - " + _video.Name;
        }

        private void Video_OnMetadataReceived(object sender, MetadataInfo metadataInfo)
        {
            UpdateMetadataCollections(metadataInfo);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                // Unhooks the video's events so the video no longer references this pane through
                // its handlers.
                if (_video != null)
                    SetVideo(null);

                lock (_dataLock)
                {
                    BindingOperations.DisableCollectionSynchronization(_videoMetadataCollection);
                }

                ActiveVideoPaneChangedEvent.Unsubscribe(OnActiveVideoPaneChanged);
                _viewLock = null;
            }

            _disposed = true;
        }

        /// <summary>
        /// One displayed row; Value raises change notifications so the merge can update a row in
        /// place.
        /// </summary>
        internal class MetadataRecord : PropertyChangedBase
        {
            private string _key = string.Empty;
            private string _value = string.Empty;

            public MetadataRecord(string key, string value)
            {
                _key = key;
                _value = value;
            }

            public string Key
            {
                get { return _key; }
                set { SetProperty(ref _key, value, () => Key); }
            }

            public string Value
            {
                get { return _value; }
                set { SetProperty(ref _value, value, () => Value); }
            }
        }
    }
}
