/*
 * Singleton that owns the feed list, decides which stream sources are acceptable with help from
 * the player service, and routes add, update, remove, rename and import through one
 * OperationManager. A source passes when its scheme is udp, rtp, rtmp or rtsp, or when it is http
 * or https with a path ending in .m3u8 or .mpd. Standalone videos from the project are added
 * directly to Feeds or refresh the matching feed. Serializing and deserializing run on background
 * tasks; deserializing either replaces the whole list and refreshes it, or imports the parsed
 * feeds as an operation.
 */
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.MotionImagery.Controls.Extensions;
using ArcGIS.Desktop.MotionImagery;
using ArcGIS.Desktop.MotionImagery.Controls.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Internal.MotionImagery.FeedManager {

  internal sealed class FeedManager {
    public const string FeedsID = "Feeds";
    private const uint VIDEO_E_UNSUPPORTED_FORMAT = 0x80040200;

    /// <summary>
    /// Lazy builds the one instance on first use of Instance, and only once even if threads race.
    /// </summary>
    private static readonly Lazy<FeedManager> _instance = new(() => new FeedManager());
    internal OperationManager OperationManager { get; } = new OperationManager();

    internal ResettableCollection<FeedViewModel> Feeds { get; } = [];

    #region IPlayerService

    /// <summary>
    /// Static so the Service getter works without an instance; the constructor looks it up, and the
    /// getter retries the lookup while it is still null.
    /// </summary>
    private static IPlayerService _service;

    private FeedManager() {
      _service = ServiceManager.Find<IPlayerService>();
    }

    public static FeedManager Instance {
      get => _instance.Value;
    }
    public static IPlayerService Service {
      get {
        _service ??= ServiceManager.Find<IPlayerService>();
        return _service;
      }
    }

    private static bool ValidateSource(string source, string scheme) {
      if (scheme.Equals("udp", StringComparison.OrdinalIgnoreCase) ||
          scheme.Equals("rtp", StringComparison.OrdinalIgnoreCase) ||
          scheme.Equals("rtmp", StringComparison.OrdinalIgnoreCase) ||
          scheme.Equals("rtsp", StringComparison.OrdinalIgnoreCase)) {
        return true;
      }
      if (scheme.Equals("http", StringComparison.OrdinalIgnoreCase) ||
          scheme.Equals("https", StringComparison.OrdinalIgnoreCase)) {
        var ext = System.IO.Path.GetExtension(new Uri(source).AbsolutePath);
        return ext.Equals(".m3u8", StringComparison.OrdinalIgnoreCase) ||
               ext.Equals(".mpd", StringComparison.OrdinalIgnoreCase);
      }
      return false;
    }
    /// <summary>
    /// Argument and null-reference errors, and the unsupported-format COM error, all turn into
    /// false; any other COM error is rethrown. A false result from GetScheme also yields false.
    /// </summary>
    internal static bool ValidateSource(string source) {
      try {
        if (Service.GetScheme(source, out var scheme)) {
          return ValidateSource(source, scheme);
        }
      }
      catch (ArgumentException) {
      }
      catch (NullReferenceException) {
      }
      catch (COMException e) {
        if ((uint)e.HResult != VIDEO_E_UNSUPPORTED_FORMAT) { throw; }
      }
      return false;
    }
    /// <summary>
    /// A feed is touched only when the service resolves a non-blank source and scheme, the scheme
    /// passes validation and the resolved source equals video.Source ignoring case. Matching feeds
    /// are refreshed instead of duplicated; otherwise a new feed is added straight to Feeds without
    /// going through OperationManager. Two further COM codes are swallowed here besides unsupported
    /// format.
    /// </summary>
    internal Task TryAddFeedAsync(StandaloneVideo video) {
      try {
        if (Service.GetSourceAndScheme(Project.Current.GetID(), video.URI, out var source, out var scheme) &&
            !(string.IsNullOrWhiteSpace(source) || string.IsNullOrWhiteSpace(scheme))) {
          if (ValidateSource(source, scheme) &&
              video.Source.Equals(source, StringComparison.OrdinalIgnoreCase)) {
            var feeds = Feeds.Where((f) => f.Source.Equals(video.Source, StringComparison.OrdinalIgnoreCase));
            if (feeds.Any()) {
              return RefreshFeedsAsync(feeds.ToList(), true);
            }
            else {
              var newFeedVM = new FeedViewModel(video.Name, video.Source, video.IsAnonymousConnection);
              Feeds.Add(newFeedVM);
              return newFeedVM.RefreshAsync(true);
            }
          }
        }
      }
      catch (ArgumentException) {
      }
      catch (NullReferenceException) {
      }
      catch (COMException e) {
        var err = (uint)e.HResult;
        if (err is not
            VIDEO_E_UNSUPPORTED_FORMAT and not
            0x80040680 and not
            0x80040681) { throw; }
      }
      return Task.CompletedTask;
    }

    internal Task AddFeedAsync(string name, string source, bool isAnonymousConnection) {
      return OperationManager.DoAsync(new Operations.AddFeedOperation(name, source, isAnonymousConnection));
    }
    internal Task UpdateFeedAsync(FeedViewModel feedVM, string name, string source, bool isAnonymousConnection) {
      return OperationManager.DoAsync(new Operations.UpdateFeedOperation(feedVM, name, source, isAnonymousConnection));
    }
    internal Task RemoveFeedsAsync(IList<FeedViewModel> feeds) {
      return OperationManager.DoAsync(new Operations.RemoveFeedsOperation(feeds));
    }

    #endregion IPlayerService

    internal Task OpenFeedsAsync(IList<FeedViewModel> feeds) {
      // Does nothing when there is no mapping module, no active map view, or the map is not an
      // IInternalMap; all selected sources are added in one call on the QueuedTask.
      return QueuedTask.Run(() => (MotionImageryModule.InternalMappingModule?.ActiveMapView?.Map as IInternalMap)?.AddURIData([.. feeds.Select(f => f.Source)]));
    }
    /// <summary>
    /// Refreshes run concurrently and the returned task completes when every one has; an empty list
    /// gives an already completed task.
    /// </summary>
    internal Task RefreshFeedsAsync(IList<FeedViewModel> feeds, bool cancelable = false) {
      var tasks = new List<Task>();
      foreach (var feed in feeds) {
        tasks.Add(feed.RefreshAsync(cancelable));
      }
      return Task.WhenAll(tasks);
    }

    internal Task<XElement> SerializeAsync() {
      return SerializeAsync(Feeds);
    }

    internal Task<XElement> SerializeAsync(IList<FeedViewModel> feeds) {
      return BackgroundTask.Run(() => {
        // An empty list yields null, and an exception from any single feed's Serialize also makes
        // the whole result null.
        if (feeds.Count <= 0) { return default; }
        try {
          return new XElement(FeedsID, [.. feeds.Select(s => s.Serialize())]);
        }
        catch {
          //Ignore invalid feeds.
          return default;
        }
      }, BackgroundProgressor.None);
    }

    /// <summary>
    /// With reset, the list is replaced on a background task and then every feed is refreshed as
    /// cancelable; without it, parsed feeds are imported through an operation.
    /// </summary>
    internal async Task DeserializeAsync(XElement feedsXML, bool reset = true) {
      if (reset) {
        await BackgroundTask.Run(() => {
          Feeds.Reset(Deserialize());
        }, BackgroundProgressor.None);
        await RefreshFeedsAsync([.. Feeds], true);

      }
      else {
        var feeds = await BackgroundTask.Run(Deserialize, BackgroundProgressor.None);

        await OperationManager.DoAsync(new Operations.ImportFeedsOperation(feeds));
      }

      // Each child element is parsed on its own, so a malformed element is skipped and the rest
      // still load.
      List<FeedViewModel> Deserialize() {
        var feeds = new List<FeedViewModel>();
        foreach (var element in feedsXML.Elements()) {
          try {
            feeds.Add(FeedViewModel.Deserialize(element));
          }
          catch {
            //Ignore invalid feeds.
          }
        }
        return feeds;
      }
    }
  }
}
