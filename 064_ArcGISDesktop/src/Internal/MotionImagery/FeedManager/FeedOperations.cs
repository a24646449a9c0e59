using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.MotionImagery.LocalResources;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.MotionImagery.FeedManager.Operations {
  /// <summary>
  /// The undoable changes of the feed manager's list; each works on FeedManager.Instance.Feeds.
  /// </summary>
  internal abstract class FeedOperation : Operation {
    public override string Category => FeedManagerRes.Operations_Category;

    public override bool DirtiesProject => true;

    protected static IList<FeedViewModel> Feeds => FeedManager.Instance.Feeds;
  }

  /// <summary>Adds one feed and refreshes it; undo takes it out again.</summary>
  internal sealed class AddFeedOperation : FeedOperation {
    private readonly FeedViewModel _feed;

    public AddFeedOperation(string name, string source, bool isAnonymousConnection) {
      _feed = new FeedViewModel(name, source, isAnonymousConnection);
    }

    public override string Name => FeedManagerRes.Operations_Name_AddFeed;

    protected override Task DoAsync() {
      Feeds.Add(_feed);
      return _feed.RefreshAsync(true);
    }

    protected override Task UndoAsync() {
      Feeds.Remove(_feed);
      return Task.CompletedTask;
    }
  }

  /// <summary>Adds the feeds read from a file; undo takes them out again.</summary>
  internal sealed class ImportFeedsOperation : FeedOperation {
    private readonly List<FeedViewModel> _feeds;

    public ImportFeedsOperation(List<FeedViewModel> feeds) {
      _feeds = feeds;
    }

    public override string Name => FeedManagerRes.Operations_Name_ImportFeeds;

    protected override Task DoAsync() {
      foreach (var feed in _feeds) { Feeds.Add(feed); }
      return FeedManager.Instance.RefreshFeedsAsync(_feeds, true);
    }

    protected override Task UndoAsync() {
      foreach (var feed in _feeds) { Feeds.Remove(feed); }
      return Task.CompletedTask;
    }
  }

  /// <summary>Removes feeds; undo puts each back at the place it had.</summary>
  internal sealed class RemoveFeedsOperation : FeedOperation {
    private readonly List<FeedViewModel> _feeds;
    private List<(int Index, FeedViewModel Feed)> _removed = [];

    public RemoveFeedsOperation(IList<FeedViewModel> feeds) {
      _feeds = [.. feeds];
    }

    public override string Name => FeedManagerRes.Operations_Name_RemoveFeeds;

    protected override Task DoAsync() {
      // The places are taken in list order so that undo can insert from the front.
      _removed = [.. _feeds.Select(f => (Index: Feeds.IndexOf(f), Feed: f)).Where(r => r.Index > -1).OrderBy(r => r.Index)];
      foreach (var (_, feed) in _removed) { Feeds.Remove(feed); }
      return Task.CompletedTask;
    }

    protected override Task UndoAsync() {
      foreach (var (index, feed) in _removed) {
        Feeds.Insert(System.Math.Min(index, Feeds.Count), feed);
      }
      return Task.CompletedTask;
    }
  }

  /// <summary>Changes a feed's name, source and connection kind and refreshes it; undo restores them.</summary>
  internal sealed class UpdateFeedOperation : FeedOperation {
    private readonly FeedViewModel _feed;
    private readonly (string Name, string Source, bool IsAnonymousConnection) _new;
    private readonly (string Name, string Source, bool IsAnonymousConnection) _old;

    public UpdateFeedOperation(FeedViewModel feed, string name, string source, bool isAnonymousConnection) {
      _feed = feed;
      _new = (name, source, isAnonymousConnection);
      _old = (feed.Name, feed.Source, feed.IsAnonymousConnection);
    }

    public override string Name => FeedManagerRes.Operations_Name_UpdateFeed;

    protected override Task DoAsync() => Apply(_new);

    protected override Task UndoAsync() => Apply(_old);

    private Task Apply((string Name, string Source, bool IsAnonymousConnection) values) {
      _feed.Name = values.Name;
      _feed.Source = values.Source;
      _feed.IsAnonymousConnection = values.IsAnonymousConnection;
      return _feed.RefreshAsync(true);
    }
  }

  /// <summary>Renames a feed from the list's edit box; undo gives back the old name.</summary>
  internal sealed class RenameFeedOperation : FeedOperation {
    private readonly FeedViewModel _feed;
    private readonly string _newName;
    private readonly string _oldName;

    public RenameFeedOperation(FeedViewModel feed, string name) {
      _feed = feed;
      _newName = name;
      _oldName = feed.Name;
    }

    public override string Name => FeedManagerRes.Operations_Name_RenameFeed;

    protected override Task DoAsync() {
      _feed.Name = _newName;
      return Task.CompletedTask;
    }

    protected override Task UndoAsync() {
      _feed.Name = _oldName;
      return Task.CompletedTask;
    }
  }
}
