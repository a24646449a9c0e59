namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// The surface profile's data page imports ModalHelpers' members (using static) and uses none of
  /// them; so it holds none.
  /// </summary>
  internal static class PatchConvenience
  {
    internal static class ModalHelpers
    {
    }
  }
}
