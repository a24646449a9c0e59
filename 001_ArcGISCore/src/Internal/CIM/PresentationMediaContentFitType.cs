using System.ComponentModel;

namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// The video fit type defines how to handle the case when the Source Asset's aspect ratio isn't the same as the page's aspect ratio.
  /// </summary>
  [DescriptionAttribute("The video fit type defines how to handle the case when the Source Asset's aspect ratio isn't the same as the page's aspect ratio.")]
  public enum PresentationMediaContentFitType
  {
    /// <summary>
    /// Video content's aspect ratio does not get examined. The width and height of the page gets filled by the video content.
    /// </summary>
    [DescriptionAttribute("Video content's aspect ratio does not get examined. The width and height of the page gets filled by the video content.")]
    None = 0,

    /// <summary>
    /// Fills the whole page without distortion or letter boxing. The video is cropped to fit the page.
    /// </summary>
    [DescriptionAttribute("Fills the whole page without distortion or letter boxing. The video is cropped to fit the page.")]
    Fill = 1,

    /// <summary>
    /// Fills the whole page with distortion if the aspect ratios don't match. The video is distorted and no cropping.
    /// </summary>
    [DescriptionAttribute("Fills the whole page with distortion if the aspect ratios don't match. The video is distorted and no cropping.")]
    StretchToFill = 2,

    /// <summary>
    /// Fills a part of the layout while maintaining aspect ratio. The video is contained within the page and background color or image margin fill the rest of the page depending on aspect ratios.
    /// </summary>
    [DescriptionAttribute("Fills a part of the layout while maintaining aspect ratio. The image is contained within the page and background color or image margin fill the rest of the page depending on aspect ratios.")]
    Center = 3,

    /// <summary>
    /// The media stretch option's name for Center: the content kept whole within the page, aspect ratio kept.
    /// </summary>
    Fit = Center

  }
}
