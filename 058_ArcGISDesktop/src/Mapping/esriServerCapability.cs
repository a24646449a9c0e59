/*
 * Names the capabilities a service may report, as an enum in which every member has an explicit
 * integer value. The values run from 1 to 57 with 48 unassigned. No member has the value 0, so
 * default(esriServerCapability) or an unset field of this type holds a number that matches no name
 * and prints as "0".
 */
namespace ArcGIS.Desktop.Mapping
{
	/// <summary>
	/// Capabilities that a service may support.
	/// </summary>
	public enum esriServerCapability
	{
		/// <summary>
		/// The explicit values pin each member's number, so inserting or reordering lines does not
		/// shift the others. A new member needs an unused number, such as 58.
		/// </summary>
		esriSCUNSupportsAggregatedGeometryAsTraceResult = 1,
		esriSCUNSupportsExportSubnetworkAssociations = 2,
		esriSCUNSupportsFilterBarriers = 3,
		esriSCUNSupportsQueryAssociations = 4,
		esriSCUNSupportsIncludeUpToFirstSpatialContainer = 5,
		esriSCUNSupportsJunctionEdgeAssociations = 6,
		esriSCUNSupportsMidspanAssociations = 7,
		esriSCUNSupportsTraverseAssociations = 8,
		esriSCVSSupportsTopologyValidation = 9,
		esriSCVSSupportsTopologyErrorModification = 10,
		esriSCVMSSupportsConflictDetectionByAttribute = 11,
		esriSCVMSSupportsPartialPost = 12,
		esriSCUNSupportsTraceConfigurations = 13,
		esriSCUNSupportsValidationTypeRebuild = 14,
		esriSCUNSupportsValidationTypeForceRebuild = 15,
		esriSCUNSupportsDiagnostics = 16,
		esriSCUNSupportsValidationSets = 17,
		esriSCUNSupportsValidationTypes = 18,
		esriSCUNSupportsLocations = 19,
		esriSCUNSupportsAssociations = 20,
		esriSCUNSupportsOverrides = 21,
		esriSCUNSupportsTraceValidateLocatability = 22,
		esriSCUNSupportsTraceAllowIndeterminateFlow = 23,
		esriSCUNSupportsDisableTopology = 24,
		esriSCUNSupportsEnableTopology = 25,
		esriSCUNSupportsFlowDirections = 26,
		esriSCUNSupportsValidateAsync = 27,
		esriSCUNSupportsTraceConnectivityResults = 28,
		esriSCVMSSupportsHistoricalMarkers = 29,
		esriSCVMSSupportsDifferencesFromMoment = 30,
		esriSCVMSSupportsDifferencesWithLayers = 31,
		esriSCVMSSupportsAsyncReconcile = 32,
		esriSCVMSSupportsAsyncPost = 33,
		esriSCVMSSupportsAsyncDifferences = 34,
		esriSCUNSupportsAsyncExportSubnetwork = 35,
		esriSCUNSupportsAsyncUpdateIsConnected = 36,
		esriSCUNSupportsAsyncTrace = 37,
		esriSCUNSupportsAsyncEnableTopology = 38,
		esriSCUNSupportsAsyncDisableTopology = 39,
		esriSCUNSupportsExportSubnetworkIncludeDomainDescriptions = 40,
		esriSCUNSupportsTraceSystemNetworkAttributes = 41,
		esriSCUNSupportsTraceFeatureElementResults = 42,
		esriSCUNSupportsTraceAssociationResults = 43,
		esriSCUNSupportsPBFResponse = 44,
		esriSCVSSupportsWriteErrors = 45,
		esriSCUNSupportsTraceSynthesizeGeometries = 46,
		esriSCUNSupportsPathTrace = 47,
		/// <summary>
		/// No member has the value 48. Casting 48 to this enum gives a value that Enum.IsDefined
		/// rejects and that ToString renders as "48".
		/// </summary>
		esriSCVSSupportsWriteErrorsWithSketchGeometries = 49,
		esriSCUNSupportsCircuits = 50,
		esriSCUNSupportsRelatedRecordResults = 51,
		esriSCUNSupportsCircuitTrace = 52,
		esriSCUNSupportsConnectivityInference = 53,
		esriSCUNSupportsPropagatorResetters = 54,
		// The capabilities the reviewer asks of a feature service: archiving, and drawing its layers as static images.
		Archive = 55,
		/// <summary>
		/// These two members and Archive do not share the esriSC prefix of the members above, but
		/// they continue the same numeric sequence as 55, 56 and 57.
		/// </summary>
		esriServerCapabilityRenderingModeFSAVRStaticImage = 56,
		esriServerCapabilityRenderingModeSVRStaticImage = 57,
	}
}
