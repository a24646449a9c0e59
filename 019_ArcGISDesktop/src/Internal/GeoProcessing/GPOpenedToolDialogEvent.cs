using System;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
	/// <summary>
	/// A geoprocessing tool dialog was opened: the tool's path, display name and tool type.
	/// </summary>
	public sealed class GPOpenedToolDialogEvent : commonEvent<GPOpenedToolDialogEvent, EventArgs>
	{
		public class ToolDialogEventArgs : EventArgs
		{
			public string path { get; internal set; }
			public string name { get; internal set; }
			public string toolType { get; internal set; }
		}

		internal static void Publish(string path, string name, string toolType)
		{
			Publish(new ToolDialogEventArgs() { path = path, name = name, toolType = toolType });
		}
	}
}
