/*
 * Export file types as fixed int values, from Pdf 0 through Mp4 11.
 */
namespace ServiceContracts
{
  internal enum PresentationExportFileType : int
  {
    Pdf = 0,
    Png = 1,
    Jpg = 2,
    Bmp = 3,
    Tif = 4,
    Gif = 5,
    Tga = 6,
    Emf = 7,
    Eps = 8,
    Svg = 9,
    Avi = 10,
    Mp4 = 11,
  }
}
