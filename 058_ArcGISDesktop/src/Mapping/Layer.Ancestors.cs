using System.Collections.Generic;

namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class Layer
  {
    /// <summary>The layers that hold the layer (its group or composite layer, then theirs), nearest first; the map is not one.</summary>
    public IEnumerable<Layer> Ancestors
    {
      get
      {
        for (var layer = Parent as Layer; layer != null; layer = layer.Parent as Layer)
          yield return layer;
      }
    }

    /// <summary>The layer followed by its <see cref="Ancestors"/>.</summary>
    public IEnumerable<Layer> SelfAndAncestors
    {
      get
      {
        yield return this;
        foreach (var ancestor in Ancestors)
          yield return ancestor;
      }
    }
  }
}
