/*
 * Declares the callback that receives a SelectionChangedEvent when a selection changes.
 */
namespace org.eclipse.jface.viewers
{
	using IKVM.Attributes;
	using global::java.lang;

	[Modifiers(Modifiers.Interface | Modifiers.Abstract)]
	public interface ISelectionChangedListener
	{
		void selectionChanged(global::org.eclipse.jface.viewers.SelectionChangedEvent sce);
	}
}
