/*
 * Declares a single no-argument callback, onEventThread, which the esri tool interface of the same
 * name extends.
 */
namespace com.procedural.ceui.tools
{
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Interface | global::IKVM.Attributes.Modifiers.Abstract, true)]
	public interface IEventThreadFunction
	{
		void onEventThread();
	}
}
