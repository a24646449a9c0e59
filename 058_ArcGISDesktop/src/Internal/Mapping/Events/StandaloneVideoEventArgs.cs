using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Mapping.Events
{
  /// <summary>The standalone videos added to or removed from a map.</summary>
  public sealed class StandaloneVideoEventArgs : EventArgs
  {
    public StandaloneVideoEventArgs(IEnumerable<StandaloneVideo> videos)
    {
      Videos = videos?.ToList() ?? new List<StandaloneVideo>();
    }

    public IReadOnlyList<StandaloneVideo> Videos { get; }
  }
}
