namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// What verifying a locator gives back (IInternalCatalogFindManager.VerifyLocatorAsync): whether
  /// the locator is valid.
  /// </summary>
  public sealed class LP
  {
    public bool _isValid;
  }
}
