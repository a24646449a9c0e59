using System;

namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder
{
	/// <summary>
	/// The find/replace marks of a model report row: found (Hilit), replaced, and the one the search
	/// stands on (Active). The callers add and clear them bit by bit.
	/// </summary>
	[Flags]
	internal enum eHighliteStatus
	{
		None = 0,
		Hilit = 1,
		Replaced = 2,
		Active = 4
	}
}
