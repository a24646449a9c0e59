using System.Windows.Controls;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.NationalImagery.ImageUX.TOC
{
	/// <summary>
	/// One view of the contents (an entry of the contents' views category) in the views list; shows
	/// the given content, else the entry's caption, else its id.
	/// </summary>
	internal class TOCViewListBoxItem : ListBoxItem
	{
		internal TOCViewListBoxItem(ComponentElement viewElement, object content)
		{
			ViewElement = viewElement;
			Content = content ?? viewElement?.ReadAttribute("caption") ?? viewElement?.ID;
		}

		internal ComponentElement ViewElement { get; }
	}
}
