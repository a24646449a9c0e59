using System;
using System.Collections.Generic;
using System.ComponentModel;

using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data.UtilityNetwork;
/// <summary>
/// An implementation of the model that defines the data and rules governing a utility network, such
/// as the topological structure, configurations, and algorithms.
/// </summary>
public class DomainNetwork
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  private readonly bool _isStructureNetwork;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private readonly string _name;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private readonly string _aliasName;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private readonly int _ID;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private readonly SubnetworkControllerType _subnetworkControllerType;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private readonly TierDefinition _tierDefinition;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private readonly IReadOnlyList<Tier> _tiers;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private Dictionary<string, Tier> _nameToTierLookupTable;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private readonly IReadOnlyList<NetworkSource> _networkSources;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private readonly IReadOnlyList<TierGroup> _tierGroups;

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal DomainNetwork(
    bool isStructureNetwork,
    string name,
    string aliasName,
    int ID,
    SubnetworkControllerType subnetworkControllerType,
    TierDefinition tierDefinition,
    IReadOnlyList<Tier> tiers,
    IReadOnlyList<NetworkSource> networkSources,
    IReadOnlyList<TierGroup> tierGroups)
  {
    _isStructureNetwork = isStructureNetwork;
    _name = name;
    _aliasName = aliasName;
    _ID = ID;
    _subnetworkControllerType = subnetworkControllerType;
    _tierDefinition = tierDefinition;
    _tiers = tiers;
    _networkSources = networkSources;
    _tierGroups = tierGroups;
  }

  /// <summary>
  /// Gets a value indicating whether this instance represents the structure network.
  /// </summary>
  public bool IsStructureNetwork
  {
    get
    {
      return _isStructureNetwork;
    }
  }

  /// <summary>
  /// Gets the domain network name.
  /// </summary>
  public string Name
  {
    get
    {
      return _name;
    }
  }

  /// <summary>
  /// Gets the domain network alias.
  /// </summary>
  public string Alias
  {
    get
    {
      return _aliasName;
    }
  }

  /// <summary>
  /// Gets the domain network ID.
  /// </summary>
  public int ID
  {
    get
    {
      return _ID;
    }
  }

  /// <summary>
  /// Gets the subnetwork controller type.
  /// </summary>
  public SubnetworkControllerType SubnetworkControllerType
  {
    get
    {
      return _subnetworkControllerType;
    }
  }

  /// <summary>Gets the tier definition.</summary>
  public TierDefinition TierDefinition
  {
    get
    {
      return _tierDefinition;
    }
  }

  /// <summary>
  /// Gets all tiers in the domain network.
  /// </summary>
  public IReadOnlyList<Tier> Tiers
  {
    get
    {
      return _tiers;
    }
  }

  /// <summary>
  /// Returns the <see cref="Tier"/> that matches the specified <paramref name="tierName"/>.
  /// </summary>
  /// <param name="tierName">Name of the <see cref="Tier"/>.</param>
  /// <returns>The <see cref="Tier"/> that matches the specified <paramref name="tierName"/>.</returns>
  /// <exception cref="System.ArgumentException">
  /// Thrown when: <paramref name="tierName"/> is null, empty, or white space; or a <see cref="Tier"/> by name of
  /// <paramref name="tierName"/> does not exist.
  /// </exception>
  public Tier GetTier(string tierName)
  {
    return GetTierVirtual(tierName);
  }

  /// <summary>
  /// Private protected and virtual so that a derived type inside this assembly can replace the
  /// lookup while GetTier keeps its public contract.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  private protected virtual Tier GetTierVirtual(string tierName)
  {
    // A null name is treated as empty, and surrounding white space is removed, so "  Pipe " looks
    // up "Pipe" and "   " is rejected below.
    string tierNameTrimmed = tierName != null ? tierName.Trim() : string.Empty;
    if (tierNameTrimmed.Length <= 0)
    {
      throw new ArgumentException("The 'tierName' argument cannot be null or an empty string.");
    }

    // GetTierInternal returns null instead of throwing, so the public path turns a miss into an
    // ArgumentException naming the trimmed value.
    Tier tier = GetTierInternal(tierNameTrimmed);
    if (tier == null)
    {
      throw new ArgumentException($"Could not find the tier corresponding to '{tierNameTrimmed}' in '{Name}' domain network.");
    }

    return tier;
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal Tier GetTierInternal(string tierName)
  {
    if (_nameToTierLookupTable == null)
    {
      // The table is built lazily on first lookup and kept for the life of this instance, so later
      // changes to the tier list are not seen. Names match ignoring case, so "MediumVoltage" and
      // "mediumvoltage" find the same tier.
      _nameToTierLookupTable = new Dictionary<string, Tier>(Tiers.Count, StringComparer.OrdinalIgnoreCase);
      foreach (Tier tier in Tiers)
      {
        // When two tiers share a name regardless of case, the first one in Tiers wins and later
        // ones are skipped rather than throwing on Add.
        if (!_nameToTierLookupTable.ContainsKey(tier.Name))
        {
          _nameToTierLookupTable.Add(tier.Name, tier);
        }
      }
    }

    if (_nameToTierLookupTable.ContainsKey(tierName))
    {
      return _nameToTierLookupTable[tierName];
    }

    return null;
  }

  /// <summary>Gets all network sources in the domain network.</summary>
  public IReadOnlyList<NetworkSource> NetworkSources
  {
    get
    {
      return _networkSources;
    }
  }

  /// <summary>Gets a list of tier groups defined for this domain network.</summary>
  public IReadOnlyList<TierGroup> TierGroups
  {
    get
    {
      return _tierGroups;
    }
  }
}

