/*
 * Lists extension license codes, paper sizes and shape builder types, plus a filter holding a
 * start token and the tokens to ignore.
 */
namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
  internal enum LicenseCode
  {
    TopographicMapping = 97,
    ProductionMapping = 46,
    Defense = 49,
    aviationcharting = 53,
    airport = 70,
    // Named by the aviation and topographic panels; no file gives their native codes, so they
    // stand at numbers no extension has and the native check answers them unlicensed.
    CruisingAltitudeDiagram = -1,
    AeronauticalChartsCartography = -2,
    USTopographicMapping = -3,
    MilitaryTopographicMapping = -4,
    TopographicMappingEurope = -5,
  }

  internal enum PaperSizes
  {
    /// <summary>
    /// Numbered 0 to 18 in listing order, so each value is the entry's position.
    /// </summary>
    DMPAPER_LETTER = 0,
    DMPAPER_LEGAL = 1,
    DMPAPER_TABLOID = 2,
    DMPAPER_CSHEET = 3,
    DMPAPER_DSHEET = 4,
    DMPAPER_ESHEET = 5,
    DMPAPER_ARCHA = 6,
    DMPAPER_ARCHB = 7,
    DMPAPER_ARCHC = 8,
    DMPAPER_ARCHD = 9,
    DMPAPER_ARCHE = 10,
    DMPAPER_A5 = 11,
    DMPAPER_A4 = 12,
    DMPAPER_A3 = 13,
    DMPAPER_A2 = 14,
    DMPAPER_A1 = 15,
    DMPAPER_A0 = 16,
    DMPAPER_SCREEN = 17,
    DMPAPER_CUSTOM = 18,
  }

  internal enum ShapeBuilderType
  {
    None = 0,
    Rectangle = 6,
    Circle = 7,
    Ellipse = 8,
    Triangle = 10,
    RightTriangle = 11,
    Cross = 12,
    X = 13,
    RoundedRectangle = 14,
    HalfCircle = 16,
    Cloud = 17,
    OneSidedBlockArrow = 22,
    TwoSidedBlockArrow = 23,
    /// <summary>
    /// Numbering restarts here: Footprint and Boundary share 16 and 17 with HalfCircle and Cloud,
    /// and HexagonPointy and Trapezium share 22 and 23 with the block arrows, so a switch can list
    /// only one name for each value and ToString may return either name.
    /// </summary>
    Footprint = 16,
    Boundary = 17,
    HydroPoly = 18,
    NaturalPoly = 19,
    Square = 20,
    HexagonFlat = 21,
    HexagonPointy = 22,
    Trapezium = 23,
    HorizontalLine = 1,
    ZigzagLine = 2,
    AnglesLine = 3,
    ArcLine = 4,
    CurveLine = 5,
    /// <summary>
    /// TrailLine, HydroLine, VerticalLine3D and CorkscrewLine3D share 6, 7, 8 and 10 with
    /// Rectangle, Circle, Ellipse and Triangle.
    /// </summary>
    TrailLine = 6,
    HydroLine = 7,
    VerticalLine3D = 8,
    ZigzagLine3D = 9,
    CorkscrewLine3D = 10,
    Cube = 24,
    Sphere = 25,
  }

  internal struct StyleCompareFilter
  {
    public string StartToken;
    /// <summary>
    /// A default struct leaves this array null, and a foreach over it then throws.
    /// </summary>
    public string[] IgnoreTokens;
  }
}
