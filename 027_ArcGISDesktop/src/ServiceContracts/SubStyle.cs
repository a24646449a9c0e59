/*
 * Numbers the parts of a style, such as color, size, font traits and gaps, with All as zero.
 */
namespace ServiceContracts
{
  internal enum SubStyle : int
  {
    All = 0,
    Color = 1,
    LineColor = 2,
    TextColor = 3,
    Size = 4,
    Width = 5,
    Angle = 6,
    FontName = 7,
    FontStyle = 8,
    FontType = 9,
    FontUnderline = 10,
    FontStrikethrough = 11,
    FontHorizontalAlignment = 12,
    GapX = 13,
    GapY = 14,
    CornerRounding = 15,
    TextSize = 16,
    FontVariationSettings = 17,
  }
}
