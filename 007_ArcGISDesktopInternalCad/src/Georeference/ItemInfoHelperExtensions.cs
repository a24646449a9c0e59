/*
 * Exposes an item's internal ItemInfoValue as an extension method by casting the item to its
 * internal interface.
 */
using ArcGIS.Desktop.Core;
using ESRI.ArcGIS.ItemIndex;
using System.Diagnostics.CodeAnalysis;

namespace ArcGIS.Desktop.Internal.Cad.Georeference
{
	[ExcludeFromCodeCoverage]
	internal static class ItemInfoHelperExtensions
	{
		internal static ItemInfoValue ItemInfoValue(this Item item)
		{
			// The cast throws if the item does not implement IItemInternal, and a null item fails
			// on member access.
			return ((ArcGIS.Desktop.Internal.Core.IItemInternal)item).ItemInfoValue;
		}
	}
}