/// <summary>Provides the options used when exporting utility network domain descriptions to a JSON document.</summary>
public abstract class ExportOptions
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  protected internal ExportOptions()
  {
    // Both defaults match the documented ones: domain descriptions are left out and
    // synchronization is synchronous.
    IncludeDomainDescriptions = false;
    ServiceSynchronizationType = ServiceSynchronizationType.Synchronous;
  }

  /// <summary>
  /// Gets or sets a value that specifies whether the export to JSON must include domain descriptions.
  /// </summary>
  /// <value><b>true</b> to include domain descriptions; otherwise, <b>false</b>, which is the default.</value>
  public bool IncludeDomainDescriptions { get; set; }

  /// <summary>
  /// For a feature service, gets or sets the service synchronization type.
  /// </summary>
  /// <value>The service synchronization type. The default is <b>Synchronous</b>.</value>
  /// <remarks>
  /// <para>
  /// <see cref="ServiceSynchronizationType.Asynchronous"/> is typically much faster than
  /// <see cref="ServiceSynchronizationType.Synchronous"/>.
  /// </para>
  /// <para>
  /// The asynchronous option produces a feature service with no sync metadata.
  /// All sync capabilities are disabled at the feature service level.
  /// All capabilities are also disabled at the feature layer or table level.
  /// The feature service is read-only and can only be used for consumption,
  /// and the map service by default allows only unregistered export.
  /// </para>
  /// </remarks>
  public ServiceSynchronizationType ServiceSynchronizationType { get; set; }
}

/// <summary>
/// Carries the value read from one field of a network source; the field name and type are copied
/// from the assignment and attribute at creation.
/// </summary>
internal sealed class FieldEvaluator : NetworkEvaluator
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  private readonly string _fieldName;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private readonly NetworkAttributeDataType _fieldDataType;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private readonly object _value;

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal FieldEvaluator(
    NetworkSource networkSource,
    NetworkAttribute networkAttribute,
    string fieldName,
    NetworkAttributeDataType fieldDataType,
    object value)
    : base(networkSource, networkAttribute)
  {
    _fieldName = fieldName;
    _fieldDataType = fieldDataType;
    _value = value;
  }

  public string FieldName
  {
    get
    {
      return _fieldName;
    }
  }

  public NetworkAttributeDataType FieldDataType
  {
    get
    {
      return _fieldDataType;
    }
  }

  public override object Value
  {
    get
    {
      return _value;
    }
  }
}

