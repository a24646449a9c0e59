using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.MotionImagery.Controls.Extensions;

namespace ArcGIS.Desktop.Internal.MotionImagery.FeedManager {
  /// <summary>
  /// The feed manager's dock pane: it shows the feed manager's list, and its edits go on the feed
  /// manager's own undo stack.
  /// </summary>
  internal class FeedManagerDockPaneViewModel : DockPane {
    internal const string DockPaneID = "esri_motionimagery_FeedManagerDockPane";

    public override OperationManager OperationManager => FeedManager.Instance.OperationManager;

    public ResettableCollection<FeedViewModel> Feeds => FeedManager.Instance.Feeds;
  }
}
