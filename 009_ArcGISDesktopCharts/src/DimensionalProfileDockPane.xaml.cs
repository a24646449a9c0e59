/*
 * Names the dimensional profile dock pane's five pages, in declaration order.
 */
namespace ArcGIS.Desktop.Charts
{
  internal enum DimensionalProfileDockPanePage
  {
    DimensionalProfileDataPage,
    DimensionalProfileAxesPage,
    DimensionalProfileGuidesPage,
    DimensionalProfileFormatPage,
    DimensionalProfileGeneralPage
  }
}
