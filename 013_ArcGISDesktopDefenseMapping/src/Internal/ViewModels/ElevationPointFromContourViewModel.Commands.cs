using System;

namespace ArcGIS.Desktop.DefenseMapping.Internal.ViewModels
{
	internal partial class ElevationPointFromContourViewModel
	{
		/// <summary>
		/// The pane's commands are made from a parameterless delegate alone (cancel, execute), which the framework's
		/// command takes both as an Action and as an Action of object; here it is the Action.
		/// </summary>
		private sealed class RelayCommand : ArcGIS.Desktop.Framework.RelayCommand
		{
			public RelayCommand(Action execute) : base(execute) { }
		}
	}
}
