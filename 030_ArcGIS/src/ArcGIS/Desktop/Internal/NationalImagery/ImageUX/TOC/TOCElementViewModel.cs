using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.NationalImagery.ImageUX;

namespace ArcGIS.Desktop.Internal.NationalImagery.ImageUX.TOC
{
	/// <summary>
	/// An element of the image view in its contents: shows the element's name.
	/// </summary>
	internal class TOCElementViewModel : TOCItemViewModelBase
	{
		public TOCElementViewModel(Element element, ITreeViewRootNode root, TreeViewItemViewModel parent)
			: base(root, parent)
		{
			Element = element;
		}

		/// <summary>The element the item shows.</summary>
		public Element Element { get; }

		/// <summary>The element's name.</summary>
		public string Name => Element?.Name;

		public override string ToString() => Name;

		public override string[] LabelsForKeySearch => new string[] { Name };
	}
}
