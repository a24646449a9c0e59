using System;
using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Core.Data.UtilityNetwork;

/// <summary>
/// Represents a tier in a utility network.
/// </summary>
public sealed class Tier
{
	#region Variables

	[EditorBrowsable(EditorBrowsableState.Never)]
	private DomainNetwork _domainNetwork;

	[EditorBrowsable(EditorBrowsableState.Never)]
	private readonly string _name;

	[EditorBrowsable(EditorBrowsableState.Never)]
	private readonly int _rank;

	[EditorBrowsable(EditorBrowsableState.Never)]
	private readonly TierTopologyType _topologyType;

	[EditorBrowsable(EditorBrowsableState.Never)]
	private readonly bool _isDisjointSubnetworkSupported;

	[EditorBrowsable(EditorBrowsableState.Never)]
	private readonly string _tierGroupName;

	/// <summary>
	/// Not readonly because SetSubnetworkFieldName can replace the value after construction.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	private string _subnetworkFieldName;

	[EditorBrowsable(EditorBrowsableState.Never)]
	private readonly EditMode _editModeForDefaultVersion;

	[EditorBrowsable(EditorBrowsableState.Never)]
	private readonly EditMode _editModeForNamedVersion;

	[EditorBrowsable(EditorBrowsableState.Never)]
	private readonly bool _isUpdateSubnetworkOnStructures;

	[EditorBrowsable(EditorBrowsableState.Never)]
	private readonly bool _isUpdateSubnetworkOnContainers;

	[EditorBrowsable(EditorBrowsableState.Never)]
	private TierGroup _tierGroup;

	[EditorBrowsable(EditorBrowsableState.Never)]
	private readonly IReadOnlyList<AssetType> _validDevices;

	[EditorBrowsable(EditorBrowsableState.Never)]
	private readonly IReadOnlyList<AssetType> _validLines;

	[EditorBrowsable(EditorBrowsableState.Never)]
	private readonly IReadOnlyList<AssetType> _validSubnetworkControllers;

	[EditorBrowsable(EditorBrowsableState.Never)]
	private readonly IReadOnlyList<AssetType> _validSubnetworkLines;

	[EditorBrowsable(EditorBrowsableState.Never)]
	private readonly IReadOnlyList<AssetType> _validJunctions;

	[EditorBrowsable(EditorBrowsableState.Never)]
	private readonly IReadOnlyList<AssetType> _validJunctionObjects;

	[EditorBrowsable(EditorBrowsableState.Never)]
	private readonly IReadOnlyList<AssetType> _validJOSubnetworkControllers;

	[EditorBrowsable(EditorBrowsableState.Never)]
	private readonly IReadOnlyList<AssetType> _validEdgeObjects;

	[EditorBrowsable(EditorBrowsableState.Never)]
	private readonly InternalTraceConfiguration _internalTraceConfiguration;

	[EditorBrowsable(EditorBrowsableState.Never)]
	private TraceConfiguration _traceConfiguration;

	[EditorBrowsable(EditorBrowsableState.Never)]
	private readonly IReadOnlyList<string> _diagramTemplateNames;

	#endregion Variables

