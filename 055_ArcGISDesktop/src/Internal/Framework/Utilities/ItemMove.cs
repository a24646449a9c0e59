/*
 * Records an item moving from its current index to a new index.
 */
namespace ArcGIS.Desktop.Internal.Framework.Utilities
{
	public struct ItemMove
	{
		public object Item;

		public int CurrentIndex;

		public int NewIndex;
	}
}
