/*
 * Intersection filter that accepts everything: include returns true for any object, null included,
 * so nothing is filtered out.
 */
namespace org.renleza.lib3d2.ui.tools
{
	using System.Runtime.CompilerServices;
	using IKVM.Attributes;
	using global::java.lang;

	[Modifiers(Modifiers.Super | Modifiers.Synchronized)]
	internal class DefaultIntersectionFilter : global::java.lang.Object, global::org.renleza.lib3d2.IC3DIntersectionFilter
	{

		[LineNumberTable(6)]
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DefaultIntersectionFilter()
		{
		}

		[LineNumberTable(9)]
		public virtual bool include(IC3DIntersectableObject obj)
		{
			return true;
		}
	}
}
