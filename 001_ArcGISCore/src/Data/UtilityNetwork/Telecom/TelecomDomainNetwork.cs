using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Core.Data.UtilityNetwork.Trace;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
  /// <summary>
  /// Defines a Telecommunications-specific domain network.
  /// </summary>
  /// <seealso cref="ArcGIS.Core.Data.UtilityNetwork.DomainNetwork" />
  public sealed class TelecomDomainNetwork : DomainNetwork
  {
    /// <summary>
    /// Only library code builds this type; a telecom network has no subnetwork controller or tiers,
    /// so the base gets None and empty tier lists.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal TelecomDomainNetwork(
      string name,
      string aliasName,
      int ID,
      IReadOnlyList<NetworkSource> networkSources,
      IReadOnlyList<ColorSet> colorSets,
      IReadOnlyList<ColorScheme> colorSchemes,
      TraceConfiguration traceConfiguration,
      IReadOnlyList<string> diagramTemplateNames,
      CircuitProperties circuitProperties,
      IReadOnlyList<DividePolicy> dividePolicies,
      IReadOnlyList<CombinePolicy> combinePolicies,
      IReadOnlyList<WavelengthScheme> wavelengthSchemes)
      : base(
          false,
          name,
          aliasName,
          ID,
          SubnetworkControllerType.None,
          TierDefinition.None,
          new List<Tier>(0).AsReadOnly(),
          networkSources,
          new List<TierGroup>(0).AsReadOnly())
    {
      // The lists are stored as given, not copied, so they are as read-only as the caller's
      // instances.
      ColorSets = colorSets;
      ColorSchemes = colorSchemes;
      TraceConfiguration = traceConfiguration;
      DiagramTemplateNames = diagramTemplateNames;
      CircuitProperties = circuitProperties;
      DividePolicies = dividePolicies;
      CombinePolicies = combinePolicies;
      WavelengthSchemes = wavelengthSchemes;
    }

    /// <summary>
    /// Gets the associated color sets that distinguish services in trace results.
    /// </summary>
    /// <returns>A read only list of <see cref="ColorSet"/> instances.</returns>
    public IReadOnlyList<ColorSet> ColorSets { get; }

    /// <summary>
    /// Gets the associated color schemes that denote what color sets to use in certain tracing.
    /// </summary>
    /// <returns>A read only list of <see cref="ColorScheme"/> instances.</returns>
    public IReadOnlyList<ColorScheme> ColorSchemes { get; }

    /// <summary>
    /// Gets the circuit properties for this domain network.
    /// </summary>
    /// <returns>The circuit properties for this domain network.</returns>
    public CircuitProperties CircuitProperties { get; }

    /// <summary>
    /// Gets the trace configuration for this domain network.
    /// </summary>
    /// <returns>The trace configuration for this domain network.</returns>
    public TraceConfiguration TraceConfiguration { get; }

    /// <summary>
    /// Gets the names of the diagram templates stored in this domain network
    /// </summary>
    /// <returns>A read only list of strings containing the names of the diagram templates in this domain network</returns>
    public IReadOnlyList<string> DiagramTemplateNames { get; }

    /// <summary>
    /// Gets the divide policies for this domain network.
    /// </summary>
    /// <returns>A read only list of <see cref="DividePolicy"/> instances.</returns>
    public IReadOnlyList<DividePolicy> DividePolicies { get; }

    /// <summary>
    /// Gets the combine policies for this domain network
    /// </summary>
    /// <returns>A read only list of <see cref="CombinePolicy"/> instances.</returns>
    public IReadOnlyList<CombinePolicy> CombinePolicies { get; }

    /// <summary>
    /// Gets the wavelength schemes for this domain network.
    /// </summary>
    /// <returns>A read only list of <see cref="WavelengthScheme"/> instances.</returns>
    public IReadOnlyList<WavelengthScheme> WavelengthSchemes { get; }

    /// <summary>
    /// Telecom domain networks have no tiers, so a tier lookup by any name returns null and never
    /// throws.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private protected override Tier GetTierVirtual(string tierName)
    {
      return null;
    }
  }
}
