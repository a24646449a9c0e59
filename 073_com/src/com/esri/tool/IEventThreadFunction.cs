/*
 * Re-declares the ceui IEventThreadFunction callback in this namespace; the HideFromJava flags
 * keep onEventThread out of Java reflection, stack walks and stack traces.
 */
namespace com.esri.tool
{
	[global::IKVM.Attributes.Implements(new string[]
	{
		"com.procedural.ceui.tools.IEventThreadFunction"
	})]
	public interface IEventThreadFunction : com.procedural.ceui.tools.IEventThreadFunction
	{
		[global::IKVM.Attributes.HideFromJava(global::IKVM.Attributes.HideFromJavaFlags.Reflection | global::IKVM.Attributes.HideFromJavaFlags.StackWalk | global::IKVM.Attributes.HideFromJavaFlags.StackTrace)]
		void onEventThread();

	}
}
