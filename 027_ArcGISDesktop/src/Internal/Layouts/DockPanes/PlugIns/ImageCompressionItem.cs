using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.PlugIns
{
	/// <summary>
	/// An image compression the export formats offer (PDF, AIX, ...): its caption and kind; items compare by caption, as the
	/// TIFF compression items do.
	/// </summary>
	public class ImageCompressionItem : ComboBoxItem, System.IComparable
	{
		public ImageCompressionItem(string text, ImageCompression type) : base(text)
		{
			Type = type;
		}

		public ImageCompression Type { get; private set; }

		public override bool Equals(object obj) => CompareTo(obj) == 0;

		public override int GetHashCode() => Text.GetHashCode();

		public int CompareTo(object o) => o is ImageCompressionItem b ? Text.CompareTo(b.Text) : 1;
	}
}
