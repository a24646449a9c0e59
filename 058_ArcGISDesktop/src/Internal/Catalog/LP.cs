namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// What verifying a locator gives back (IInternalCatalogFindManager.VerifyLocatorAsync). No file
  /// reads a member of it.
  /// </summary>
  public sealed class LP
  {
  }
}
