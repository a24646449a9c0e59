namespace ArcGIS.Core.Licensing
{
  /// <summary>
  /// Product license level (LicenseInformation.Level maps the native level to it).
  /// </summary>
  public enum LicenseLevels
  {
    None,
    Basic,
    Standard,
    Advanced
  }
}
