/*
 * Supplies the network diagram code's localized error and warning texts. Each static property
 * looks up the string whose key is its own name through one shared ResourceManager, which is
 * created on first use for this class's assembly. The lookup runs on every read with the calling
 * thread's current UI culture. Nothing is cached here but the manager, so a change of UI culture
 * shows up on the next read.
 */
using System.Globalization;
using System.Resources;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.NetworkDiagrams.LocalResources
{
  /// <summary>The diagrams' error and warning messages, read from their resources by key.</summary>
  internal static class ExceptionAndWarningRes
  {
    /// <summary>
    /// Null until the ResourceManager property is first read. After that it holds the one manager
    /// that every message property reads through.
    /// </summary>
    private static ResourceManager _resourceManager;

    /// <summary>
    /// Built on the first read of any message. The base name picks the embedded .resources in this
    /// class's assembly. When a key is missing for the UI culture, ResourceManager falls back
    /// through the parent cultures and then to the neutral resources.
    /// </summary>
    private static ResourceManager ResourceManager
      => _resourceManager ??= new ResourceManager("ArcGIS.Desktop.NetworkAnalysis.NetworkDiagrams.LocalResources.ExceptionAndWarningRes", typeof(ExceptionAndWarningRes).Assembly);

    /// <summary>
    /// Passing CultureInfo.CurrentUICulture at call time means the same property can return
    /// different text on threads with different UI cultures. GetString gives null when the key is
    /// in none of the searched resource sets.
    /// </summary>
    internal static string AccountNotLicensedWithUNExtension => ResourceManager.GetString("AccountNotLicensedWithUNExtension", CultureInfo.CurrentUICulture);

    internal static string ApplyLayoutFailed => ResourceManager.GetString("ApplyLayoutFailed", CultureInfo.CurrentUICulture);

    internal static string CannotAddDiagramToMap => ResourceManager.GetString("CannotAddDiagramToMap", CultureInfo.CurrentUICulture);

    internal static string CannotInstantiateLayoutComponent => ResourceManager.GetString("CannotInstantiateLayoutComponent", CultureInfo.CurrentUICulture);

    internal static string DiagramNotConsistent => ResourceManager.GetString("DiagramNotConsistent", CultureInfo.CurrentUICulture);

    /// <summary>
    /// As with every property here, the key string repeats the property name exactly, so renaming
    /// one without the other makes the lookup miss.
    /// </summary>
    internal static string E_FAIL => ResourceManager.GetString("E_FAIL", CultureInfo.CurrentUICulture);

    internal static string EmptyDiagramName => ResourceManager.GetString("EmptyDiagramName", CultureInfo.CurrentUICulture);

    internal static string EmptyPortalUserNameException => ResourceManager.GetString("EmptyPortalUserNameException", CultureInfo.CurrentUICulture);

    internal static string FailedToCreateDiagramMap => ResourceManager.GetString("FailedToCreateDiagramMap", CultureInfo.CurrentUICulture);

    internal static string FailedToEditFlagsMissingLayer => ResourceManager.GetString("FailedToEditFlagsMissingLayer", CultureInfo.CurrentUICulture);

    internal static string FailedToRemoveFlagsMissingLayer => ResourceManager.GetString("FailedToRemoveFlagsMissingLayer", CultureInfo.CurrentUICulture);

    internal static string GroupIdentifierIsMissing => ResourceManager.GetString("GroupIdentifierIsMissing", CultureInfo.CurrentUICulture);

    internal static string ImageIdentifierIsMissing => ResourceManager.GetString("ImageIdentifierIsMissing", CultureInfo.CurrentUICulture);

    internal static string InvalidCustomLayoutMethod => ResourceManager.GetString("InvalidCustomLayoutMethod", CultureInfo.CurrentUICulture);

    internal static string NetworkNotValid => ResourceManager.GetString("NetworkNotValid", CultureInfo.CurrentUICulture);

    internal static string NoActiveDiagram => ResourceManager.GetString("NoActiveDiagram", CultureInfo.CurrentUICulture);

    internal static string NoActiveDiagramLayer => ResourceManager.GetString("NoActiveDiagramLayer", CultureInfo.CurrentUICulture);

    internal static string NoActiveDiagramTemplate => ResourceManager.GetString("NoActiveDiagramTemplate", CultureInfo.CurrentUICulture);

    internal static string NoActiveMap => ResourceManager.GetString("NoActiveMap", CultureInfo.CurrentUICulture);

    internal static string NoActiveNetwork => ResourceManager.GetString("NoActiveNetwork", CultureInfo.CurrentUICulture);

    internal static string NoDiagramToProcess => ResourceManager.GetString("NoDiagramToProcess", CultureInfo.CurrentUICulture);

    internal static string NoMapSelection => ResourceManager.GetString("NoMapSelection", CultureInfo.CurrentUICulture);

    internal static string NoSpatialReference => ResourceManager.GetString("NoSpatialReference", CultureInfo.CurrentUICulture);

    internal static string NullContext => ResourceManager.GetString("NullContext", CultureInfo.CurrentUICulture);

    internal static string SeveralInstances => ResourceManager.GetString("SeveralInstances", CultureInfo.CurrentUICulture);

    internal static string UnrelatedSelection => ResourceManager.GetString("UnrelatedSelection", CultureInfo.CurrentUICulture);

    /// <summary>
    /// Key names are matched case-sensitively, since the manager's IgnoreCase stays at its default
    /// of false, so the resource entry must be spelled with this exact casing.
    /// </summary>
    internal static string UserDoesNotHavePrivilegesToPerformThisOperation => ResourceManager.GetString("UserDoesNotHavePrivilegesToPerformThisOperation", CultureInfo.CurrentUICulture);
  }
}
