/*
 * Holds the block adjustment operation, which defaults to ADJUST. ADJUST and RESET are the listed
 * choices, and nothing here checks the value against that list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;

internal class ApplyBlockAdjustmentParameters : BaseProcessingParameters
{
    public static string DefaultAdjustmentOperation => "ADJUST";

    public string AdjustmentOperation { get; set; } = DefaultAdjustmentOperation;

    public static IReadOnlyList<string> AdjustmentOperations = new List<string> {"ADJUST", "RESET"};
}
