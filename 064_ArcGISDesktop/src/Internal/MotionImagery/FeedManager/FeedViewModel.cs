using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Internal.MotionImagery.FeedManager {
  /// <summary>
  /// One live feed of the feed manager: its name, source and connection kind, whether the list
  /// edits its name, and the status its last refresh (a ping of the source) gave.
  /// </summary>
  internal class FeedViewModel : PropertyChangedBase {
    internal const string FeedID = "Feed";
    internal const string NameID = "Name";
    internal const string SourceID = "Source";
    internal const string IsAnonymousConnectionID = "IsAnonymousConnection";

    private string _name;
    private string _source;
    private bool _isAnonymousConnection;
    private bool _isInEditMode;
    private FeedStatus _status = FeedStatus.Inactive;
    private int _refreshID;

    public FeedViewModel(string name, string source, bool isAnonymousConnection) {
      _name = name;
      _source = source;
      _isAnonymousConnection = isAnonymousConnection;
    }

    public string Name {
      get => _name;
      set => SetProperty(ref _name, value);
    }

    public string Source {
      get => _source;
      set => SetProperty(ref _source, value);
    }

    public bool IsAnonymousConnection {
      get => _isAnonymousConnection;
      set => SetProperty(ref _isAnonymousConnection, value);
    }

    public bool IsInEditMode {
      get => _isInEditMode;
      set => SetProperty(ref _isInEditMode, value);
    }

    public FeedStatus Status {
      get => _status;
      set => SetProperty(ref _status, value);
    }

    /// <summary>
    /// Pings the source. With cancelable, a refresh started later cancels this one: its result is
    /// dropped and the status says the refresh was canceled.
    /// </summary>
    internal async Task RefreshAsync(bool cancelable = false) {
      int id = ++_refreshID;
      Status = FeedStatus.Refreshing;
      var source = Source;
      var status = await BackgroundTask.Run(() => Ping(source), BackgroundProgressor.None);
      if (id != _refreshID) {
        if (cancelable) { Status = FeedStatus.RefreshCanceled; }
        return;
      }
      Status = status;
    }

    private static FeedStatus Ping(string source) {
      try {
        if (!FeedManager.ValidateSource(source)) { return FeedStatus.InvalidSource; }
        return FeedManager.Service.Ping(source, out _) ? FeedStatus.Active : FeedStatus.Inactive;
      }
      catch (COMException) {
        return FeedStatus.Error;
      }
    }

    internal XElement Serialize() {
      return new XElement(FeedID,
        new XElement(NameID, Name),
        new XElement(SourceID, Source),
        new XElement(IsAnonymousConnectionID, IsAnonymousConnection));
    }

    /// <summary>
    /// Throws when the element has no source; a missing name takes the source, a missing
    /// connection kind counts as anonymous.
    /// </summary>
    internal static FeedViewModel Deserialize(XElement element) {
      var source = element.Element(SourceID)?.Value;
      if (string.IsNullOrWhiteSpace(source)) {
        throw new ArgumentException("The feed has no source.", nameof(element));
      }
      var name = element.Element(NameID)?.Value;
      var isAnonymous = element.Element(IsAnonymousConnectionID) is not { } e || (bool)e;
      return new FeedViewModel(string.IsNullOrWhiteSpace(name) ? source : name, source, isAnonymous);
    }
  }
}
