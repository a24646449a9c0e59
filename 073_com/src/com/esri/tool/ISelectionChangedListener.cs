/*
 * Declares a callback that receives a SelectionChangedEvent when a selection changes.
 */
namespace com.esri.tool
{
	public interface ISelectionChangedListener
	{
		void selectionChanged(SelectionChangedEvent sce);

	}
}
