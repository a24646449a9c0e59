/*
 * Numbered choices for a license level and for the kind of license server.
 */
namespace ArcGIS.Desktop.Core.Licensing.Configuration
{
  internal enum LicenseLevel
  {
    Advanced = 1,
    Standard = 3,
    Basic = 11
  }

  internal enum LicenseServer
  {
    Online = 0,
    Portal = 1,
    Local = 2
  }
}
