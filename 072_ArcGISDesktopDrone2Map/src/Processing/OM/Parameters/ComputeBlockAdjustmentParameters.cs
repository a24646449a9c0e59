/*
 * Adds block adjustment settings to the calibration flags: a transformation type that defaults to
 * Frame out of four listed types, a residual limit of 5, and a location accuracy that defaults to
 * HIGH, with VERY_HIGH exposed separately.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace ArcGIS.Desktop.Drone2Map.Processing.OM.Parameters;

internal class ComputeBlockAdjustmentParameters : SensorCalibrationBaseParameters
{
    public string TransformationType { get; set; } = DefaultTransformationType;

    public double MaximumResidual { get; set; } = 5;
    public static string DefaultLocationAccuracy =>  "HIGH";
    public static string FixedLocationAccuracy => "VERY_HIGH";
    public string LocationAccuracy { get; set; } = DefaultLocationAccuracy;
    /// <summary>
    /// This JsonIgnore is the System.Text.Json attribute, so only that serializer honors it.
    /// </summary>
    [JsonIgnore]
    public bool ClearResiduals { get; set; } = true;

    public static string DefaultTransformationType => "Frame";

    public static IReadOnlyList<string> TransformationTypes = new List<string>
        {"POLYORDER0", "POLYORDER1", "RPC", "Frame"};
}
