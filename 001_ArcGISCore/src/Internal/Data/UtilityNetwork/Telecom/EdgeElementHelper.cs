using System;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom;

/// <summary>
/// Helper structure used to serialize and deserialize <see cref="EdgeElement"/> objects to and from a JSON structure.
/// </summary>
/// <param name="SourceID">SourceID of the <see cref="EdgeElement"/>.</param>
/// <param name="GlobalID">GlobalID of the <see cref="EdgeElement"/>.</param>
/// <param name="PositionFrom">PositionFrom of the <see cref="EdgeElement"/>.</param>
/// <param name="PositionTo">PositionTo of the <see cref="EdgeElement"/>.</param>
/// <param name="FirstUnit">FirstUnit of the <see cref="EdgeElement"/>.</param>
/// <param name="LastUnit">LastUnit of the <see cref="EdgeElement"/>.</param>
internal sealed record EdgeElementHelper(int SourceID, Guid GlobalID,
                                double PositionFrom, double PositionTo,
                                short FirstUnit, short LastUnit);
