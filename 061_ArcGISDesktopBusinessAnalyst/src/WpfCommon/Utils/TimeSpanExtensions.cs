using System;

namespace ArcGIS.Desktop.BusinessAnalyst.WpfCommon.Utils
{
	/// <summary>Time spans written from numbers, as in <c>0.Seconds()</c>.</summary>
	public static class TimeSpanExtensions
	{
		public static TimeSpan Seconds(this int seconds) => TimeSpan.FromSeconds(seconds);
	}
}
