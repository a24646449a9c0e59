using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC
{
  /// <summary>
  /// The search pane's results page (the pane's page at index 1): it holds the footprints of the
  /// found items drawn on the map, which the pane drops when it hides, its map closes or the
  /// application closes.
  /// </summary>
  internal class STACFilterResultsViewModel : SearchCollectionPage
  {
    /// <summary>The map overlays of the found items' footprints.</summary>
    private readonly List<IDisposable> _footprints = new List<IDisposable>();

    /// <summary>Removes every footprint overlay from the map; the overlays are removed on the worker thread.</summary>
    public Task DisposeFootprints()
    {
      if (_footprints.Count == 0)
        return Task.CompletedTask;

      var footprints = _footprints.ToArray();
      _footprints.Clear();
      return QueuedTask.Run(() =>
      {
        foreach (var footprint in footprints)
          footprint?.Dispose();
      });
    }
  }
}
