using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Trace
{
	/// <summary>
	/// Defines a configuration of properties for a utility network trace or export.
	/// </summary>
	/// <remarks>
	/// Specify instances of this class as a trace property or as a function result.
	/// </remarks>
	public class TraceConfiguration
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly Traversability _traversability = new();

		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly Filter _filter = new();
		
		/// <summary>
		/// Initializes a new instance of the <see cref="TraceConfiguration"/> class.
		/// </summary>
		public TraceConfiguration()
		{
			// Barriers found during the trace are returned unless a caller turns this off.
			IncludeBarriersWithResults = true;
			ValidateConsistency = true;
			// Tracing through sources whose flow is indeterminate is allowed by default.
			AllowIndeterminateFlow = true;
			UseDigitizedDirection = false;
			// -1 is the default for both path count and hop limit, and no other value in this
			// class replaces it.
			NumPaths = -1;
			MaxHops = -1;
			// Connectivity inference and geometry synthesis are both off unless requested.
			InferConnectivity = false;
			SynthesizeGeometries = false;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="TraceConfiguration"/> class from a native trace configuration handle.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal TraceConfiguration(IntPtr traceConfigurationHandle, UtilityNetworkDefinition utilityNetworkDefinition)
		{
			// This constructor skips the defaults set in the public one, so every property comes
			// from the native handle and its fetch call.
			TraceUtil.FetchAndSetTraceConfigurationProperties(traceConfigurationHandle, utilityNetworkDefinition, this, null);
		}

		/// <summary>
		/// Defines the traversability properties of a trace or export configuration.
		/// </summary>
		/// <remarks>
		/// Use to specify the trace function and scope, as well as terminal barriers and filter traversability.
		/// </remarks>
		public Traversability Traversability => _traversability;
		
		/// <summary>
		/// Defines the filter options for a category in a trace or export configuration.
		/// </summary>
		public Filter Filter => _filter;

		/// <summary>
		/// A list of <see cref="Function"/> objects to compute in a trace or export.
		/// </summary>
		public IReadOnlyList<Function> Functions { get; set; }

		/// <summary>The output condition.</summary>
		/// <remarks>Return only the elements that meet the output condition.</remarks>
		public Condition OutputCondition { get; set; }

		/// <summary>A list of asset types to return in results.</summary>
		public IReadOnlyList<AssetType> OutputAssetTypes { get; set; }

		/// <summary>Include barriers that are found during the trace.</summary>
		/// <remarks>Barriers found typically result from reaching a barrier element while tracing.</remarks>
		public bool IncludeBarriersWithResults { get; set; }

		/// <summary>When <see langword="true"/>, select features that contain features within the result set.</summary>
		public bool IncludeContainers { get; set; }

		/// <summary>When <see langword="true"/>, select features that are in any containers found up to an including the first spatial container in their container.</summary>
		public bool IncludeUpToFirstSpatialContainer { get; set; }

		/// <summary>When <see langword="true"/>, select features that are contained within features that are within the result set.</summary>
		public bool IncludeContent { get; set; }

		/// <summary>When <see langword="true"/>, select features that are within or attach to features found in the result set.</summary>
		public bool IncludeStructures { get; set; }

		/// <summary>
		/// Defines solver properties that are applied after computing the functions and filters during traversal.
		/// </summary>
		public IReadOnlyList<Propagator> Propagators { get; set; }

		/// <summary>
		/// The domain network from which to retrieve the geometric network and utility network names to set as the output feature class.
		/// </summary>
		public DomainNetwork DomainNetwork { get; set; }

		/// <summary>Defines the source tier to use for tier specific traces.</summary>
		public Tier SourceTier { get; set; }

		/// <summary>Defines the target tier to use for tier specific traces.</summary>
		public Tier TargetTier { get; set; }

		/// <summary>
		/// When configurations are processed using a workflow manager service in ArcGIS Pro,
		/// checks network attribute values in the configuration to ensure that values and types are compatible or
		/// whether they fit within minimum and maximum values.
		/// </summary>
		/// <remarks>
		/// Set this property to <see langword="true"/> to check whether network attribute values in the configuration are consistent;
		/// otherwise <see langword="false"/>. This property is ignored if the configuration is executed from ArcGIS Desktop.
		/// </remarks>
		public bool ValidateConsistency { get; set; }

		/// <summary>
		/// Indicates whether arguments for operations as set in the configuration have network sources and
		/// network attributes that are locatable in the subnetwork topology.
		/// 
		/// When configurations are processed using a workflow manager service in ArcGIS Pro,
		/// checks whether network sources and network attributes in the configuration are locatable.
		/// </summary>
		/// <remarks>
		/// Set this property to <see langword="true"/> to validate whether a network source and network attributes
		/// are locatable in the subnetwork topology belonging to the subnetwork.
		/// A source or network attribute is locatable if it would previously return a value of <see langword="true"/> for IsValueLocatable
		/// <see langword="false"/> otherwise. If a source or network attribute is not locatable in the subnetwork topology for the subnetwork, this property is
		/// <see langword="false"/>.
		/// </remarks>
		public bool ValidateLocatability { get; set; }

		/// <summary>
		/// The network attribute used when computing shortest paths.
		/// </summary>
		public NetworkAttribute ShortestPathNetworkAttribute { get; set; }

		/// <summary>
		/// Specifies whether barriers apply to the locations they were encountered on, when the location is a starting location for a trace.
		/// </summary>
		/// <remarks>
		/// Set to <see langword="true"/> to avoid void the starting locations if they matched the barriers.
		/// This has no effect on filter barriers or functions with an operator of <see cref="FunctionOperatorType.FunctionOperatorBarrier"/>.
		/// </remarks>
		/// <note type="important">
		/// This property is not applicable to circuit traces.
		/// </note>
		public bool IgnoreBarriersAtStartingPoints { get; set; }

		/// <summary>
		/// Specifies whether isolated features are allowed in the results.
		/// </summary>
		/// <remarks>
		/// An isolated feature is a feature that is not connected to any network source; therefore, it is not found by a trace.
		/// <para>
		/// To include isolated junction and edge elements in the trace result when the trace finds a junction, set <see cref="IgnoreBarriersAtStartingPoints"/> to <see langword="true"/>.
		/// </para></remarks>
		public bool IncludeIsolatedFeatures { get; set; }

		/// <summary>
		/// Specifies whether a trace should allow indeterminate flow.
		/// </summary>
		/// <remarks>
		/// If indeterminate flow is disallowed on a network source with <see langword="false"/>,
		/// the trace function will mark the trace incomplete when tracing through the source if the source
		/// has a direction of <see cref="FlowDirection.IndeterminateFlow"/>.
		/// </remarks>
		public bool AllowIndeterminateFlow { get; set; }

		/// <summary>
		/// Specifies whether to forcefully use the digitized direction when tracing shortest paths.
		/// </summary>
		/// <remarks>
		/// This must be set to <see langword="true"/> to allow traces that compute the shortest paths from multiple starting locations.
		/// </remarks>
		public bool UseDigitizedDirection { get; set; }

		/// <summary>
		/// Specifies the desired number of paths to find when computing the shortest path function.
		/// </summary>
		public int NumPaths { get; set; }

		/// <summary>
		/// Specifies the maximum number of hops a path can contain to be a valid result.
		/// </summary>
		public int MaxHops { get; set; }

		/// <summary>Specifies whether connectivity is automatically inferred for point or line features.</summary>
		public bool InferConnectivity { get; set; }

		/// <summary>
		/// When a trace requests geometries, this parameter allows for synthesized geometries to be returned when
		/// the returned feature does not have a geometry.
		/// </summary>
		/// <remarks>
		/// For example, terminal edge features will be synthesized to have geometry.
		/// </remarks>
		public bool SynthesizeGeometries { get; set; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string SubnetworkName { get; set; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal string CircuitName { get; set; }
	}
}
