using ArcGIS.Core.Internal.CIM;
using System.ComponentModel;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
  /// <summary>
  /// Describes how circuits operate in a telecom domain network.
  /// </summary>
  public class CircuitProperties
  {

    #region Ctor

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal CircuitProperties(bool shareCircuitLocations, bool importCircuitAsClean, int numPaths, int maxHops)
    {
      // Values are stored as given; no range check is made on NumPaths or MaxHops.
      ShareCircuitLocations = shareCircuitLocations;
      ImportCircuitAsClean = importCircuitAsClean;
      NumPaths = numPaths;
      MaxHops = maxHops;
    }

    #endregion

    #region Public properties

    /// <summary>
    /// Determines how features are shared between circuits.
    /// </summary>
    /// <remarks>
    /// If <c>true</c>, then multiple circuits can share the same location of a unit on a telecom line, If <c>false</c> the circuits
    /// will branch instead. 
    /// </remarks>
    public bool ShareCircuitLocations { get; }

    /// <summary>
    /// Determines how imported circuits should be treated in the utility network.
    /// </summary>
    /// <remarks>
    /// If <c>true</c>, the imported circuit s will show clean, even if it creates invalid topology for the utility network; if <c>false</c>,
    /// the imported circuits will show as dirty if it not valid topology for the utility network.
    /// </remarks>
    public bool ImportCircuitAsClean { get; }

    /// <summary>
    /// The number of concurrent circuit paths that can exist for telecom lines.
    /// </summary>
    /// <remarks>
    /// The number of concurrent circuit paths that can exist for each feature, such as units on telecom lines. This controls the
    /// number of circuits that can use the same location on a telecom line, or if 
    /// <see cref="TelecomDomainNetwork.CircuitProperties"/> <see cref="ShareCircuitLocations"/> is false the number of
    /// circuits that can branch from a location on a telecom line. Circuits cannot share a common path that is longer than
    /// NumPaths feature segments.
    /// </remarks>
    public int NumPaths { get; }

    /// <summary>
    /// The maximum number of feature segments a circuit can contain.
    /// </summary>
    /// <remarks>
    /// The maximum number of feature segments a circuit can contain. This only applies to validating Circuit features.
    /// </remarks>
    public int MaxHops { get; }

    #endregion

  }
}
