// Plain stand-in: the summary view's tick bar, which draws the summary strip's ticks; no file holds it
// and nothing sets or reads its members, so it keeps the tick bar settings of its base and draws nothing.
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Controls
{
  internal class TimelineTickBarSummary : TimelineTickBarBase
  {
  }
}
