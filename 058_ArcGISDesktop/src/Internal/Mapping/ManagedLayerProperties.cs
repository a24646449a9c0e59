using System.Collections.Generic;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The managed form of a layer's property set: every key and value the engine handed over, with
  /// the CIM parts a layer reads as objects (its definition filter choices and, for a graphics
  /// layer, its element storage) picked out.
  /// </summary>
  public class ManagedLayerProperties
  {
    public ManagedLayerProperties()
    {
      Properties = new Dictionary<LayerProperty, object>();
    }

    /// <summary>Copies every key and value of the engine's property set.</summary>
    public ManagedLayerProperties(ILayerPropertySet properties) : this()
    {
      if (properties == null)
        return;
      int count = properties.Count();
      for (int i = 0; i < count; i++)
      {
        properties.GetKeyValue(i, out LayerProperty key, out object value);
        Properties[key] = value;
      }
      if (Properties.TryGetValue(LayerProperty.DefinitionFilterChoices, out object choices))
        DefinitionFilterChoices = choices as CIMDefinitionFilter[];
      if (Properties.TryGetValue(LayerProperty.GraphicElements, out object storage))
        ElementStorage = storage as CIMElementStorage;
    }

    public Dictionary<LayerProperty, object> Properties { get; }

    public CIMDefinitionFilter[] DefinitionFilterChoices { get; set; }

    public CIMElementStorage ElementStorage { get; set; }
  }
}
