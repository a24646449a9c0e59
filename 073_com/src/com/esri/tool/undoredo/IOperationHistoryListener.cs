/*
 * Declares a listener that receives an IShapeOperationState operation history event together with
 * the shape operation state it concerns.
 */
namespace com.esri.tool.undoredo
{
	using global::org.renleza.collections;
	using global::org.renleza.lib3d2;
	using global::org.renleza.lib3d2.buffers;
	
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Interface | global::IKVM.Attributes.Modifiers.Abstract, true)]
	public interface IOperationHistoryListener
	{
		void historyNotification(org.renleza.lib3d2.IShapeOperationState isos, org.renleza.lib3d2.IShapeOperationState.OperationHistoryEvent isosohe);
	}
}
