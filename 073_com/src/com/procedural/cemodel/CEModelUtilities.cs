/*
 * Holds one shared DebugLayer, built once by the static constructor and returned by getDebugLayer,
 * so every caller gets the same instance.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;

namespace com.procedural.cemodel
{
	internal class CEModelUtilities : java.lang.Object
	{

		[Modifiers(Modifiers.Private | Modifiers.Static | Modifiers.Final)]
		private static DebugLayer DBG_LAYER;

		[LineNumberTable(12)]
		public static DebugLayer getDebugLayer()
		{
			return DBG_LAYER;
		}

		[LineNumberTable(9)]
		static CEModelUtilities()
		{
			DBG_LAYER = new DebugLayer();
		}

		[LineNumberTable(3), MethodImpl(MethodImplOptions.NoInlining)]
		public CEModelUtilities()
		{
		}

		[InnerClass(null, Modifiers.Public | Modifiers.Static), Modifiers(Modifiers.Super, true)]
		internal class DebugLayer : java.lang.Object
		{
			[LineNumberTable(4), MethodImpl(MethodImplOptions.NoInlining)]
			public DebugLayer()
			{
			}

			[LineNumberTable(6)]
			public virtual void addDebugMarker(float[] position, string text)
			{
			}
			
		}

	}

}
