/*
 * Notifications for starting and stopping editing; starting takes a show-details flag.
 */
namespace ArcGIS.Desktop.Internal.Core
{
	public interface IDataSourcesEditor
	{
		void OnStartEditing(bool showdetails);
		void OnStopEditing();
	}
}
