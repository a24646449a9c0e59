/*
 * Chooses whether a timeline loads per map member, swimlane or layer, or loads everything.
 */
namespace ArcGIS.Desktop.Internal.Intelligence.Timelines.Enums
{
	internal enum TimelineLoadMode
	{
		LoadByMapMember,
		LoadBySwimlane,
		LoadByLayer,
		LoadAll
	}
}
