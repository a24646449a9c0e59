/*
 * Declares a generic listener that is told when an object of type T is allocated, disposed, or
 * enabled and disabled; the Signature attributes record T, which is erased here to object.
 */
namespace com.esri.tool.@internal
{
	using global::java.lang;
	
	[global::IKVM.Attributes.Signature("<T:Ljava/lang/Object;>Ljava/lang/Object;")]
	[global::IKVM.Attributes.Modifiers(global::IKVM.Attributes.Modifiers.Interface | global::IKVM.Attributes.Modifiers.Abstract, true)]
	public interface IObjectListener
	{
		[global::IKVM.Attributes.Signature("(TT;)V")]
		void alloc(object obj);
		
		[global::IKVM.Attributes.Signature("(TT;)V")]
		void dispose(object obj);

		[global::IKVM.Attributes.Signature("(TT;Z)V")]
		void setEnabled(object obj, bool b);
	}
}
