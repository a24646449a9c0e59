namespace ArcGIS.Desktop.Internal.Mapping.Popups.Pages
{
	/// <summary>
	/// The text editor of the alternative text of a media element (read in place of an image).
	/// </summary>
	internal class MediaAltTextViewModel : MediaTextViewModel
	{
		public MediaAltTextViewModel(IPopupPageController pageController, IPopupPageEditor pageEditor, bool isAttachment) : base(pageController, pageEditor, isAttachment)
		{
			Name = "AltTextTextBox";
		}
	}
}
