namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>
  /// The static members that the field groups dialog's view model imports (using static); it calls
  /// none of them by its short name, so the class holds none.
  /// </summary>
  internal static class InternalCompatibilityShim
  {
  }
}
