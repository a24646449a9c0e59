/*
 * Lets a type hold and replace its Living Atlas category.
 */
namespace ArcGIS.Desktop.Core
{
	internal interface ILivingAtlasCategory
	{
		LivingAtlasCategory LivingAtlasCategory { get; set; }
	}
}
