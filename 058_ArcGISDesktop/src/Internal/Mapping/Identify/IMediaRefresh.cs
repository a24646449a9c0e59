/*
 * Refreshes media for the given MediaInfoTimer.
 */
using System.Collections.Concurrent;

namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
  public interface IMediaRefresh
  {
    void RefreshMedia(MediaInfoTimer mediaTimer);
  }
}
