using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork
{
  /// <summary>
  /// Contains information about the capabilities of a utility network service.
  /// </summary>
  public class UtilityNetworkServerCapabilities
  {
    /// <summary>
    /// Built from the list of capability codes the service reports plus its schema version; every
    /// flag starts false and only a recognised code or a schema threshold turns it on.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal UtilityNetworkServerCapabilities(int[] supportedCapabilities, int schemaVersion)
    {
      // Codes may arrive in any order and duplicates are harmless, since each case only sets a
      // flag to true; an empty array leaves every code-driven flag false.
      for (var index = 0; index < supportedCapabilities.Length; index++)
      {
        // Codes with no case here (for example 9 to 12, 29 to 34, 45, 48, 49, 52, 56 to 60) fall
        // through and are silently ignored, so new codes reported by a service change nothing
        // until a case is added.
        switch (supportedCapabilities[index])
        {
          // Each case ends with continue rather than break; both just move on to the next code
          // because nothing follows the switch inside the loop.
          case 1:
            SupportsAggregatedGeometryAsTraceResult = true;
            continue;
          case 2:
            SupportsExportSubnetworkAssociations = true;
            continue;
          case 3:
            SupportsFilterBarriers = true;
            continue;
          case 4:
            SupportsQueryAssociations = true;
            continue;
          case 5:
            SupportsIncludeUpToFirstSpatialContainer = true;
            continue;
          case 6:
            SupportsJunctionEdgeAssociations = true;
            continue;
          case 7:
            SupportsMidspanAssociations = true;
            continue;
          case 8:
            SupportsTraverseAssociations = true;
            continue;
          case 13:
            SupportsTraceConfigurations = true;
            continue;
          case 14:
            SupportsValidationTypeRebuild = true;
            continue;
          case 15:
            SupportsValidationTypeForceRebuild = true;
            continue;
          case 16:
            SupportsDiagnostics = true;
            continue;
          case 17:
            SupportsValidationSets = true;
            continue;
          case 18:
            SupportsValidationTypes = true;
            continue;
          case 19:
            SupportsLocations = true;
            continue;
          case 20:
            SupportsAssociations = true;
            continue;
          case 21:
            SupportsOverrides = true;
            continue;
          case 22:
            SupportsTraceValidateLocatability = true;
            continue;
          case 23:
            SupportsTraceAllowIndeterminateFlow = true;
            continue;
          case 24:
            SupportsDisableTopology = true;
            continue;
          case 25:
            SupportsEnableTopology = true;
            continue;
          case 26:
            SupportsFlowDirections = true;
            continue;
          case 27:
            SupportsValidateAsync = true;
            continue;
          case 28:
            SupportsTraceConnectivityResults = true;
            continue;
          case 35:
            SupportsAsyncExportSubnetwork = true;
            continue;
          case 36:
            SupportsAsyncUpdateIsConnected = true;
            continue;
          case 37:
            SupportsAsyncTrace = true;
            continue;
          case 38:
            SupportsAsyncEnableTopology = true;
            continue;
          case 39:
            SupportsAsyncDisableTopology = true;
            continue;
          case 40:
            SupportsExportSubnetworkIncludeDomainDescriptions = true;
            continue;
          case 41:
            SupportsTraceSystemNetworkAttributes = true;
            continue;
          case 42:
            SupportsTraceFeatureElementResults = true;
            continue;
          case 43:
            SupportsTraceAssociationResults = true;
            continue;
          case 44:
            SupportsPBFResponse = true;
            continue;
          case 46:
            SupportsTraceSynthesizeGeometries = true;
            continue;
          case 47:
            SupportsPathTrace = true;
            continue;
          case 50:
            SupportsCircuits = true;
            continue;
          case 51:
            SupportsRelatedRecordResults = true;
            continue;
          case 53:
            SupportsConnectivityInference = true;
            continue;
          case 54:
            SupportsPropagatorResetters = true;
            continue;
          case 55:
            SupportsOutSR = true;
            continue;
          case 61:
            SupportsFlowDirectionResults = true;
            continue;
        }
      }

      // When the schema is above the threshold the following is true.
      if (schemaVersion >= 5)
      {
        // These three flags come only from the schema version, never from the code list; the
        // thresholds are cumulative, so schema 8 sets all three and schema 5 sets only this one.
        SupportsAsyncLocationsQuery = true;
      }

      // A schema of 6 or 7 sets this and the locations flag but not unit identifiers.
      if (schemaVersion >= 6)
      {
        SupportsValidationDiscoveredSubnetworks = true;
      }

      // Schema 8 or higher is the only way unit identifiers become supported.
      if (schemaVersion >= 8)
      {
        SupportsUnitIdentifiers = true;
      }
    }

    /// <summary>
    /// Indicates whether the asynchronous trace operation is supported.
    /// </summary>
    public bool SupportsAsyncTrace { get; }

    /// <summary>
    /// Indicates whether returning a single geometry that is an aggregation of all edge and junction geometries is supported.
    /// </summary>
    public bool SupportsAggregatedGeometryAsTraceResult { get; }

    /// <summary>
    /// Indicates whether limiting what barriers are considered during a trace is supported.
    /// </summary>
    public bool SupportsFilterBarriers { get; }

    /// <summary>
    /// Indicates whether including all network elements up to the first spatial container is supported.
    /// </summary>
    public bool SupportsIncludeUpToFirstSpatialContainer { get; }

    /// <summary>
    /// Indicates whether returning a set of utility network elements that would be traversed for each trace configuration in a single trace call is supported.
    /// </summary>
    public bool SupportsTraceConfigurations { get; }

    /// <summary>
    /// Indicates whether return a set of locations along the edge is supported.
    /// </summary>
    public bool SupportsLocations { get; }

    /// <summary>
    /// Indicates whether traces verify that the starting points are located on valid edges is supported.
    /// </summary>
    public bool SupportsTraceValidateLocatability { get; }

    /// <summary>
    /// Indicates whether traces assume a flow direction on edges with indeterminate flow direction is supported.
    /// </summary>
    public bool SupportsTraceAllowIndeterminateFlow { get; }

    /// <summary>
    /// Indicates whether returning connectivity results in a trace is supported.
    /// </summary>
    public bool SupportsTraceConnectivityResults { get; }

    /// <summary>
    /// Indicates whether returning the results of network attributes on elements is supported.
    /// </summary>
    public bool SupportsTraceSystemNetworkAttributes { get; }

    /// <summary>
    /// Indicates whether returning feature element results in a trace is supported.
    /// </summary>
    public bool SupportsTraceFeatureElementResults { get; }

    /// <summary>
    /// Indicates whether returning association results in trace is supported.
    /// </summary>
    public bool SupportsTraceAssociationResults { get; }

    /// <summary>
    /// Indicates whether synthesizing geometries for junctions prior to aggregating when tracing is supported.
    /// </summary>
    public bool SupportsTraceSynthesizeGeometries { get; }

    /// <summary>
    /// Indicates whether using the path trace type using start points as sources is supported.
    /// </summary>
    public bool SupportsPathTrace { get; }

    /// <summary>
    /// Indicates whether returning related record results is supported.
    /// </summary>
    public bool SupportsRelatedRecordResults { get; }

    /// <summary>
    /// Indicates whether connectivity inference is supported.
    /// </summary>
    public bool SupportsConnectivityInference { get; }

    /// <summary>
    /// Indicates whether propagator resetters are supported.
    /// </summary>
    public bool SupportsPropagatorResetters { get; }

    /// <summary>
    /// Indicates whether the asynchronous locations query is supported.
    /// </summary>
    public bool SupportsAsyncLocationsQuery { get; }

    /// <summary>
    /// Indicates whether querying flow directions is supported.
    /// </summary>
    public bool SupportsFlowDirectionResults { get; }

    /// <summary>
    /// Indicates whether exporting associations in subnetworks is supported.
    /// </summary>
    public bool SupportsExportSubnetworkAssociations { get; }

    /// <summary>
    /// Indicates whether the asynchronous ExportSubnetwork operation is supported.
    /// </summary>
    public bool SupportsAsyncExportSubnetwork { get; }

    /// <summary>
    /// Indicates whether including domain descriptions in a subnetwork export is supported.
    /// </summary>
    public bool SupportsExportSubnetworkIncludeDomainDescriptions { get; }

    /// <summary>
    /// Indicates whether validation of discovered subnetworks is supported.
    /// </summary>
    public bool SupportsValidationDiscoveredSubnetworks { get; }

    /// <summary>
    /// Indicates whether returning associations is supported.
    /// </summary>
    public bool SupportsAssociations { get; }

    /// <summary>
    /// Indicates whether querying associations is supported.
    /// </summary>
    public bool SupportsQueryAssociations { get; }

    /// <summary>
    /// Indicates whether junction-edge associations are supported.
    /// </summary>
    public bool SupportsJunctionEdgeAssociations { get; }

    /// <summary>
    /// Indicates whether midspan associations are supported.
    /// </summary>
    public bool SupportsMidspanAssociations { get; }

    /// <summary>
    /// Indicates whether traverse associations are supported.
    /// </summary>
    public bool SupportsTraverseAssociations { get; }

    /// <summary>
    /// Indicates whether enabling topology is supported.
    /// </summary>
    public bool SupportsEnableTopology { get; }

    /// <summary>
    /// Indicates whether disabling topology is supported.
    /// </summary>
    public bool SupportsDisableTopology { get; }

    /// <summary>
    /// Indicates whether the asynchronous EnableNetworkTopology operation is supported.
    /// </summary>
    public bool SupportsAsyncEnableTopology { get; }

    /// <summary>
    /// Indicates whether the asynchronous DisableNetworkTopology operation is supported.
    /// </summary>
    public bool SupportsAsyncDisableTopology { get; }

    /// <summary>
    /// Indicates whether rebuilding topology is supported.
    /// </summary>
    public bool SupportsValidationTypeRebuild { get; }

    /// <summary>
    /// Indicates whether force rebuilding topology is supported.
    /// </summary>
    public bool SupportsValidationTypeForceRebuild { get; }

    /// <summary>
    /// Indicates whether querying network diagnostic results from the service is supported.
    /// </summary>
    public bool SupportsDiagnostics { get; }

    /// <summary>
    /// Indicates whether validating network sets from the service is supported.
    /// </summary>
    public bool SupportsValidationSets { get; }

    /// <summary>
    /// Indicates whether validating network types from the service is supported.
    /// </summary>
    public bool SupportsValidationTypes { get; }

    /// <summary>
    /// Indicates whether the asynchronous Validate operation is supported.
    /// </summary>
    public bool SupportsValidateAsync { get; }

    /// <summary>
    /// Indicates whether the query circuits operation is supported.
    /// </summary>
    public bool SupportsCircuits { get; }

    /// <summary>
    /// Indicates whether unit identifiers are supported.
    /// </summary>
    public bool SupportsUnitIdentifiers { get; }

    /// <summary>
    /// Indicates whether querying network overrides is supported.
    /// </summary>
    public bool SupportsOverrides { get; }

    /// <summary>
    /// Indicates whether flow directions are supported.
    /// </summary>
    public bool SupportsFlowDirections { get; }

    /// <summary>
    /// Indicates whether the asynchronous UpdateIsConnected operation is supported.
    /// </summary>
    public bool SupportsAsyncUpdateIsConnected { get; }

    /// <summary>
    /// Indicates whether making requests and receiving responses using the Protocol Buffer Format is supported.
    /// </summary>
    public bool SupportsPBFResponse { get; }

    /// <summary>
    /// Indicates whether specifying a custom spatial reference for returned geometries is supported.
    /// </summary>
    public bool SupportsOutSR { get; }
  }
}
