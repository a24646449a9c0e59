/*
 * Favorite states numbered 0 to 2, with None_Favorite as the zero default.
 */
namespace ArcGIS.Desktop.Core
{
	internal enum FavoriteStates
	{
		None_Favorite = 0,
		Simple_Favorite = 1,
		Persist_Favorite = 2,
	}
}
