/*
 * Defines three display conditions, from showing unconditionally to showing only when the current
 * selection has a given size.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.Geometry;

using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Data;
using System.Windows;
using ArcGIS.Desktop.Core;



namespace ArcGIS.Desktop.Editing
{
	internal enum ShowingHUDForSelectionType
	{
		ShowAlways,
		ShowOnlyForSingleSelection,
		ShowForAnyNonEmptySelection
	}

}
