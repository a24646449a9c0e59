namespace ArcGIS.Desktop.Internal.Core
{
  /// <summary>
  /// How a portal authenticates its users, as the native portal service reports it.
  /// </summary>
  public enum PortalSecurityConfigType
  {
    SECURITY_CONFIG_TYPE_TOKEN = 0,
    SECURITY_CONFIG_TYPE_HTTP_BASIC,
    SECURITY_CONFIG_TYPE_IWA,
    SECURITY_CONFIG_TYPE_PKI
  }
}
