/*
 * Three choices for building pyramids: ask, always or never.
 */
namespace ArcGIS.Desktop.Core
{
	public enum BuildPyramidOption
	{
		Prompt = 0,
		AlwaysBuild = 1,
		NeverBuild = 2
	}
}
