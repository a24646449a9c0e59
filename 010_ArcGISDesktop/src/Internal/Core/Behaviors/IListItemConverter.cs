/*
 * Converts items from a master list to a target list and back again.
 */
namespace ArcGIS.Desktop.Internal.Core.Behaviors
{
	internal interface IListItemConverter
	{
		object Convert(object masterListItem);
		object ConvertBack(object targetListItem);
	}
}
