namespace ArcGIS.Desktop.Internal.Extensions
{
  /// <summary>
  /// The resources of the extension methods; a class, so that files importing
  /// ArcGIS.Desktop.Internal.Extensions reach them as LocalResources.DesktopExtensionsRes.
  /// </summary>
  internal static class LocalResources
  {
    /// <summary>
    /// The texts of the edit operations the extension methods build: their names, the progress,
    /// cancel and error messages made from a name ({0}), and the errors when the active map holds
    /// nothing the edit can be tied to.
    /// </summary>
    internal static class DesktopExtensionsRes
    {
      internal static string ActiveMapViewErrorMessage => "There is no active map view.";
      internal static string CannotEvaluateWithoutLayer => "The {0} has no layer or standalone table in the active map.";
      internal static string UtilityNetworkLayerErrorMessage => "There is no utility network layer in the active map.";

      internal static string ErrorMessage => "{0} failed.";
      internal static string ProgressMessage => "{0}...";
      internal static string CancelMessage => "{0} was cancelled.";

      internal static string AttributeRuleManager => "attribute rule manager";
      internal static string Topology => "topology";
      internal static string UtilityNetwork => "utility network";
      internal static string Version => "version";

      internal static string EvaluateMethod => "Evaluate Rules";
      internal static string UpdateErrorsMethod => "Update Errors";
      internal static string MarkAsExceptionMethod => "Mark As Exception";
      internal static string UnmarkAsExceptionMethod => "Unmark As Exception";
      internal static string ValidateTopologyMethod => "Validate Topology";
      internal static string ValidateNetworkTopologyMethod => "Validate Network Topology";
      internal static string EnableSubnetworkControllerMethod => "Enable Subnetwork Controller";
      internal static string DisableSubnetworkControllerMethod => "Disable Subnetwork Controller";
      internal static string CreateCircuitMethod => "Create Circuit";
      internal static string AlterCircuitMethod => "Alter Circuit";
      internal static string DeleteCircuitsMethod => "Delete Circuits";
      internal static string VerifyCircuitsMethod => "Verify Circuits";
      internal static string ReserveUnitIDsMethod => "Reserve Unit IDs";
      internal static string ResetGapsMethod => "Reset Gaps";
      internal static string ResizeMethod => "Resize";
    }
  }
}
