namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
	/// <summary>
	/// The text editor of the title above a media element.
	/// </summary>
	internal class MediaTitleViewModel : MediaTextViewModel
	{
		public MediaTitleViewModel(IPopupPageController pageController, IPopupPageEditor pageEditor, bool isAttachment) : base(pageController, pageEditor, isAttachment)
		{
		}
	}
}
