using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Keeps the context (bins or features) that binning layers have before they are switched to another, and puts it
  /// back on the layers whose context was not the new one.
  /// </summary>
  internal class ContextRestorer
  {
    private readonly List<(BinningLayer Layer, bool UseBins)> _previous;
    private readonly bool _useBins;

    /// <param name="layers">The layers about to be switched.</param>
    /// <param name="useBins">The context they are switched to.</param>
    public ContextRestorer(IEnumerable<BinningLayer> layers, bool useBins)
    {
      _previous = layers.Select(layer => (layer, layer.UseBinsContext)).ToList();
      _useBins = useBins;
    }

    /// <summary>Switches back each layer whose previous context differs from the one it was switched to.</summary>
    public async Task RestoreAsync()
    {
      foreach (var (layer, useBins) in _previous.Where(previous => previous.UseBins != _useBins))
        await layer.SetContextAsync(useBins);
    }
  }
}
