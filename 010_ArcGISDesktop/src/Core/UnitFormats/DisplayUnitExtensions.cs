/*
 * Pairs display units with one unit format type by wrapping each unit in a new DisplayUnitFormat.
 * The list method keeps the source order, and an empty sequence gives an empty list.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Core.UnitFormats
{
	internal static class DisplayUnitExtensions
	{
		public static List<DisplayUnitFormat> ToUnitFormatList<T>(this IEnumerable<T> displayUnits, UnitFormatType unitFormat) where T : DisplayUnit
		{
			var displayUnitFormats = new List<DisplayUnitFormat>();
			foreach (var displayUnit in displayUnits)
			{
				displayUnitFormats.Add(new DisplayUnitFormat(displayUnit, unitFormat));
			}
			return displayUnitFormats;
		}

		public static DisplayUnitFormat ToUnitFormat(this DisplayUnit displayUnit, UnitFormatType unitFormat)
		{
			return new DisplayUnitFormat(displayUnit, unitFormat);
		}
	}
}
