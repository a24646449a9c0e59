/*
 * Signals a toolbox change that concerns an open tool dialog. Publish sends an optional tool name,
 * and callers that omit it send null, as the sync handler's OnToolStored case does.
 */
using System;
using ArcGIS.Desktop.Internal.GeoProcessing;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>
	/// toolbox changes related to the openned GP tool dialog
	/// </summary>
	internal sealed class ValidateToolDialogEvent : commonEvent<ValidateToolDialogEvent, ValidateToolDialogEvent.ValidateToolDialogEventArgs>
	{
		public class ValidateToolDialogEventArgs : EventArgs
		{
			public string tool_name { get; internal set; }
		}

		#region publish

		internal static void Publish(string tool_name = null)
		{
			Publish(new ValidateToolDialogEventArgs() { tool_name = tool_name });
		}

		#endregion publish
	}
}
