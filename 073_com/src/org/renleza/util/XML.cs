/*
 * Creates a new SAXParser, built with its no-argument constructor, for every getSAXParser call.
 */
namespace org.renleza.util
{
	using global::java.lang;
	
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Super, true)]
	internal class XML : global::java.lang.Object
	{
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(5)]
		public static SAXParser getSAXParser(bool namespaceAware)
		{
			// Each call returns a separate instance, so no parser is shared between callers.
			return new SAXParser();
		}
		
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::IKVM.Attributes.LineNumberTable(3)]
		public XML()
		{
		}
	}
}
