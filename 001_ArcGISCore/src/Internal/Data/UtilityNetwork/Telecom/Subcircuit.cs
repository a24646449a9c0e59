using ArcGIS.Core.Data.UtilityNetwork;
using System;
using System.ComponentModel;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
  /// <summary>
  /// Represents a <c>Subcircuit</c> within a utility network.
  /// </summary>
  /// <remarks>
  /// A subcircuit connects two or more sectioned circuits together to create a circuit. A subcircuit is always complete. Subcircuits
  /// are reusable.
  /// </remarks>
  public sealed class Subcircuit
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    private TelecomDomainNetwork _telecomDomainNetwork;

    /// <summary>
    /// Initializes a new instance of the <see cref="Subcircuit"/> class.
    /// </summary>
    /// <param name="telecomDomainNetwork">The telecom domain network this instance belongs to.</param>
    public Subcircuit(TelecomDomainNetwork telecomDomainNetwork)
    {
      // The domain network is held but never read in this class.
      _telecomDomainNetwork = telecomDomainNetwork;
      Name = string.Empty;
      GlobalID = Guid.Empty;
      // A public instance always has an empty ConsumerID, since ConsumerID has no setter; only the
      // internal constructor can link one.
      ConsumerID = Guid.Empty;
      ProviderID = Guid.Empty;
      IsReserved = false;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Subcircuit"/> class.
    /// </summary>
    /// <param name="telecomDomainNetwork">The telecom domain network this instance belongs to.</param>
    /// <param name="consumerID">The circuit that this subcircuit is associated with.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal Subcircuit(TelecomDomainNetwork telecomDomainNetwork, Guid consumerID)
    {
      _telecomDomainNetwork = telecomDomainNetwork;
      Name = string.Empty;
      GlobalID = Guid.Empty;
      ConsumerID = consumerID;
      ProviderID = Guid.Empty;
      IsReserved = false;
    }

    /// <summary>
    /// The <see cref="Guid"/> identifier for the subcircuit.
    /// </summary>
    public Guid GlobalID { get; init; }

    /// <summary>
    /// The subcircuit's name.
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// The circuit that this subcircuit is providing to the <see cref="Circuit"/> class instance that this subcircuit belongs to.
    /// </summary>
    public Guid ProviderID { get; set; }

    /// <summary>
    /// The circuit that this subcircuit is associated with.
    /// </summary>
    public Guid ConsumerID { get; }

    /// <summary>
    /// Gets or sets if the subcircuit's state is reserved, such as when it is used to reserve a circuit name.
    /// </summary>
    public bool IsReserved { get; set; }
  }
}
