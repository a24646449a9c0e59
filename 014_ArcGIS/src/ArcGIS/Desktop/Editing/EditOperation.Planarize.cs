// Stand-in (the native engine's planarizing of features): the queued edit fails with a message; see README.
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Editing
{
  public sealed partial class EditOperation
  {
    /// <summary>
    /// Queues the planarizing of the layer's features with the object ids (split where they cross one another, within
    /// the cluster tolerance). Planarizing (ServiceContracts.IPlanarizeFeatures) is the native engine's, which is not
    /// here: the queued edit fails with a message, so the operation reports a failure.
    /// </summary>
    internal void Planarize(Layer layer, IEnumerable<long> oids)
    {
      if (layer == null)
        throw new ArgumentNullException(nameof(layer));
      AddCallback(() => Tuple.Create(false, $"The features of {layer.Name} can't be planarized: the engine's planarize is not here."),
        new[] { layer }, null);
    }
  }
}
