namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The ribbon image converters that the module imports statically; the module names none of
  /// their members, and no part declares the class.
  /// </summary>
  internal static class Ribbon_ImageConverters
  {
  }
}
