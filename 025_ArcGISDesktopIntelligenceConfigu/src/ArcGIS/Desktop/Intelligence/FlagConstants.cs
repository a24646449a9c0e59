/*
 * Holds three string flag names, each value written as the uppercase, underscore-separated form of
 * its constant's name.
 */
namespace ArcGIS.Desktop.Intelligence
{
  internal class FlagConstants
  {
    public const string FlagIsLinkChartCreatedLink = "IS_LINK_CHART_CREATED_LINK";
    public const string FlagIsMapMemberDeleteSource = "IS_MAP_MEMBER_DELETE_SOURCE";
    public const string FlagIsLinkChartDeleteSource = "IS_LINK_CHART_DELETE_SOURCE";
  }
}
