/*
 * Bit flags naming what filters a timeline; several values can combine.
 */
using System;

namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums
{
	[Flags]
	internal enum TimelineFilteredByEnum
	{
		None = 0,
		Selection = 2,
		Extent = 4,
		Range = 8,
		Time = 16,
		DefinitionQuery = 32
	}
}
