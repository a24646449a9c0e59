/*
 * Enumerates three blank presentation page template kinds, with fixed values 0 to 2.
 */
namespace ArcGIS.Desktop.Internal.Presentations
{
  internal enum BlankPageTemplateType
  {
    /// <summary>
    /// As the zero value, Blank is this enum's default.
    /// </summary>
    Blank = 0,
    Title = 1,
    TitleAndParagraph = 2
  }
}
