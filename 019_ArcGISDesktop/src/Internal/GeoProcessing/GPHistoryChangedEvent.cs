using System;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
	/// <summary>
	/// Geoprocessing history changed notification.
	/// </summary>
	public sealed class GPHistoryChangedEvent : commonEvent<GPHistoryChangedEvent, EventArgs>
	{
		/// <summary>
		/// While set, Publish sends nothing (callers set it around batch changes).
		/// </summary>
		internal static bool suspended = false;

		#region publish

		internal static void Publish()
		{
			if (!suspended)
				Publish(EventArgs.Empty);
		}
		#endregion publish
	}
}
