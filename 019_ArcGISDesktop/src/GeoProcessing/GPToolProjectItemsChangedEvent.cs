/*
 * Publishes an argument-free event only after suspended is cleared; while it stays true, its
 * starting value, Publish does nothing.
 */
using System;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.GeoProcessing;

namespace ArcGIS.Desktop.GeoProcessing
{
	internal sealed class GPToolProjectItemsChangedEvent : commonEvent<GPToolProjectItemsChangedEvent, EventArgs>
	{
		internal static bool suspended = true;

		#region publish

		internal static void Publish()
		{
			if (!suspended)
				Publish(EventArgs.Empty);
		}
		#endregion publish
	}
}
