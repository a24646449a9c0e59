/*
 * Names the surface profile dock pane's five pages, in declaration order.
 */
namespace ArcGIS.Desktop.Charts
{
  internal enum SurfaceProfileDockPanePage
  {
    SurfaceProfileDataPage,
    SurfaceProfileAxesPage,
    SurfaceProfileGuidesPage,
    SurfaceProfileFormatPage,
    SurfaceProfileGeneralPage
  }
}
