/*
 * Holds three lettering-format strings, each a comma-separated example of a label sequence.
 */
namespace ArcGIS.Desktop.Defense.ClearingGrids.Helper;

internal class LetteringFormat
{
    public const string LetteringFormatExcel = "A,B,C";

    public const string LetteringFormatGrid = "AA,AB,AC";

    public const string LetteringFormatAltGrid = "AA,BB,CC";
}
