/*
 * Sends the geoprocessing thread's busy flag to subscribers through the commonEvent base;
 * Publish(bool) wraps the flag in event args.
 */
using System;
using ArcGIS.Desktop.Internal.GeoProcessing;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>
	/// GP thread busy state notiffication
	/// </summary>
	internal sealed class GPThreadBusyEvent : commonEvent<GPThreadBusyEvent, GPThreadBusyEvent.GPThreadBusyEventArgs>
	{
		internal class GPThreadBusyEventArgs : EventArgs
		{
			public bool bBusy { get; internal set; }
		}

		#region publish

		internal static void Publish(bool busy)
		{
			Publish(new GPThreadBusyEventArgs() { bBusy = busy }); 
		}

		#endregion publish
	}
}
