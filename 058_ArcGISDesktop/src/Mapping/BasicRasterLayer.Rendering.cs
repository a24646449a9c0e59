using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Mapping
{
  public abstract partial class BasicRasterLayer
  {
    /// <summary>Sets the colorizer of the layer's definition.</summary>
    public void SetColorizer(CIMRasterColorizer colorizer)
    {
      if (GetDefinition() is CIMRasterLayer definition)
      {
        definition.Colorizer = colorizer;
        SetDefinition(definition);
      }
    }
  }

  public partial class ImageServiceLayer
  {
    /// <summary>The mosaic rule of the layer's definition; null when it has none.</summary>
    public CIMMosaicRule GetMosaicRule() => (GetDefinition() as CIMImageServiceLayer)?.MosaicRule;

    /// <summary>Sets the mosaic rule of the layer's definition.</summary>
    public void SetMosaicRule(CIMMosaicRule mosaicRule)
    {
      if (GetDefinition() is CIMImageServiceLayer definition)
      {
        definition.MosaicRule = mosaicRule;
        SetDefinition(definition);
      }
    }
  }
}
