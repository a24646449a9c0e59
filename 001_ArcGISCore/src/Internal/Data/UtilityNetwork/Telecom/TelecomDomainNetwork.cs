using ArcGIS.Core.Data;
using ArcGIS.Core.Data.UtilityNetwork;
using ArcGIS.Core.Data.UtilityNetwork.Trace;
using ArcGIS.Core.Internal.CIM;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
  /// <summary>
  /// Represents a telecom domain network, which contains sources and/or lines that are used for telecommunication.
  /// </summary>
  public sealed class TelecomDomainNetwork : DomainNetwork
  {
    #region Member variables

    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly TraceConfiguration _traceConfiguration;
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly IReadOnlyList<string> _diagramTemplateNames;

    #endregion

    #region Internal properties/ctors

    /// <summary>
    /// Creates an instance of the <see cref="TelecomDomainNetwork" /> class struct.
    /// </summary>
    /// <param name="name">The name of the network.</param>
    /// <param name="aliasName">The domain network's alias name.</param>
    /// <param name="ID">The ID of the domain network.</param>
    /// <param name="networkSources">The collection of network sources in this domain network.</param>    
    /// <param name="colorSchemes">The schemes that determine how traces are colored in the telecom domain network.</param>
    /// <param name="traceConfiguration">The circuit trace configuration.</param>
    /// <param name="diagramTemplateNames">The diagram templates that are associated with the domain network.</param>
    /// <param name="circuitProperties">The circuit properties that describe how circuits act in the network.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal TelecomDomainNetwork(string name, string aliasName, int ID,
      IReadOnlyList<ArcGIS.Core.Data.UtilityNetwork.NetworkSource> networkSources,
      IReadOnlyList<ColorScheme> colorSchemes, TraceConfiguration traceConfiguration, IReadOnlyList<string> diagramTemplateNames, CircuitProperties circuitProperties)
      : base(false, name, aliasName, ID, SubnetworkControllerType.None, TierDefinition.None, new List<Tier>(0).AsReadOnly(), networkSources, new List<TierGroup>(0).AsReadOnly())
    {
      // The base constructor is given no tiers, no tier groups and no subnetwork controller,
      // because telecom domains are not tiered.
      ColorSchemes = colorSchemes;

      // The trace configuration may be null, and GetTraceConfiguration returns it unchanged.
      _traceConfiguration = traceConfiguration;
      _diagramTemplateNames = diagramTemplateNames;
      CircuitProperties = circuitProperties;
    }

    /// <summary>
    /// The color schemes associated with the telecom domain network definition.
    /// </summary>
    public IReadOnlyList<ColorScheme> ColorSchemes { get; }

    /// <summary>
    /// The properties used to configure the telecom domain network in a utility network.
    /// </summary>
    public CircuitProperties CircuitProperties { get; }

    #endregion

    #region Public methods

    /// <summary>
    /// Gets the circuit trace configuration that is defined for the telecom domain network.
    /// </summary>
    /// <returns>The trace configuration for the telecom domain network.</returns>
    /// <remarks>
    /// The return value is null if the domain does not have a trace configuration. For example, 
    /// this method returns null if the
    /// <see cref="DomainNetwork.GetCanTraceVirtual">DomainNetwork.GetCanTraceVirtual</see>
    /// function returns false.
    /// </remarks>
    public TraceConfiguration GetTraceConfiguration()
    {
      return _traceConfiguration;
    }

    /// <summary>
    /// Gets a collection of the names of the diagram templates that are associated with the telecom domain network.
    /// </summary>
    /// <returns>The collection of diagram template names for the telecom domain network.</returns>
    /// <remarks>
    /// The return value is an empty collection if the domain has no diagram template names. For example, 
    /// this method returns an empty collection if the
    /// <see cref="DomainNetwork.GetCanDiagramVirtual">DomainNetwork.GetCanDiagramVirtual</see>
    /// function returns false.
    /// </remarks>
    public IReadOnlyList<string> GetDiagramTemplateNames()
    {
      return _diagramTemplateNames;
    }

    #endregion

    #region Internal methods

    [EditorBrowsable(EditorBrowsableState.Never)]
    private protected override Tier GetTierVirtual(string tierName)
    {
      // Telecom domains have no tiers, so any tier lookup returns null.
      return null;
    }

    #endregion

  }
}
