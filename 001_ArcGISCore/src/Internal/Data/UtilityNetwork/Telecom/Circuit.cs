using ArcGIS.Core.Data;
using ArcGIS.Core.Data.UtilityNetwork;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
  /// <summary>
  /// Represents a <c>Circuit</c> within a utility network, which is a logical path.  This can span multiple features in the network.
  /// </summary>
  public sealed class Circuit
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private TelecomDomainNetwork _telecomDomainNetwork;

    /// <summary>
    /// Creates an instance of the <see cref="Circuit" /> class struct.
    /// </summary>
    /// <param name="telecomDomainNetwork">The telecom domain network the circuit belongs to.</param>
    public Circuit(TelecomDomainNetwork telecomDomainNetwork)
    {
      // The domain network is held but never read in this class.
      _telecomDomainNetwork = telecomDomainNetwork;
      Name = string.Empty;
      GlobalID = Guid.Empty;
      IsSectioned = false;
      // Defaults mark a circuit built by callers as not yet read from the geodatabase: invalid
      // state, minimum timestamps, empty name and ID.
      State = CircuitState.InvalidCircuitObject;
      LastVerified = DateTime.MinValue;
      LastAcknowledgedExport = DateTime.MinValue;
      // Empty read-only collections rather than null, so readers can enumerate without a null
      // check; EditCircuit still guards against callers assigning null.
      CircuitSections = new Dictionary<CircuitSection, List<CircuitSection>>().AsReadOnly();
      Subcircuits = new List<Subcircuit>().AsReadOnly();
    }

    /// <summary>
    /// Creates an instance of the <see cref="Circuit" /> class struct.
    /// </summary>
    /// <param name="telecomDomainNetwork">The telecom domain network the circuit belongs to.</param>
    /// <param name="circuitState">The state of the circuit.</param>
    /// <param name="lastExportedTime">The last time the circuit was exported.</param>
    /// <param name="lastVerifiedTime">The last time the circuit was verified for issues.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Circuit(TelecomDomainNetwork telecomDomainNetwork, CircuitState circuitState, DateTime lastExportedTime, DateTime lastVerifiedTime)
      : this(telecomDomainNetwork)
    {
      // The chained constructor sets the defaults first, so these three assignments must come
      // after it to override them.
      State = circuitState;
      LastAcknowledgedExport = lastExportedTime;
      LastVerified = lastVerifiedTime;
    }

    /// <summary>
    /// The <see cref="Guid"/> identifier for the circuit.
    /// </summary>
    public Guid GlobalID { get; init; }

    /// <summary>
    /// The circuit's name.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// The type of circuit.
    /// </summary>
    public CircuitType Type { get; set; }

    /// <summary>
    /// Gets if the circuit is sectioned, i.e. is the circuit subdivided.
    /// </summary>
    public bool IsSectioned { get; set; }

    /// <summary>
    /// The unique feature location where the circuit starts.  For sectioned circuits, this is <see langword="null" />.
    /// </summary>
    public CircuitLocation StartLocation { get; set; }

    /// <summary>
    /// The unique feature location where the circuit stops.   For sectioned circuits, this is <see langword="null" />.
    /// </summary>
    public CircuitLocation StopLocation { get; set; }

    /// <summary>
    /// For a sectioned circuit, a read-only dictionary of the subdivisions of the circuit, along with their connections.  Circuit
    /// segments that are consecutively numbered along the same subcircuit will not be shared.  Rather, it may be necessary to
    /// join/group multiple segments together that are the same subcircuit.
    /// </summary>
    public IReadOnlyDictionary<CircuitSection, List<CircuitSection>> CircuitSections { get; set; }

    /// <summary>
    /// For a sectioned circuit, and read-only collection of subcircuits present in the circuit.
    /// </summary>
    public IReadOnlyList<Subcircuit> Subcircuits { get; set; }

    /// <summary>
    /// The state of the circuit.
    /// </summary>
    public CircuitState State { get; }

    /// <summary>
    /// The last time this circuit was verified for issues.
    /// </summary>
    public DateTime LastVerified { get; }

    /// <summary>
    /// The last time the circuit was exported successfully to its 'master', or system of record.
    /// </summary>
    public DateTime LastAcknowledgedExport { get; }
  }
}
