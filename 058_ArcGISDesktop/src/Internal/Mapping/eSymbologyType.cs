/*
 * Symbology kinds numbered 0 to 10; SingleSymbol is the default, and bivariate choropleths have
 * three grid sizes.
 */
namespace ArcGIS.Desktop.Internal.Mapping
{
  internal enum eSymbologyType
  {
    SingleSymbol = 0,
    UniqueValue = 1,
    Proportional = 2,
    GraduatedColor = 3,
    GraduatedSymbol = 4,
    GraduatedColorUnclassed = 5,
    HeatMap = 6,
    DotDensity = 7,
    BivariateChoropleth2x2 = 8,
    BivariateChoropleth3x3 = 9,
    BivariateChoropleth4x4 = 10
  }
}
