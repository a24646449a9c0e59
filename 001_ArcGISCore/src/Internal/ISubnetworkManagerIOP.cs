/*
 * Calls native subnetwork operations: enabling and disabling a controller, updating subnetworks,
 * updating the connected state, and exporting a subnetwork to a JSON file. Enable and disable
 * identify the controller by network source ID, feature global ID and terminal ID.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Core.Internal
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Guid("2C1D6914-BCC2-4303-8127-38F89275CAA0")]
  [InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
  [ComImport()]
  internal interface ISubnetworkManagerIOP
  {
    void SubnetworkManager_EnableController(IntPtr utilityNetworkHandle, int networkSourceID,
      Guid featureGlobalID, int terminalID, string controllerName, string subnetworkName,
      string tierName, string description, string notes);
    void SubnetworkManager_DisableController(IntPtr utilityNetworkHandle, int networkSourceID,
      Guid featureGlobalID, int terminalID);
    /// <summary>
    /// Takes a subnetwork name together with an all-subnetworks-in-tier flag, plus flags for
    /// continuing after failure and for running asynchronously.
    /// </summary>
    void SubnetworkManager_UpdateSubnetwork(IntPtr subnetworkManagerHandle,
      IntPtr workspaceHandle, string domainNetworkName,
      string tierName, bool allSubnetworksInTier, string subnetworkName,
      bool continueOnFailure, bool asynchronous,
      IntPtr traceConfigurationHandle);
    void SubnetworkManager_UpdateIsConnected(IntPtr subnetworkManagerHandle);
    /// <summary>
    /// Passes its options as flags and its filters as three arrays: result network attribute names,
    /// network source IDs and field names.
    /// </summary>
    void SubnetworkManager_ExportSubnetwork(IntPtr subnetworkManagerHandle,
      IntPtr utilityNetworkHandle,IntPtr workspaceHandle, string domainNetworkName,
      string tierName, string subnetworkName, bool includeDomainDescriptions,
      bool includeGeometry, bool includeFlowDirections, bool includePropagatedValues,
      bool isExportAcknowledged, bool featuresFound, bool connectivityFound, bool associationsFound,
      string[] resultNetworkAttributeNames, int[] networkSourceIDs, string[] fieldNames,
      string outputJsonPath, bool asynchronous);
  }
}
