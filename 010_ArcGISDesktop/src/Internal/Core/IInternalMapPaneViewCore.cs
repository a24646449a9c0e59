/*
 * Declares one call returning an integer viewer ID for a map pane view.
 */
namespace ArcGIS.Desktop.Internal.Core
{
	public interface IInternalMapPaneViewCore
	{
		int GetViewerID();
	}
}
