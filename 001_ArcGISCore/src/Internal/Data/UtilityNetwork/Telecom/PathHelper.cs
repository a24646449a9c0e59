using System;
using System.Collections.Generic;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom;

/// <summary>
/// Helper record used to serialize and deserialize <see cref="Path"/> objects to and from a JSON structure.
/// </summary>
/// <param name="ID">ID of the <see cref="Path"/>.</param>
/// <param name="OrderID">OrderID of the <see cref="Path"/>.</param>
/// <param name="StartSourceID">StartSourceID of the <see cref="Path"/>.</param>
/// <param name="StartGlobalID">StartGlobalID of the <see cref="Path"/>.</param>
/// <param name="StartTerminalID">StartTerminalID of the <see cref="Path"/>.</param>
/// <param name="StartPercentAlong">StartPercentAlong of the <see cref="Path"/>.</param>
/// <param name="StartFirstUnit">StartFirstUnit of the <see cref="Path"/>.</param>
/// <param name="StartLastUnit">StartLastUnit of the <see cref="Path"/>.</param>
/// <param name="StopSourceID">StopSourceID of the <see cref="Path"/>.</param>
/// <param name="StopGlobalID">StopGlobalID of the <see cref="Path"/>.</param>
/// <param name="StopTerminalID">StopTerminalID of the <see cref="Path"/>.</param>
/// <param name="StopPercentAlong">StopPercentAlong of the <see cref="Path"/>.</param>
/// <param name="StopFirstUnit">StopFirstUnit of the <see cref="Path"/>.</param>
/// <param name="StopLastUnit">StopLastUnit of the <see cref="Path"/>.</param>
/// <param name="Geometry">Geometry of the <see cref="Path"/>.</param>
/// <param name="EdgeElementHelpers">EdgeElementHelpers of the <see cref="Path"/>.</param>
/// <param name="JunctionElementHelpers">JunctionElementHelpers of the <see cref="Path"/>.</param>
internal sealed record PathHelper(int ID, int OrderID, int StartSourceID, Guid StartGlobalID,
                                int StartTerminalID, double StartPercentAlong,
                                short StartFirstUnit, short StartLastUnit,
                                int StopSourceID, Guid StopGlobalID,
                                int StopTerminalID, double StopPercentAlong,
                                short StopFirstUnit, short StopLastUnit,
                                ArcGIS.Core.Geometry.Geometry Geometry, List<EdgeElementHelper> EdgeElementHelpers,
                                List<JunctionElementHelper> JunctionElementHelpers);
