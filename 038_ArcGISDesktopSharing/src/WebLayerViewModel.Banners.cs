using System.Threading;
using System.Windows;

namespace ArcGIS.Desktop.Sharing
{
  // The web layer page's banners and the state that decides them: the overwrite's layer comparison, the 3D layer
  // overwrite and the non-hosting snapshot warnings, the missing federated server; and the lock that keeps the
  // name change's updates from overlapping.
  internal partial class WebLayerViewModel
  {
    private readonly SemaphoreSlim semaphoreLock = new SemaphoreSlim(1, 1);

    /// <summary>Set once the overwrite's layers are to be compared with the service's (the tree then marks them).</summary>
    public bool AllowCompareWebLayer { get; set; }

    private bool _showMatchCompareLayerInfo;
    public bool ShowMatchCompareLayerInfo { get => _showMatchCompareLayerInfo; set => SetProperty(ref _showMatchCompareLayerInfo, value); }

    private bool _showMismatchCompareLayerInfo;
    public bool ShowMismatchCompareLayerInfo { get => _showMismatchCompareLayerInfo; set => SetProperty(ref _showMismatchCompareLayerInfo, value); }

    private Visibility _show3DLayerOverwriteWarning = Visibility.Collapsed;
    public Visibility Show3DLayerOverwriteWarning { get => _show3DLayerOverwriteWarning; set => SetProperty(ref _show3DLayerOverwriteWarning, value); }

    private Visibility _showNonHostingSnapshotWarning = Visibility.Collapsed;
    public Visibility ShowNonHostingSnapshotWarning { get => _showNonHostingSnapshotWarning; set => SetProperty(ref _showNonHostingSnapshotWarning, value); }

    private bool _noValidFederatedServer;
    public bool NoValidFederatedServer { get => _noValidFederatedServer; set => SetProperty(ref _noValidFederatedServer, value); }
  }
}
