/*
 * Lists the stages of a report export as distinct negative codes.
 */
namespace ArcGIS.Desktop.Internal.Reports.Ribbon
{
  internal enum ExportProgress
  {
    Generating = -1,
    AddingToRepo = -2,
    Exporting = -3,
    DeletingFromRepo = -4
  }
}
