namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// How the Z values of features are read when they are drawn in a map: as heights on the
  /// ellipsoid, as heights authored in Web Mercator, or on an elevation surface (the map's current
  /// ground surface or the surfaces of the map's layer list).
  /// </summary>
  public abstract class ElevationTypeDefinition
  {
  }

  /// <summary>Z values are heights on the ellipsoid and need only a projection.</summary>
  public sealed class EllipsoidInterpretation : ElevationTypeDefinition
  {
  }

  /// <summary>Z values are direct heights authored in Web Mercator.</summary>
  public sealed class FeatureInWebMercator : ElevationTypeDefinition
  {
  }

  /// <summary>Z values stand on the map's current ground surface.</summary>
  public sealed class CurrentSurface : ElevationTypeDefinition
  {
  }

  /// <summary>Z values stand on the elevation surfaces of the map's layer list.</summary>
  public sealed class LayerListSurface : ElevationTypeDefinition
  {
  }
}
