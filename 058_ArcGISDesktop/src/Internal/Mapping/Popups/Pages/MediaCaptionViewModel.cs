namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
	/// <summary>
	/// The text editor of the caption below a media element.
	/// </summary>
	internal class MediaCaptionViewModel : MediaTextViewModel
	{
		public MediaCaptionViewModel(IPopupPageController pageController, IPopupPageEditor pageEditor, bool isAttachment) : base(pageController, pageEditor, isAttachment)
		{
			Name = "CaptionTextBox";
		}
	}
}
