using ArcGIS.Core.Data.UtilityNetwork;
using System;
using System.Diagnostics.CodeAnalysis;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom;

/// <summary>
/// Unit identifier.
/// </summary>
public sealed class UnitIdentifier
{
    /// <summary>
    /// Initializes a new instance of <see cref="UnitIdentifier"/> class.
    /// </summary>
    /// <param name="networkSource">The network source of fiber unit identifier container to identify.</param>
    /// <param name="globalID">The global object id of the fiber unit identifier container to identify.</param>
    public UnitIdentifier(NetworkSource? networkSource, Guid globalID)
    {
        // The source may be null here, but every manager call reads its ID without a check, so a
        // null source fails there rather than at construction.
        NetworkSource = networkSource;
        GlobalID = globalID;
    }

    /// <summary>
    /// The <see cref="NetworkSource"/> of the fiber unit identifier container.
    /// </summary>
    public NetworkSource? NetworkSource { get; }

    /// <summary>
    /// The global object id of the fiber unit identifier container.
    /// </summary>
    public Guid GlobalID { get; }
}
