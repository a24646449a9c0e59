namespace ArcGIS.Desktop.Internal.Framework
{
  /// <summary>The region of the user experience improvement program.</summary>
  internal enum EueiRegionEnum
  {
    None,
  }

  /// <summary>Opens the licensing dialog.</summary>
  internal delegate void OpenLicensingDlgDelegate();

  /// <summary>The application's help.</summary>
  internal sealed class HelpModel
  {
  }
}