/// <summary>
/// Represents a fixed attribute that cannot be edited.
/// </summary>
public sealed class NetworkAttribute : CoreObjectsBase
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  private string _name;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private NetworkAttributeDataType _type;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private object _creationTime;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool _isInline;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool _isApportionable;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool _isNullable;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool _isSystemAttribute;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private string _domainName;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private bool _isSubstitution;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private string _networkAttributeToSubstitute;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private IReadOnlyList<NetworkAttributeAssignment> _assignments;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private Dictionary<string, NetworkAttributeAssignment> _nameToAssignmentLookupTable;

  [EditorBrowsable(EditorBrowsableState.Never)]
  protected override Guid GetCLSID()
  {
    return Guid.Empty;
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal NetworkAttribute()
  {
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal NetworkAttribute(IntPtr networkAttributeHandle, UtilityNetworkDefinition utilityNetworkDefinition)
  {
    // The handle is checked before Attach so an empty handle never gets wrapped.
    if (networkAttributeHandle == IntPtr.Zero)
    {
      throw new ArgumentNullException(nameof(networkAttributeHandle));
    }
    // Attach must come before the interop call below, which reads through Handle.
    Attach(networkAttributeHandle);

    // The definition is checked after Attach, so a null definition throws with the handle already
    // attached.
    GeodatabaseUtil.ThrowIfArgumentIsNull(utilityNetworkDefinition, nameof(utilityNetworkDefinition));
    Definition = utilityNetworkDefinition;

    string type;
    Interop.NetworkAttribute.NetworkAttribute_GetNetworkAttributeInfo(
      Handle,
      out _name,
      out type,
      out _creationTime,
      out _isInline,
      out _isApportionable,
      out _isNullable,
      out _isSystemAttribute,
      out _domainName,
      out _isSubstitution,
      out _networkAttributeToSubstitute);

    // The native type arrives as a string; any name not listed, including null, falls back to
    // Short.
    switch (type)
    {
      case "Short":
        _type = NetworkAttributeDataType.Short;
        break;
      case "Long":
        _type = NetworkAttributeDataType.Long;
        break;
      case "Double":
        _type = NetworkAttributeDataType.Double;
        break;
      case "Date":
        _type = NetworkAttributeDataType.Date;
        break;
      case "BigInteger":
        _type = NetworkAttributeDataType.BigInteger;
        break;
      default:
        _type = NetworkAttributeDataType.Short;
        break;
    }

    // Assignments are loaded eagerly here; the constructor without arguments leaves them null
    // until CreateEvaluator triggers the load.
    InitializeAssignments();
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private UtilityNetworkDefinition Definition
  {
    get;
    set;
  }

  /// <summary>Gets the name of the network attribute.</summary>
  public string Name
  {
    get
    {
      return _name;
    }
  }

  /// <summary>Gets the type of the network attribute.</summary>
  public NetworkAttributeDataType Type
  {
    get
    {
      return _type;
    }
  }

  /// <summary>Gets the time this instance was created.</summary>
  public DateTime CreationTime
  {
    get
    {
      // The unboxing cast throws if the native call returned something other than a DateTime,
      // including null.
      return (DateTime)_creationTime;
    }
  }

  /// <summary>Gets a value indicating whether this instance represents an inline edit.</summary>
  public bool IsInline
  {
    get
    {
      return _isInline;
    }
  }

  /// <summary>Gets a value indicating whether the network attribute is apportionable.</summary>
  public bool IsApportionable
  {
    get
    {
      return _isApportionable;
    }
  }

  /// <summary>Gets a value indicating whether the network attribute is nullable.</summary>
  public bool IsNullable
  {
    get
    {
      return _isNullable;
    }
  }

  /// <summary>Gets a value indicating whether this instance represents a system attribute.</summary>
  public bool IsSystemAttribute
  {
    get
    {
      return _isSystemAttribute;
    }
  }

  /// <summary>Gets the domain attribute value.</summary>
  public Domain Domain
  {
    get
    {
      // Resolved through the definition on every read rather than cached, using the stored domain
      // name.
      return Definition.GetDomainInternal(_domainName);
    }
  }

  /// <summary>
  /// Gets a value indicating whether the network attribute is a substitution for another
  /// attribute.
  /// </summary>
  public bool IsSubstitution
  {
    get
    {
      return _isSubstitution;
    }
  }

  /// <summary>
  /// Gets the network attribute to be substituted, or null if this network attribute is not
  /// a substitution or the attribute could not be found in the utility network.
  /// </summary>
  public NetworkAttribute NetworkAttributeToSubstitute
  {
    get
    {
      // Looked up on every read; a name with no attribute gives null.
      return Definition.GetNetworkAttributeInternal(_networkAttributeToSubstitute);
    }
  }

  /// <summary>
  /// Gets a read-only collection of network attribute assignments for all asset types.
  /// </summary>
  public IReadOnlyList<NetworkAttributeAssignment> Assignments
  {
    get
    {
      return _assignments;
    }
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private void InitializeAssignments()
  {
    // Makes the method idempotent, so repeated calls from the constructor and CreateEvaluator load
    // the native data once.
    if (_assignments != null)
    {
      return;
    }

    string[] networkSourceNames;
    NetworkEvaluatorType[] evaluatorTypes;
    string[] evaluatorFieldNames;

    Interop.NetworkAttribute.NetworkAttribute_GetAssignedNetworkSourceAssignments(
      Handle,
      out networkSourceNames,
      out evaluatorTypes,
      out evaluatorFieldNames);

    // A null name array means no assignments; both collections are still created empty so
    // CreateEvaluator can use the table without a null check.
    if (networkSourceNames == null)
    {
      _assignments = new List<NetworkAttributeAssignment>(0).AsReadOnly();
      _nameToAssignmentLookupTable = new Dictionary<string, NetworkAttributeAssignment>(0, StringComparer.OrdinalIgnoreCase);
      return;
    }

    List<NetworkAttributeAssignment> assignmentList = new List<NetworkAttributeAssignment>(networkSourceNames.Length);
    // Keyed by source name ignoring case; the three native arrays are read in step by index, so
    // they must have the same length.
    _nameToAssignmentLookupTable = new Dictionary<string, NetworkAttributeAssignment>(networkSourceNames.Length, StringComparer.OrdinalIgnoreCase);
    for (int i = 0; i < networkSourceNames.Length; i++)
    {
      string networkSourceName = networkSourceNames[i];
      NetworkSource networkSource = Definition.GetNetworkSourceInternal(networkSourceName);
      // Sources the definition cannot resolve are skipped, and for a repeated source name only the
      // first entry is kept.
      if (networkSource != null && !_nameToAssignmentLookupTable.ContainsKey(networkSourceName))
      {
        NetworkAttributeAssignment assignment = CreateNetworkAttributeAssignment(networkSource, evaluatorFieldNames[i], evaluatorTypes[i]);
        // The list and the table are filled together, so they always hold the same assignments in
        // native order.
        if (assignment != null)
        {
          _nameToAssignmentLookupTable.Add(networkSourceName, assignment);
          assignmentList.Add(assignment);
        }
      }
    }

    _assignments = assignmentList.AsReadOnly();
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  private NetworkAttributeAssignment CreateNetworkAttributeAssignment(NetworkSource networkSource, string fieldName, NetworkEvaluatorType evaluatorType)
  {
    // Throws instead of skipping when the table definition is missing, unlike an unknown source
    // name above, which is skipped silently.
    TableDefinition tableDefinition = Definition.GetDefinitionCorrespondingTo(networkSource);
    if (tableDefinition == null)
    {
      throw new InvalidOperationException($"Could not get the definition corresponding to '{networkSource.Name}'.");
    }

    Field field = tableDefinition.GetField(fieldName);
    return new NetworkAttributeAssignment(networkSource, field, evaluatorType);
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal NetworkEvaluator CreateEvaluator(NetworkSource networkSource, int assetGroupCode, object value)
  {
    // Ensures the lookup table exists even for an instance built without going through the handle
    // constructor.
    InitializeAssignments();

    // A source with no assignment gets a NullEvaluator rather than an error.
    if (!_nameToAssignmentLookupTable.ContainsKey(networkSource.Name))
    {
      return new NullEvaluator(networkSource, this);
    }

    NetworkAttributeAssignment networkAssignment = _nameToAssignmentLookupTable[networkSource.Name];
    // Only NetworkField evaluators are supported; every other evaluator type throws.
    if (networkAssignment.EvaluatorType == NetworkEvaluatorType.NetworkField)
    {
      return new FieldEvaluator(networkSource, this, networkAssignment.Field.Name, Type, value);
    }

    throw new InvalidOperationException("Unsupported network evaluator: " + networkAssignment.EvaluatorType);
  }

  [EditorBrowsable(EditorBrowsableState.Never)]
  internal NetworkAttribute Clone()
  {
    // The clone takes its own reference on the native object, and the managed fields below are
    // copied by reference, so it shares the assignment list and lookup table with this instance.
    NetworkAttribute networkAttribute = Interop.CreateWrapperOnHandle<NetworkAttribute>(Handle, addRef: true);

    networkAttribute.Definition = Definition;

    networkAttribute._name = _name;
    networkAttribute._type = _type;
    networkAttribute._creationTime = _creationTime;
    networkAttribute._isInline = _isInline;
    networkAttribute._isApportionable = _isApportionable;
    networkAttribute._isNullable = _isNullable;
    networkAttribute._isSystemAttribute = _isSystemAttribute;
    networkAttribute._domainName = _domainName;
    networkAttribute._isSubstitution = _isSubstitution;
    networkAttribute._networkAttributeToSubstitute = _networkAttributeToSubstitute;
    networkAttribute._assignments = _assignments;
    networkAttribute._nameToAssignmentLookupTable = _nameToAssignmentLookupTable;
    return networkAttribute;
  }
}

/// <summary>
/// Represents the assignment of a <see cref="NetworkAttribute"/>.
/// </summary>
public sealed class NetworkAttributeAssignment
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  private readonly NetworkSource _networkSource;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private readonly Field _field;

  [EditorBrowsable(EditorBrowsableState.Never)]
  private readonly NetworkEvaluatorType _evaluatorType;

  /// <summary>
  /// Stores the source, field and evaluator type as given; the field may be null when GetField
  /// found no match.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal NetworkAttributeAssignment(NetworkSource networkSource, Field field, NetworkEvaluatorType evaluatorType)
  {
    _networkSource = networkSource;
    _field = field;
    _evaluatorType = evaluatorType;
  }

  /// <summary>
  /// Gets the <see cref="NetworkSource"/> to which this assignment applies.
  /// </summary>
  /// <value>The network source.</value>
  public NetworkSource NetworkSource
  {
    get
    {
      return _networkSource;
    }
  }

  /// <summary>
  /// Gets the <see cref="Field"/> where the value of this assignment is stored.
  /// </summary>
  /// <value>The field.</value>
  public Field Field
  {
    get
    {
      return _field;
    }
  }

  /// <summary>
  /// Internal because callers only need it to choose the evaluator in CreateEvaluator.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  internal NetworkEvaluatorType EvaluatorType
  {
    get
    {
      return _evaluatorType;
    }
  }
}
