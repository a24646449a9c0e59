/*
 * Describes a vector field raster colorizer by a magnitude band index, a direction band index, the
 * IsUVComponents flag and a symbolization type. GetProperties adds whichever of these have values
 * to a native property set tagged with type code 8, and returns null if the set cannot be created.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Mapping
{
  public  class VectorFieldColorizerDefinition : RasterColorizerDefinition
  {
    public int? MagnitudeBandIndex { get; set; }
    public int? DirectionBandIndex { get; set; }
    public bool? IsUVComponents { get; set; }

    public SymbolizationType? TheSymbolizationType { get; set; }

    /// <summary>
    /// By default, IsUVComponents is false and the symbolization is AngleDirection.
    /// </summary>
    public VectorFieldColorizerDefinition(int magnitudeBandIndex, int directionBandIndex, bool isUVComponents = false, SymbolizationType symbolizationType = 
      SymbolizationType.AngleDirection)
    {
      MagnitudeBandIndex = magnitudeBandIndex;
      DirectionBandIndex = directionBandIndex;
      IsUVComponents = isUVComponents;
      TheSymbolizationType = symbolizationType;
    }

    /// <summary>
    /// Leaves every setting null, so only the type code is written until properties are set.
    /// </summary>
    public VectorFieldColorizerDefinition()
    {
      MagnitudeBandIndex = null;
      DirectionBandIndex = null;
      IsUVComponents = null;
      TheSymbolizationType = null;
    }

    internal override INativePropertySet GetProperties()
    {
      INativePropertySet properties = MappingModule.Current.MapAuthoringService.CreateNativePropertySet();
      if (properties == null)
        return null;

      properties.AddKeyValue("Type", 8);

      if (MagnitudeBandIndex.HasValue)
        properties.AddKeyValue("MagnitudeBandIndex", MagnitudeBandIndex);

      if (DirectionBandIndex.HasValue)
        properties.AddKeyValue("DirectionBandIndex", DirectionBandIndex);

      if (IsUVComponents.HasValue)
        properties.AddKeyValue("IsUVComponents", IsUVComponents);

      // The property is named TheSymbolizationType, but its key in the set is "SymbolizationType".
      if (TheSymbolizationType.HasValue)
        properties.AddKeyValue("SymbolizationType", TheSymbolizationType);

      return properties;
    }
  }
}
