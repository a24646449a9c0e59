using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.NationalImagery.ImageUX.TOC;
using ArcGIS.Desktop.NationalImagery.ImageUX;

namespace ArcGIS.Desktop.Internal.NationalImagery.ImageUX
{
	/// <summary>
	/// The image view of an image viewer pane: its viewer and its contents (the contents tree,
	/// made when the contents pane first asks for it).
	/// </summary>
	internal class ImageViewInternal
	{
		private Contents _contents;

		internal ImageViewInternal(ImageViewerPaneViewModel pane)
		{
			Pane = pane;
		}

		/// <summary>The pane that shows the view.</summary>
		internal ImageViewerPaneViewModel Pane { get; }

		/// <summary>The viewer of the view.</summary>
		internal ImageViewer ImageViewer { get; } = new ImageViewer();

		/// <summary>The view stands in a pane.</summary>
		internal bool IsInitialized => Pane != null;

		internal bool IsContentsCreated => _contents != null;

		/// <summary>The view's contents: the contents tree in drawing order.</summary>
		internal Contents Contents
		{
			get
			{
				if (_contents == null)
				{
					var toc = new TOCControlViewModel(this);
					toc.Create();
					_contents = new Contents { ContentsViewModel = toc };
				}
				return _contents;
			}
		}
	}
}
