using System;
using System.Windows.Threading;

namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
  /// <summary>Refreshes one media item of a pop-up every refreshSeconds through its owner.</summary>
  public class MediaInfoTimer : IDisposable
  {
    private readonly DispatcherTimer _timer;

    public MediaInfoTimer(IMediaRefresh owner, int mediaId, double refreshSeconds, bool hasFields)
    {
      MediaId = mediaId;
      HasFields = hasFields;
      _timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(refreshSeconds) };
      _timer.Tick += (s, e) => owner.RefreshMedia(this);
      _timer.Start();
    }

    public int MediaId { get; }

    public bool HasFields { get; }

    public void Dispose() => _timer.Stop();
  }
}
