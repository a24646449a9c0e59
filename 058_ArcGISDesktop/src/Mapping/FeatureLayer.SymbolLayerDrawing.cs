using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  public partial class FeatureLayer
  {
    /// <summary>
    /// Turns on symbol layer drawing in the layer's definition: the named symbol layers of the
    /// renderer's symbols draw in the order the renderer holds them (on the worker thread).
    /// </summary>
    public void AddSymbolLayerDrawing()
    {
      if (GetDefinition() is not CIMFeatureLayer definition)
        return;
      IEnumerable<CIMSymbolReference> symbols = definition.Renderer switch
      {
        CIMSimpleRenderer simple => new[] { simple.Symbol },
        CIMClassBreaksRenderer classBreaks => classBreaks.Breaks?.Select(b => b.Symbol),
        CIMUniqueValueRenderer uniqueValues => uniqueValues.Groups?.SelectMany(g => g.Classes ?? new CIMUniqueValueClass[0]).Select(c => c.Symbol),
        _ => null,
      };
      var names = (symbols ?? Enumerable.Empty<CIMSymbolReference>())
        .SelectMany(s => (s?.Symbol as CIMMultiLayerSymbol)?.SymbolLayers ?? new CIMSymbolLayer[0])
        .Select(l => l.Name).Where(n => !string.IsNullOrEmpty(n)).Distinct();
      definition.SymbolLayerDrawing = new CIMSymbolLayerDrawing
      {
        SymbolLayers = names.Select(n => new CIMSymbolLayerIdentifier { SymbolLayerName = n }).ToArray(),
        UseSymbolLayerDrawing = true,
      };
      SetDefinition(definition);
    }
  }
}
