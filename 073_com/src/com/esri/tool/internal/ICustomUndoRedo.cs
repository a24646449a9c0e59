/*
 * Declares an internal object that carries out its own undo and redo steps.
 */
namespace com.esri.tool.@internal
{
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Interface | global::IKVM.Attributes.Modifiers.Abstract, true)]
	internal interface ICustomUndoRedo
	{
		void undo();
		
		void redo();
	}
}
