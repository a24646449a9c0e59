namespace ArcGIS.Core.Internal.CIM
{
    //Type of color ramp based on what value mode is set for the map.
	public enum FloodSimulationValueRangeType
	{
		/// <summary>
		/// Members take implicit values 0 to 2 in declared order.
		/// </summary>
		FlowIntensity,
		WaterDepth,
		WaterSpeed
	}
}
