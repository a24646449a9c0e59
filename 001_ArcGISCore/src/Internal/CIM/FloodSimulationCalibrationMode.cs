/*
 * Three calibration speeds, valued zero to two: Slow, Moderate, Fast.
 */
namespace ArcGIS.Core.Internal.CIM
{
	public enum FloodSimulationCalibrationMode
	{
		Slow = 0,
		Moderate,
		Fast
	}
}
