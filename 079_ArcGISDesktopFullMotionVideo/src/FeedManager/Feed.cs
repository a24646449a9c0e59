/*
 * Models video feeds: each Feed holds a name, a source URI and a status, and FeedManager is the
 * single observable collection of feeds that is saved to and restored from project XML. A feed
 * counts as Active when a loaded video for its source is paused, playing or stopped. Otherwise
 * Refresh probes the source in the background. FeedManager.Add and SetInactive are driven by
 * videos, keyed on the video's original source string. Connect brings a feed into a map by
 * activating an existing video pane, creating one, or adding the source as map data.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.Xml.Linq;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using AvDLL;

namespace ArcGIS.Desktop.FullMotionVideo.FeedManager
{
    internal class Feed : PropertyChangedBase
    {
        private string _source = string.Empty;
        private string _name = string.Empty;
        private FeedStatus _status = FeedStatus.Inactive;

        public Feed()
        {
        }

        /// <summary>
        /// Builds a feed from a loaded video. The video counts as Active only in the paused,
        /// playing or stopped state.
        /// </summary>
        public Feed(Video video)
        {
            Name = video.Name;
            Status = video.PlaybackState == PlaybackState.Paused ||
                     video.PlaybackState == PlaybackState.Playing ||
                     video.PlaybackState == PlaybackState.Stopped
                ? FeedStatus.Active
                : FeedStatus.Inactive;
            Source = video.SourceURI.OriginalString;
        }

        /// <summary>
        /// An empty source is Inactive without any probe. A loaded video in a live state is Active.
        /// In any other case the status shows Refreshing while a throwaway Player tries to load the
        /// source off the UI thread.
        /// </summary>
        public async System.Threading.Tasks.Task Refresh()
        {
            if (string.IsNullOrWhiteSpace(Source))
            {
                Status = FeedStatus.Inactive;
            }
            else
            {
                var video = FullMotionVideoModule.Current.FindVideoItem(Source, "").Key;
                if (video?.PlaybackState == PlaybackState.Paused ||
                    video?.PlaybackState == PlaybackState.Playing ||
                    video?.PlaybackState == PlaybackState.Stopped)
                {
                    Status = FeedStatus.Active;
                }
                else
                {
                    Status = FeedStatus.Refreshing;
                    Status = await BackgroundTask.Run(() =>
                    {
                        Player player = null;
                        try
                        {
                            // The probe player has no receiver and exists only to test whether the
                            // source loads. It is destroyed in every case, and any exception
                            // counts as Inactive.
                            player = new Player(Video.License, (IVideoReceiver)null, null);
                            return player.Load(Source, false, false, 5000) ? FeedStatus.Active : FeedStatus.Inactive;
                        }
                        catch (Exception)
                        {
                            return FeedStatus.Inactive;
                        }
                        finally
                        {
                            player?.Destroy();
                        }
                    }, BackgroundProgressor.None, System.Threading.Tasks.TaskContinuationOptions.None);
                }
            }
        }

        /// <summary>
        /// Reuses a video already loaded for this source in the given map by activating its pane,
        /// or creates a pane if it has none. Otherwise it adds the source to the map, first as a
        /// catalog item and then as raw URI data.
        /// </summary>
        public async System.Threading.Tasks.Task Connect(Map map)
        {
            if (string.IsNullOrWhiteSpace(Source))
            {
                return;
            }

            var item = FullMotionVideoModule.Current.FindVideoItem(Source, map.URI);
            var video = item.Key;
            var pane = item.Value;
            if (video != null)
            {
                if (pane != null)
                {
                    pane.Activate();
                }
                else
                {
                    VideoPaneViewModel.CreatePane(video);
                }
            }
            else
            {
                var value = await ItemInfoHelper.GetItemInfoValueAsync(Source);
                if (value.HasValue)
                {
                    await ((IInternalMap)map).AddItemInfosAsync(new[] { value.GetValueOrDefault() }, -1);
                }
                else
                {
                    try
                    {
                        await QueuedTask.Run(() =>
                        {
                            // AddURIData runs on QueuedTask. An ArgumentException from it is shown
                            // to the user instead of propagating.
                            return ((IInternalMap)map).AddURIData(new[] { Source });
                        });
                    }
                    catch (ArgumentException e)
                    {
                        DialogManager.ShowMessageBox(e.Message, 
                            LocalResources.FMVNotificationResources.LoadingErrorMessageTitle,
                            System.Windows.MessageBoxButton.OK,
                            System.Windows.MessageBoxImage.Information);
                    }
                }
            }
        }

        public string Source
        {
            get => _source;
            set => SetProperty(ref _source, value);
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public FeedStatus Status
        {
            get => _status;
            set => SetProperty(ref _status, value);
        }
    }

    /// <summary>
    /// BindingOperations.EnableCollectionSynchronization with _lock lets views bound to this
    /// collection accept changes made from threads other than the UI thread.
    /// </summary>
    internal class FeedManager : ObservableCollection<Feed>
    {
        internal const string VideoFeeds = nameof(VideoFeeds);
        private const string Feed = nameof(Feed);
        public static Lazy<FeedManager> Instance = new Lazy<FeedManager>(() => new FeedManager());

        private readonly object _lock = new object();

        private FeedManager()
        {
            BindingOperations.EnableCollectionSynchronization(this, _lock);
        }

        /// <summary>
        /// The collection is cleared first, so duplicates are detected only within the loaded XML.
        /// A repeated Source refreshes the existing feed instead of adding a second one.
        /// </summary>
        public static async System.Threading.Tasks.Task OpenProject(XElement feeds)
        {
            Instance.Value.Clear();
            foreach (var node in feeds.Elements(Feed))
            {
                try
                {
                    // A node without a Source or Name child makes First throw, and the catch skips
                    // that node while loading continues.
                    var existingFeed = Instance.Value.FirstOrDefault(x => x.Source == node.Elements("Source").First().Value);
                    if (existingFeed != null)
                    {
                        await existingFeed.Refresh();
                        continue;
                    }

                    var feed = new Feed
                    {
                        Name = node.Elements("Name").First().Value,
                        Source = node.Elements("Source").First().Value
                    };
                    Instance.Value.Add(feed);
                    await feed.Refresh();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Produces the same VideoFeeds/Feed/Name/Source shape that OpenProject reads, so saved
        /// feeds round-trip. Status is not saved and is recomputed by Refresh on load.
        /// </summary>
        public XElement SaveXmlSettings =>
            new XElement(VideoFeeds, this
                .Select(x => new XElement(Feed,
                    new XElement("Name", x.Name),
                    new XElement("Source", x.Source))));

        /// <summary>
        /// Feeds are matched by the video's original source string. A known source is marked Active
        /// in place, otherwise a new feed is created from the video.
        /// </summary>
        public void Add(Video video)
        {
            var existing = this.FirstOrDefault(f => f.Source == video.SourceURI.OriginalString);
            if (existing != null)
            {
                existing.Status = FeedStatus.Active;
            }
            else
            {
                base.Add(new Feed(video));
            }
        }

        public void SetInactive(Video video)
        {
            // A video without a SourceURI only matches a feed whose Source is null.
            var feed = this.FirstOrDefault(f => f.Source == video.SourceURI?.OriginalString);
            if (feed != null)
            {
                feed.Status = FeedStatus.Inactive;
            }
        }
    }
}
