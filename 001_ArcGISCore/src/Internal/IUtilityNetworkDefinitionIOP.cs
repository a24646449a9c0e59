/*
 * Declares the COM calls that read a utility network definition: its name, schema version, extent,
 * sources, attributes, domain networks, table and field names, and terminal configurations. Each
 * call takes a native handle, and many return further handles as IntPtr. Later calls here, such as
 * the terminal configuration and valid path readers, take those handles as input, so a caller
 * walks the definition by passing each handle down to the next call.
 */
#nullable disable
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace ArcGIS.Core.Internal
{
  [ComImport]
  [Guid("7897BC08-BAB2-426D-98AF-5778BAFB3919")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  //The type 'ArcGIS.Core.Internal.IUtilityNetworkDefinitionIOP' has been marked as `EditorBrowsableState.Never` and as such should not be used by the user.
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal interface IUtilityNetworkDefinitionIOP
  {
    string UtilityNetworkDefinition_GetName(IntPtr utilityNetworkDefinitionHandle);

    string UtilityNetworkDefinition_GetSchemaVersion(IntPtr utilityNetworkDefinitionHandle);

    IntPtr UtilityNetworkDefinition_GetExtent(IntPtr utilityNetworkDefinitionHandle);

    IntPtr[] UtilityNetworkDefinition_GetNetworkSources(IntPtr utilityNetworkDefinitionHandle);

    IntPtr UtilityNetworkDefinition_GetTerminalConfiguration(IntPtr utilityNetworkDefinitionHandle, int terminalConfigurationID);

    IntPtr[] UtilityNetworkDefinition_GetTerminalConfigurations(IntPtr utilityNetworkDefinitionHandle);

    /// <summary>
    /// Reads a configuration from a handle produced by one of the two terminal configuration
    /// getters. The returned validConfigurationPathHandles are inputs for
    /// UtilityNetworkDefinition_GetValidConfigurationPathInfo. The Directionality enum is
    /// marshalled as its underlying integer.
    /// </summary>
    void UtilityNetworkDefinition_GetTerminalConfigurationInfo(IntPtr terminalConfigurationHandle,
      out int terminalConfigurationID,
      out string terminalConfigurationName,
      out ArcGIS.Core.Data.UtilityNetwork.Directionality directionality, out int terminalCount,
      out IntPtr[] validConfigurationPathHandles, out string defaultConfigurationPathName);

    /// <summary>
    /// Takes the same terminal configuration handle plus a position and returns the terminal's own
    /// ID separately, so the index passed in and the ID returned are distinct values.
    /// </summary>
    void UtilityNetworkDefinition_GetTerminalInfo(IntPtr terminalConfigurationHandle, int terminalIndex, out int terminalID,
      out string terminalName, out bool isUpstreamTerminal);

    /// <summary>
    /// The from and to terminal IDs come back as two separate int arrays rather than as pairs.
    /// </summary>
    void UtilityNetworkDefinition_GetValidConfigurationPathInfo(IntPtr validConfigurationPathHandle,
      out string name,
      out string description,
      out int[] arrayOfFromTerminalIDs, out int[] arrayOfToTerminalIDs);

    IntPtr[] UtilityNetworkDefinition_GetNetworkAttributes(IntPtr utilityNetworkDefinitionHandle);

    IntPtr[] UtilityNetworkDefinition_GetDomainNetworks(IntPtr utilityNetworkDefinitionHandle);

    string UtilityNetworkDefinition_GetSubnetworksTableName(IntPtr utilityNetworkDefinitionHandle);

    string UtilityNetworkDefinition_GetDirtyAreaTableName(IntPtr utilityNetworkDefinitionHandle);

    string UtilityNetworkDefinition_GetPointErrorsTableName(IntPtr utilityNetworkDefinitionHandle);

    string UtilityNetworkDefinition_GetLineErrorsTableName(IntPtr utilityNetworkDefinitionHandle);

    string UtilityNetworkDefinition_GetAssociationsTableName(IntPtr utilityNetworkDefinitionHandle);

    string[] UtilityNetworkDefinition_GetAvailableCategories(IntPtr utilityNetworkDefinitionHandle);

    string UtilityNetworkDefinition_GetAssetGroupField(IntPtr utilityNetworkDefinitionHandle);

    string UtilityNetworkDefinition_GetAssetTypeField(IntPtr utilityNetworkDefinitionHandle);

    string UtilityNetworkDefinition_GetAssociationStatusField(IntPtr utilityNetworkDefinitionHandle);

    /// <summary>
    /// This is the only getter here that returns two names at once, through out parameters instead
    /// of a return value.
    /// </summary>
    void UtilityNetworkDefinition_GetTelecomFieldNames(IntPtr utilityNetworkDefinitionHandle,
      out string firstUnitFieldName,
      out string lastUnitFieldName);
  }
}
