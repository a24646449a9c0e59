using System;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom;

/// <summary>
/// Helper structure used to serialize and deserialize <see cref="JunctionElement"/> objects to and from a JSON structure
/// </summary>
/// <param name = "SourceID" > SourceID of the <see cref="JunctionElement"/>.</param>
/// <param name = "GlobalID" > GlobalID of the <see cref="JunctionElement"/>.</param>
/// <param name = "TerminalID" > TerminalID of the <see cref="JunctionElement"/>.</param>
/// <param name = "FirstUnit" > FirstUnit of the <see cref="JunctionElement"/>.</param>
/// <param name = "LastUnit" > LastUnit of the <see cref="JunctionElement"/>.</param>
internal sealed record JunctionElementHelper(int SourceID, Guid GlobalID, int TerminalID,
                                   short FirstUnit, short LastUnit);
