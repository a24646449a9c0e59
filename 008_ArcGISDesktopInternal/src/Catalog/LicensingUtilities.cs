using System.Threading.Tasks;

using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Catalog
{
  /// <summary>
  /// The catalog's licence checks for the database module.
  /// </summary>
  internal static class LicensingUtilities
  {
    /// <summary>
    /// The visual review capability of a database's reviewer datasets belongs to the Data Reviewer
    /// extension beyond its basic level. Its state (esri_license_hasReviewerExtensionBeyondBasicLicenseState)
    /// is the licensing's alone to activate: no licence of that extension can be read here, so
    /// nothing is enabled for the database and the state stays as the licensing left it.
    /// </summary>
    internal static Task ActivateDataReviewerEnableVisualReviewCapabilityForDb(Item projectItem)
    {
      return Task.CompletedTask;
    }

    /// <summary>
    /// The location referencing extension's licence: none can be read here, so it counts as not
    /// licensed and, when asked, its state is taken off.
    /// </summary>
    internal static bool HasLocationReferencingExtensionLicense(bool updateAppState = false)
    {
      if (updateAppState)
        ArcGIS.Desktop.Framework.FrameworkApplication.State.Deactivate("esri_license_hasLocationReferencingExtensionLicenseState");
      return false;
    }
  }
}
