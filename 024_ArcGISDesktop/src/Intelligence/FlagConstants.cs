/*
 * Holds three internal string constants whose values are upper-case names; nothing in this class
 * reads or changes them.
 */
namespace ArcGIS.Desktop.Intelligence
{
	internal class FlagConstants
	{
		#region Classes 
		internal const string FlagIsLinkChartCreatedLink = "IS_LINK_CHART_CREATED_LINK";
		internal const string FlagIsMapMemberDeleteSource = "IS_MAP_MEMBER_DELETE_SOURCE";
		internal const string FlagIsLinkChartDeleteSource = "IS_LINK_CHART_DELETE_SOURCE";
		#endregion Classes
	}
}
