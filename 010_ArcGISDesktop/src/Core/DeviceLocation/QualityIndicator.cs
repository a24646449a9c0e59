namespace ArcGIS.Desktop.Core.DeviceLocation
{
	/// <summary>
	/// Indicator of the type of fix being reported
	/// </summary>
	public enum QualityIndicator
	{
		/// <summary>
		/// Invalid is 0, so a default-initialized indicator reports no fix.
		/// </summary>
		Invalid,
		GPS,
		DGPS,
		PPS,
		RealTimeKinematic,
		FloatRTK,
		Estimated,
		ManualInput,
		Simulation
	}
}
