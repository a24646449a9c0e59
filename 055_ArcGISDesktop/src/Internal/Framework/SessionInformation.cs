namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>The values FrameworkApplication.QuerySessionInformation answers with.</summary>
  public static class SessionInformation
  {
    /// <summary>The session the splash screens lay out at their fixed size (a remote session).</summary>
    public const int ArcGISLicenseLevelBasic = 1;
  }
}
