/*
 * View names with explicit values; Unknown is 0, the default value.
 */
namespace ArcGIS.Desktop.Core
{
	internal enum ViewName
	{
		Unknown = 0,
		Outline = 1,
		Gallery = 2,
		OutlineSearch = 3
	}
}
