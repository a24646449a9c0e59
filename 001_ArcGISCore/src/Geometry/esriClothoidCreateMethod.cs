namespace ArcGIS.Core.Geometry
{
  /// <summary>
  /// How a clothoid is given: by its length or by its angle. Passed to the native geometry
  /// engine as a flag (ByLength or not); numbered from 0.
  /// </summary>
  public enum esriClothoidCreateMethod
  {
    ByLength = 0
  }

  /// <summary>
  /// How curves are densified. The native values are not known here: numbered from 0.
  /// </summary>
  public enum esriCurveDensifyMethod
  {
  }
}
