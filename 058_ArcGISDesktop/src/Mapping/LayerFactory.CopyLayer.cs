using System;
using System.IO;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  public sealed partial class LayerFactory
  {
    /// <summary>Whether the layer's definition can be read, so that a copy of it can be made.</summary>
    public bool CanCopyLayer(Layer layer) => layer?.GetDefinition() != null;

    /// <summary>
    /// Makes a copy of the layer at the index of the container: its definition goes in a layer
    /// document written to a temporary file, which is added as a layer file is. Throws when the
    /// layer's definition cannot be read.
    /// </summary>
    public Layer CopyLayer(Layer layer, ILayerContainerEdit container, int index = 0)
    {
      CIMBaseLayer definition = layer?.GetDefinition();
      if (definition == null)
        throw new InvalidOperationException("The layer cannot be copied.");
      var layerFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".lyrx");
      try
      {
        var layerDocument = new CIMLayerDocument() { Layers = new[] { definition.URI }, LayerDefinitions = new CIMDefinition[] { definition } };
        File.WriteAllText(layerFilePath, layerDocument.ToJson());
        return CreateLayer(new Uri(layerFilePath), container, index, layer.Name);
      }
      finally
      {
        if (File.Exists(layerFilePath))
          File.Delete(layerFilePath);
      }
    }
  }
}
