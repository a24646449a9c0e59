/*
 * Event type with only a public no-argument constructor and no fields, so it carries no selection
 * data of its own.
 */
namespace org.eclipse.jface.viewers
{
	using System.Runtime.CompilerServices;
	using IKVM.Attributes;
	using global::java.lang;

	[Modifiers(Modifiers.Super | Modifiers.Synchronized)]
	public class SelectionChangedEvent : global::java.lang.Object
	{

		[LineNumberTable(3)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public SelectionChangedEvent()
		{
		}
	}
}
