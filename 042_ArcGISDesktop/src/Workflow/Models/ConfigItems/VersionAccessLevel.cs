/*
 * Names version access levels with explicit values, so reordering keeps each number.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Workflow.Models.JobModels;
using static System.Collections.Specialized.BitVector32;

namespace ArcGIS.Desktop.Workflow.Models.ConfigItems
{
	#region Enums

	internal enum VersionAccessLevel
	{
		Private = 0,
		Public = 1,
		Protected = 2,
	}

	#endregion
}