	/// <summary>
	/// Stores every list as given, without copying or null checks. DomainNetwork, TierGroup and the
	/// cached trace configuration stay null until SetDomainNetwork, SetTierGroup and
	/// ProcessTraceConfiguration run after construction.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal Tier(
			string name,
			int rank,
			TierTopologyType topologyType,
			bool isDisjointSubnetworkSupported,
			string tierGroupName,
			string subnetworkFieldName,
			EditMode editModeForDefaultVersion,
			EditMode editModeForNamedVersion,
			bool isUpdateSubnetworkOnStructures,
			bool isUpdateSubnetworkOnContainers,
			IReadOnlyList<AssetType> validDevices,
			IReadOnlyList<AssetType> validLines,
			IReadOnlyList<AssetType> validSubnetworkControllers,
			IReadOnlyList<AssetType> validSubnetworkLines,
			IReadOnlyList<AssetType> validJunctions,
			IReadOnlyList<AssetType> validJunctionObjects,
			IReadOnlyList<AssetType> validJOSubnetworkControllers,
			IReadOnlyList<AssetType> validEdgeObjects,
			InternalTraceConfiguration internalTraceConfiguration,
			IReadOnlyList<string> diagramTemplateNames)
	{
		_name = name;
		_rank = rank;
		_topologyType = topologyType;
		_isDisjointSubnetworkSupported = isDisjointSubnetworkSupported;
		_tierGroupName = tierGroupName;
		_subnetworkFieldName = subnetworkFieldName;
		_editModeForDefaultVersion = editModeForDefaultVersion;
		_editModeForNamedVersion = editModeForNamedVersion;
		_isUpdateSubnetworkOnStructures = isUpdateSubnetworkOnStructures;
		_isUpdateSubnetworkOnContainers = isUpdateSubnetworkOnContainers;
		_validDevices = validDevices;
		_validLines = validLines;
		_validSubnetworkControllers = validSubnetworkControllers;
		_validSubnetworkLines = validSubnetworkLines;
		_validJunctions = validJunctions;
		_validJunctionObjects = validJunctionObjects;
		_validJOSubnetworkControllers = validJOSubnetworkControllers;
		_validEdgeObjects = validEdgeObjects;
		_internalTraceConfiguration = internalTraceConfiguration;
		_diagramTemplateNames = diagramTemplateNames;
	}

	/// <summary>
	/// Gets the name of the tier.
	/// </summary>
	public string Name => _name;

	/// <summary>
	/// Gets the rank of the tier.
	/// </summary>
	public int Rank => _rank;

	/// <summary>
	/// Gets the tier topology type of the tier.
	/// </summary>
	public TierTopologyType TopologyType => _topologyType;

	/// <summary>
	/// Gets a value indicating if subnetwork controllers are allowed to connect across disjoint subnetworks.
	/// </summary>
	public bool IsDisjointSubnetworkSupported => _isDisjointSubnetworkSupported;

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal void SetSubnetworkFieldName(string subnetworkFieldName)
	{
		_subnetworkFieldName = subnetworkFieldName;
	}

	/// <summary>
	/// Gets the name of the subnetwork ID field.
	/// </summary>
	public string SubnetworkFieldName => _subnetworkFieldName;

	/// <summary>
	/// Gets the edit mode supported in this tier when performing subnetwork updates from inside an edit operation.
	/// </summary>
	public EditMode GetEditModeForUpdateSubnetwork(VersionSpecification specification)
	{
		// Only DefaultVersion and NamedVersion are mapped; any other value, including an undefined
		// enum cast, throws ArgumentOutOfRangeException.
		if (specification == VersionSpecification.DefaultVersion)
		{
			return _editModeForDefaultVersion;
		}

		if (specification == VersionSpecification.NamedVersion)
		{
			return _editModeForNamedVersion;
		}

		throw new ArgumentOutOfRangeException(nameof(specification));
	}

	/// <summary>
	/// Determines whether a specific update subnetwork policy (such as updating subnetwork features
	/// connected to structures) is used for this tier.
	/// </summary>
	public bool HasUpdateSubnetworkPolicy(UpdateSubnetworkPolicy policy)
	{
		// Only Structures and Containers are mapped; any other value throws
		// ArgumentOutOfRangeException rather than returning false.
		if (policy == UpdateSubnetworkPolicy.Structures)
		{
			return _isUpdateSubnetworkOnStructures;
		}

		if (policy == UpdateSubnetworkPolicy.Containers)
		{
			return _isUpdateSubnetworkOnContainers;
		}

		throw new ArgumentOutOfRangeException(nameof(policy));
	}

	/// <summary>
	/// Gets the collection of valid devices for this tier.
	/// </summary>
	public IReadOnlyList<AssetType> ValidDevices => _validDevices;

	/// <summary>
	/// Gets the collection of valid lines for this tier.
	/// </summary>
	public IReadOnlyList<AssetType> ValidLines => _validLines;

	/// <summary>
	/// Gets the collection of valid subnetwork controllers for this tier.
	/// </summary>
	public IReadOnlyList<AssetType> ValidSubnetworkControllers => _validSubnetworkControllers;

	/// <summary>
	/// Gets the collection of valid subnetwork lines for this tier.
	/// </summary>
	public IReadOnlyList<AssetType> ValidSubnetworkLines => _validSubnetworkLines;

	/// <summary>
	/// Gets the collection of valid junctions for this tier.
	/// </summary>
	public IReadOnlyList<AssetType> ValidJunctions => _validJunctions;

	/// <summary>
	/// Gets the collection of valid junction objects for this tier.
	/// </summary>
	public IReadOnlyList<AssetType> ValidJunctionObjects => _validJunctionObjects;

	/// <summary>
	/// Gets the collection of valid junction object subnetwork controllers for this tier.
	/// </summary>
	public IReadOnlyList<AssetType> ValidJunctionObjectSubnetworkControllers => _validJOSubnetworkControllers;

	/// <summary>
	/// Gets the collection of valid edge objects for this tier.
	/// </summary>
	public IReadOnlyList<AssetType> ValidEdgeObjects => _validEdgeObjects;

	/// <summary>
	/// Gets the names of the diagram templates defined for the tier.
	/// </summary>
	public IReadOnlyList<string> GetDiagramTemplateNames()
	{
		// Returns the list passed to the constructor, so a null passed there comes back as null.
		return _diagramTemplateNames;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal void SetDomainNetwork(DomainNetwork domainNetwork)
	{
		// A domain network is required here, unlike SetTierGroup, which accepts null.
		GeodatabaseUtil.ThrowIfArgumentIsNull(domainNetwork, nameof(domainNetwork));

		_domainNetwork = domainNetwork;
	}

	/// <summary>
	/// Gets the domain network to which the tier belongs.
	/// </summary>
	public DomainNetwork DomainNetwork => _domainNetwork;

	/// <summary>
	/// Gets the tier group to which the tier belongs.
	/// </summary>
	public TierGroup TierGroup => _tierGroup;

	/// <summary>
	/// Gets the trace configuration of the tier.
	/// </summary>
	public TraceConfiguration GetTraceConfiguration()
	{
		// Converts the internal configuration on every call instead of returning the value cached
		// by ProcessTraceConfiguration.
		return _internalTraceConfiguration.ToManaged(this);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal TraceConfiguration GetTraceConfigurationInternal()
	{
		// Returns null until ProcessTraceConfiguration has run.
		return _traceConfiguration;
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal void ProcessTraceConfiguration()
	{
		// Fails with a message naming the missing configuration instead of failing inside the
		// conversion.
		if (_internalTraceConfiguration == null)
		{
			throw new InvalidOperationException("The 'internalTraceConfiguration' object is uninitialized.");
		}

		// Caches the result so that internal callers share one converted configuration.
		_traceConfiguration = _internalTraceConfiguration.ToManaged(this);
	}

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal InternalTraceConfiguration GetInternalTraceConfiguration()
	{
		return _internalTraceConfiguration;
	}

	/// <summary>
	/// The group name is available from construction, while TierGroup stays null until SetTierGroup
	/// runs.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	internal string TierGroupName => _tierGroupName;

	[EditorBrowsable(EditorBrowsableState.Never)]
	internal void SetTierGroup(TierGroup tierGroup)
	{
		// No null check, so passing null detaches the tier from its group.
		_tierGroup = tierGroup;
	}
}
