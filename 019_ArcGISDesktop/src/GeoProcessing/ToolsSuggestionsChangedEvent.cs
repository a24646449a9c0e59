/*
 * Tells subscribers that tool suggestions changed. Publish hands two IGPItemInfo arrays,
 * suggestions and source, to the commonEvent base inside one args object. Both arrays are passed
 * by reference as given, with no copy and no null check.
 */
using System;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal.GeoProcessing;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>
	/// GP tool search terms changes notiffication
	/// </summary>
	internal sealed class ToolsSuggestionsChangedEvent : commonEvent<ToolsSuggestionsChangedEvent, ToolsSuggestionsChangedEvent.ToolsSuggestionsChangedEventArgs>
	{
		internal class ToolsSuggestionsChangedEventArgs : EventArgs
		{
			public IGPItemInfo[] suggestions {get;internal set; }

			public IGPItemInfo[] source { get; internal set; }
		}

		#region publish

		internal static void Publish(IGPItemInfo[] suggestions, IGPItemInfo[] source)
		{
			Publish(new ToolsSuggestionsChangedEventArgs() {suggestions = suggestions, source=source});
		}
		#endregion publish
	}
}
