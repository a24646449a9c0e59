/*
 * Names the trajectory profile dock pane's five pages, in declaration order.
 */
namespace ArcGIS.Desktop.Charts
{
  internal enum TrajectoryProfileDockPanePage
  {
    TrajectoryProfileDataPage,
    TrajectoryProfileAxesPage,
    TrajectoryProfileGuidesPage,
    TrajectoryProfileFormatPage,
    TrajectoryProfileGeneralPage
  }
}
