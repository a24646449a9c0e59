/*
 * Combo-box entry that pairs display text with a TIFFImageCompression value, comparing and hashing
 * by text alone.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns
{
	public class TIFFImageCompressionItem : ComboBoxItem, System.IComparable
	{
		public TIFFImageCompressionItem(string text, TIFFImageCompression type) : base(text)
		{
			Type = type;
		}

		public TIFFImageCompression Type { get; private set; }

		public override bool Equals(object obj)
		{
			// Items with equal text are equal even when their Type differs.
			return (CompareTo(obj) == 0);
		}

		public override int GetHashCode()
		{
			return Text.GetHashCode();
		}

		public int CompareTo(object o)
		{
			TIFFImageCompressionItem b = o as TIFFImageCompressionItem;
			if (b == null)
			{
				// Null or foreign objects sort before this item.
				return 1;
			}
			return Text.CompareTo(b.Text);
		}
	}
}
