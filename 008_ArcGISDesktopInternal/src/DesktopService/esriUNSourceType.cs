namespace ArcGIS.Desktop.Internal.DesktopService
{
  /// <summary>A network source's type code as the base network reports it (the mapping part's trace network page reads the same codes).</summary>
  public enum esriUNSourceType
  {
    esriUNSTJunction = 1,
    esriUNSTSimpleEdge = 2,
    esriUNSTComplexEdge = 3,
  }
}
