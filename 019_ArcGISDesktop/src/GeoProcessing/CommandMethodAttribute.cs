using System;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>
	/// Names the command id that a view model's command property answers to (the model pane's help
	/// commands), so that the command can be found by its id.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Method, AllowMultiple = false)]
	internal sealed class CommandMethodAttribute : Attribute
	{
		public CommandMethodAttribute(string commandId)
		{
			CommandId = commandId;
		}

		public string CommandId { get; }
	}
}
