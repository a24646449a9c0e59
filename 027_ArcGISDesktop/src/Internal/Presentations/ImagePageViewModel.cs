/*
 * Gives the media page base an image page's picture path, which it decodes and sizes as the page
 * background.
 */
using ArcGIS.Desktop.Presentations;

namespace ArcGIS.Desktop.Internal.Presentations
{
  /// <summary>View model of an image page.</summary>
  internal class ImagePageViewModel : MediaPageViewModel
  {
    public ImagePageViewModel(PresentationPage page, int index) : base(page, index)
    {
    }

    /// <summary>
    /// A page that is not an image page gives null, so no picture is decoded and the source stays
    /// dirty.
    /// </summary>
    public override string MediaURI => (Page as ImagePresentationPage)?.ImageURL;
  }
}
